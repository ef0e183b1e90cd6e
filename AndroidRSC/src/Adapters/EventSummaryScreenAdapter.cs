/*
 * Shows one row per alarm event summary: the priority's localized name and a count of its events
 * with the right plural form.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidRSC.Model;
using Java.Lang;

namespace AndroidRSC.Adapters
{
    public class EventSummaryScreenAdapter : BaseAdapter<EventSummary>
    {
        private readonly Activity _context;
        private readonly List<EventSummary> _alarmEventSummaries;

        public EventSummaryScreenAdapter(Activity context, List<EventSummary> alarmEventSummaries)
        {
            _context = context;
            _alarmEventSummaries = alarmEventSummaries;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var alarmEventSummary = _alarmEventSummaries[position];

            var view = (convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.AlarmEventListRow, null));
            // The priority's ToString text is used as a string resource name in this package. A
            // priority with no matching resource gives identifier 0, and GetString then throws.
            view.FindViewById<TextView>(Resource.Id.alarmEventPriorityName).Text = _context.GetString( _context.Resources.GetIdentifier(alarmEventSummary.AlarmMemoryPriority.ToString(), "string", _context.PackageName));
            // GetQuantityString picks the plural form for Count and also formats Count into it.
            // For example, in English 1 takes the one form and 5 the other form.
            view.FindViewById<TextView>(Resource.Id.alarmEventPriorityCount).Text = _context.Resources.GetQuantityString(Resource.Plurals.event_summary_number_of_event_plurals, alarmEventSummary.Count, new Object[] { alarmEventSummary.Count });

            return view;
        }

        public override int Count
        {
            get { return _alarmEventSummaries.Count; }
        }

        public override EventSummary this[int position]
        {
            get { return _alarmEventSummaries[position]; }
        }
    }
}
