/*
 * Shows each output as a row with a number resolved by the session, a name and an on or off image.
 * Each bind extends the session.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidRSC.Model;
using BrivaTia.Model.Models;

namespace AndroidRSC.Adapters
{
    public class OutputsScreenAdapter : BaseAdapter<Output>
    {
        private readonly Activity _context;
        private readonly List<Output> _outputStatuses;
        private readonly Session _session;

        public OutputsScreenAdapter(Activity context, List<Output> outputStatuses)
        {
            _context = context;
            _outputStatuses = outputStatuses;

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
            var outputStatuses = _outputStatuses[position];

            var view = (convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.OutputListRow, null));
            // The displayed number comes from the session's ResolveOutputNumber for the output's
            // Id, not from the Id text itself.
            view.FindViewById<TextView>(Resource.Id.outputNumberTextView).Text = _session.ResolveOutputNumber(outputStatuses.Id);
            // If the panel supports output text, the output's own name is shown. Otherwise the
            // output_number format string is filled with the Id; for example, Id 4 goes into its
            // {0} slot.
            var outputName = _session.Features.PanelFeatures.SupportsOutputText ? outputStatuses.Name : string.Format(_context.GetString(Resource.String.output_number), outputStatuses.Id);
            view.FindViewById<TextView>(Resource.Id.outputNameTextView).Text = outputName;
            var outputStatus = view.FindViewById<ImageView>(Resource.Id.outputStateImageView);
            // The image follows IsOn, and it is set on every bind, so recycled rows never keep an
            // old state.
            outputStatus.SetImageResource(outputStatuses.IsOn ? Resource.Drawable.output_on : Resource.Drawable.output_off);
            // Binding counts toward session time here, unlike in the zones list.
            _session.ExtendSessionTime();
            return view;
        }

        public override int Count
        {
            get { return _outputStatuses.Count; }
        }

        public override Output this[int position]
        {
            get { return _outputStatuses[position]; }
        }
    }
}
