/*
 * Binds each door status to a row showing its number, description and mode. It reuses recycled
 * rows and holds the caller's list without copying it.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidRSC.Model;
using BrivaTia.Model.Models;
using ServiceModel.Model;

namespace AndroidRSC.Adapters
{
    public class DoorScreenAdapter : BaseAdapter<DoorStatus>
    {
        private readonly Activity _context;
        private readonly List<DoorStatus> _doorStatuses;
        private readonly Session _session;

        public DoorScreenAdapter(Activity context, List<DoorStatus> doorStatuses)
        {
            _context = context;
            _doorStatuses = doorStatuses;

            // The session is read only when the host activity implements ISessionActivity;
            // otherwise it stays null.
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
            var doorStatus = _doorStatuses[position];

            // Every field below is set again on a recycled row, so nothing from its earlier
            // position shows.
            var view = (convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.DoorListRow, null));
            view.FindViewById<TextView>(Resource.Id.doorNumberTextView).Text = doorStatus.DoorNumber.ToString();
            view.FindViewById<TextView>(Resource.Id.doorNameTextView).Text = doorStatus.Description;
            // The mode shows whatever DoorMode.ToString returns, with no resource lookup.
            view.FindViewById<TextView>(Resource.Id.doorStateTextView).Text = doorStatus.DoorMode.ToString();

            return view;
        }

        public override int Count
        {
            get { return _doorStatuses.Count; }
        }

        public override DoorStatus this[int position]
        {
            get { return _doorStatuses[position]; }
        }
    }
}
