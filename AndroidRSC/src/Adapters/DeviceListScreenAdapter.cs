/*
 * Lists the known devices as rows showing each name and a concealed form of its formatted UId. The
 * row whose UId equals the current device's UId gets a check image. The list passed to the
 * constructor is held by reference, so LoadData and the caller share the same list.
 */
using System.Collections.Generic;
using System.Reflection;
using AccountManagement;
using Android.App;
using Android.Views;
using Android.Widget;
using BrivaTia.Model.AutoMapping;
using log4net;

namespace AndroidRSC.Adapters
{
    public class DeviceListScreenAdapter : BaseAdapter<Device>
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly Activity _context;
        private readonly List<Device> _devices;
        private readonly Device _currentDevice;

        public DeviceListScreenAdapter(Activity context, List<Device> devices, Device currentDevice)
        {
            _context = context;
            _devices = devices;
            _currentDevice = currentDevice;
        }
        internal Device GetDeviceAtIndex(int index)
        {
            return _devices[index];
        }

        /// <summary>
        /// Empties and refills the held list in place. Because it is the caller's list from the
        /// constructor, the caller sees the change too.
        /// </summary>
        public void LoadData(List<Device> deviceList)
        {
            _devices.Clear();
            _devices.AddRange(deviceList);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            var device = _devices[position];

            // The UId is concealed before it is logged, the same way it is on screen.
            Logger.Info($"GetView - position={position}; UId={Ssi.Utility.PanelUidOperations.ConcealUid(device.UId.ToFormattedUid())}; Name={device.Name}");

            if (view == null)
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.panelListRow, null);
            }

            view.FindViewById<TextView>(Resource.Id.panelName).Text = device.Name;
            view.FindViewById<TextView>(Resource.Id.panelCeeId).Text = Ssi.Utility.PanelUidOperations.ConcealUid(device.UId.ToFormattedUid());
            ImageView checkImage = view.FindViewById<ImageView>(Resource.Id.checkImage);
            // With no current device, the comparison falls back to a default instead of throwing.
            // Both branches set the image, so a recycled row never keeps a check from its earlier
            // position.
            if (((_currentDevice?.UId) ?? "") == device.UId)
            {
                checkImage.SetImageResource(Resource.Drawable.check);
                Logger.Info($"Set image to check for position={position}, Name={device.Name}");
            }
            else
            {
                checkImage.SetImageResource(Android.Resource.Color.Transparent);
                Logger.Info($"Set image to transparent for position={position}, Name={device.Name}");
            }

            return view;
        }

        public override int Count => _devices.Count;

        public override Device this[int position] => _devices[position];

    }
}
