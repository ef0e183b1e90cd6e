/*
 * Turns model lists into flat row lists for sectioned list views, where each section opens with a
 * header row followed by its item rows. Each row records its section index and its absolute
 * position in the flat list, with headers counted. One mapping groups history events by day and
 * resolves localized message formats. The other groups alarm details by area name and replaces "~"
 * names with a placeholder string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidRSC.Fragments;
using AndroidRSC.Model;
using Android.App;
using ServiceModel.Model;

namespace AndroidRSC.Helpers
{
    public static class MappingExtensions
    {
        public static List<HistoryEventHeaderModel> ToHeaderModel(this List<HistoryEvent> from, Activity activity, HistoryFragment fragment)
        {
            var events = new List<HistoryEventHeaderModel>();
            int sectionIndex = 0;
            int listIndex = 0;
            // Days are the distinct calendar dates, newest first. For example, events on two days
            // with two events and one event give rows header(0,0), event(0,1), event(0,2),
            // header(1,3), event(1,4), written as (section, position).
            foreach (var day in (from x in @from select x.Timestamp.Date).Distinct().OrderByDescending(x => x))
            {
                events.Add(new HistoryEventHeaderModel
                                   {
                                       IsSection = true,
                                       SectionPosition = sectionIndex,
                                       ListPosition = listIndex++,
                                       Text1 = string.Format("{0:D}", day)
                                   });

                // Within a day, the newest events come first; events with equal timestamps are
                // ordered by the higher event number first.
                foreach (var e in from x in @from.Where(x => x.Timestamp.Date == day) orderby x.Timestamp descending, x.EventNumber descending select x)
                {
                    string theMessageFormat;
                    try
                    {
                        // The lookup key names a string resource. When no such resource exists,
                        // GetIdentifier returns 0 and GetString throws, so the catch falls back to
                        // the event's own message text, which is then formatted with the
                        // parameters.
                        theMessageFormat = activity.GetString(fragment.Resources.GetIdentifier(e.MessageLookupKey, "string", activity.PackageName));
                    }
                    catch(Exception) //catch exception when resource is not found
                    {
                        theMessageFormat = e.Message;
                    }

                    events.Add(new HistoryEventHeaderModel
                               {
                                   SectionPosition = sectionIndex,
                                   ListPosition = listIndex++,
                                   IsSection = false,
                                   Text1 = string.Format("{0:T}", e.Timestamp),
                                   MessageLookupKey = e.MessageLookupKey,
                                   Parameters = e.MessageParameters, 
                                   Text2 = string.Format(theMessageFormat, e.MessageParameters.ToArray())
                               });
                }

                sectionIndex++;
            }
            return events;
        }

        public static List<EventDetailHeaderModel> ToHeaderModel(this  List<AlarmEventDetail> alarmEventDetails, Activity activity)
        {
            var alarmEventDetailses = new List<EventDetailHeaderModel>();
            var sectionIndex = 0;
            var listIndex = 0;

            // Makes one section per distinct area name; each section lists that area's details in
            // input order.
            foreach (var area in (from e in alarmEventDetails select e.AreaName).Distinct())
            {
                alarmEventDetailses.Add(new EventDetailHeaderModel
                {
                    IsSection = true,
                    SectionPosition = sectionIndex,
                    ListPosition = listIndex++,
                    Text1 = area == "~" ? activity.GetString(Resource.String.NonText) : area
                });

                foreach (var events in alarmEventDetails.Where(events => events.AreaName == area))
                {
                    // Only the low eight bits of the item number are shown; for example, 261
                    // (0x105) is shown as 5.
                    var item = events.ItemNumber & 0xFF;
                    alarmEventDetailses.Add(new EventDetailHeaderModel
                    {
                        SectionPosition = sectionIndex,
                        ListPosition = listIndex++,
                        IsSection = false,
                        Text1 = item.ToString(),
                        Text2 = events.ItemName == "~" ? activity.GetString(Resource.String.NonText) : events.ItemName
                    });
                }

                sectionIndex++;
            }

            return alarmEventDetailses;
        }
    }
}
