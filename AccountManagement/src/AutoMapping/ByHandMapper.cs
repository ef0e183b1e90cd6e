/*
 * Converts between the account layer's local types and the ServiceModel.Model types by plain
 * property copies. Five list converters turn areas, users, doors, outputs and points into detail
 * objects that carry number and text, and points also carry their primary and secondary area
 * numbers. History events move both ways: ToEventLog adds the device id that a HistoryEvent lacks,
 * and ToHistoryEvent drops it again. Each list method builds a new list straight away, so an empty
 * input gives an empty list, while a null list or a null element throws.
 */
using System.Collections.Generic;
using System.Linq;
using AccountManagement.Dtos;
using ServiceModel.Enumerations;

namespace AccountManagement.AutoMapping
{
	public static class ByHandMapper
    {
        public static List<ServiceModel.Model.AreaDetail> ConvertAreaList(List<Area> areaList)
        {
            // ToList runs the projection immediately, so adding or removing items in areaList
            // afterwards does not change the returned list.
            var convertedList = areaList.Select(a => new ServiceModel.Model.AreaDetail { Number = a.Number, Text = a.Text }).ToList();
            return convertedList;
        }

        public static List<ServiceModel.Model.UserDetail> ConvertUserList(List<User> userList)
        {
            var convertedList = userList.Select(a => new ServiceModel.Model.UserDetail { Number = a.Number, Text = a.Text }).ToList();
            return convertedList;
        }

        public static List<ServiceModel.Model.DoorDetail> ConvertDoorList(List<Door> doorList)
        {
            var convertedList = doorList.Select(a => new ServiceModel.Model.DoorDetail { Number = a.Number, Text = a.Text }).ToList();
            return convertedList;
        }

        public static List<ServiceModel.Model.OutputDetail> ConvertOutputList(List<Output> outputList)
        {
            var convertedList = outputList.Select(a => new ServiceModel.Model.OutputDetail { Number = a.Number, Text = a.Text }).ToList();
            return convertedList;
        }

        public static List<ServiceModel.Model.PointDetail> ConvertPointList(List<Point> pointList)
        {
            // Points are the only entities here that copy more than Number and Text.
            var convertedList = pointList.Select(a => new ServiceModel.Model.PointDetail { Number = a.Number, Text = a.Text, PrimaryAreaNumber = a.PrimaryAreaNumber, SecondaryAreaNumber = a.SecondaryAreaNumber }).ToList();
            return convertedList;
        }

        /// <summary>
        /// Every converted entry gets the same deviceId, so a list holding events from several
        /// devices would all be labelled with one device.
        /// </summary>
        public static List<EventLog> ToEventLogList(this List<ServiceModel.Model.HistoryEvent> from, int deviceId)
        {
            return from.ConvertAll(x => ToEventLog(x, deviceId));
        }

        public static EventLog ToEventLog(this ServiceModel.Model.HistoryEvent from, int deviceId)
        {
            var to = new EventLog
            {
                DeviceId = deviceId,
                EventNumber = from.EventNumber,
                MessageLookupKey = from.MessageLookupKey,
                Message = from.Message,
                MessageParameters = from.MessageParameters,
                Timestamp = from.Timestamp
            };

            return to;
        }

        public static List<ServiceModel.Model.HistoryEvent> ToHistoryEventList(this List<EventLog> from)
        {
            return from.ConvertAll(ToHistoryEvent);
        }

        /// <summary>
        /// DeviceId is not copied, so converting back with ToEventLog needs the device id supplied
        /// again.
        /// </summary>
        public static ServiceModel.Model.HistoryEvent ToHistoryEvent(this EventLog from)
        {
            var to = new ServiceModel.Model.HistoryEvent
            {
                EventNumber = from.EventNumber,
                MessageLookupKey = from.MessageLookupKey,
                Message = from.Message,
                MessageParameters = from.MessageParameters,
                Timestamp = from.Timestamp
            };

            return to;
        }
    }
}
