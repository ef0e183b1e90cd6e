/*
 * Shows each zone as a row with its Id, its name and a localized text for its logical states. It
 * reuses recycled rows and holds the caller's list without copying it.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidRSC.Model;
using BrivaTia.Model.Models;

namespace AndroidRSC.Adapters
{
    public class ZonesScreenAdapter : BaseAdapter<Zone>
    {
        private readonly Activity _context;
        private readonly List<Zone> _zoneStatuses;
        private readonly Session _session;

        public ZonesScreenAdapter(Activity context, List<Zone> zoneStatuses)
        {
            _context = context;
            _zoneStatuses = zoneStatuses;

            // The session is kept only when the host activity implements ISessionActivity, and
            // GetView does not use it.
            var activity = _context as ISessionActivity;
            if (activity != null)
            {
                _session = activity.Session;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var zoneStatus = _zoneStatuses[position];

            var view = (convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.ZonesListRow, null));
            view.FindViewById<TextView>(Resource.Id.zoneNumberTextView).Text = zoneStatus.Id.ToString();
            view.FindViewById<TextView>(Resource.Id.zoneNameTextView).Text = zoneStatus.Name;
            // The ToString text of LogicalStates names a string resource in this package, so a
            // value that prints as X needs a string resource named X. A missing name gives
            // identifier 0, and GetString then throws.
            view.FindViewById<TextView>(Resource.Id.zoneStateTextView).Text = _context.GetString( _context.Resources.GetIdentifier(zoneStatus.LogicalStates.ToString(), "string", _context.PackageName));
            // Binding a row is no user activity (the panel's updates redraw the rows), so it does
            // not extend the session.
            return view;
        }

        public override int Count
        {
            get { return _zoneStatuses.Count; }
        }

        public override Zone this[int position]
        {
            get { return _zoneStatuses[position]; }
        }
    }
}
