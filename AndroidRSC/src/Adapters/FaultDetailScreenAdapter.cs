/*
 * Shows fault items in one list with three row layouts (heading, point and system), chosen per
 * item by its FaultRowType. GetItemViewType hands that type to the list, which then passes GetView
 * only recycled rows of the same type. That lets each case reuse convertView with its own layout.
 * Every bind also extends the session taken from the host activity.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidRSC.Model;
using BrivaTia.Model.Models;
using log4net;
using Ssi.Utility.ExtensionMethods;

namespace AndroidRSC.Adapters
{
    public class FaultDetailScreenAdapter : BaseAdapter<FaultViewModel>
    {
        public class ViewHolder
        {
            public TextView TextView { get; set; }
        }

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly Activity _context;
        private readonly List<FaultViewModel> _faultViewModelList;
        private Session _session;

        public FaultDetailScreenAdapter(Activity context, List<FaultViewModel> faultViewModelList)
        {
            _context = context;
            _faultViewModelList = faultViewModelList;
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
            var view = convertView;
            var type = GetItemViewType(position);
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("GetView Postion={0}; type={1}".Fmt(position, type));
            }

            var faultDetailViewModel = _faultViewModelList[position];
            // Point rows format the item number with the invariant culture, so 12 shows as "12" in
            // any locale. Heading and system rows show only the name.
            switch ((FaultRowType)type)
            {
                case FaultRowType.Heading:
                    view = (convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.FaultListRowHeading, null));
                    view.FindViewById<TextView>(Resource.Id.fault_heading_name).Text = faultDetailViewModel.ItemName;
                    break;
                case FaultRowType.Point:
                    view = (convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.FaultListRowItem, null));
                    view.FindViewById<TextView>(Resource.Id.device_number).Text = faultDetailViewModel.ItemNumber.ToString(CultureInfo.InvariantCulture);
                    view.FindViewById<TextView>(Resource.Id.device_name).Text = faultDetailViewModel.ItemName;
                    break;
                case FaultRowType.System:
                    view = (convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.FaultListRowSystem, null));
                    view.FindViewById<TextView>(Resource.Id.system_name).Text = faultDetailViewModel.ItemName;
                    break;;
                default:
                    if (Logger.IsErrorEnabled)
                    {
                        Logger.Error("Undefined event detail row type {0}".Fmt(type));
                    }
                    break;
            }
            // Every bind extends the session, including redraws of rows already seen.
            _session.ExtendSessionTime();
            return view;
        }

        public override int Count
        {
            get { return _faultViewModelList.Count; }
        }

        public override FaultViewModel this[int position]
        {
            get { return _faultViewModelList[position]; }
        }

        public override int GetItemViewType(int position)
        {
            Logger.Info($"Get item view type at position {position}");
            // The int value of FaultRowType is the view type. The list needs it to lie between 0
            // and ViewTypeCount minus 1, so the types used must map into 0 to 2.
            return (int)_faultViewModelList[position].FaultRowType;
        }

        public override int ViewTypeCount
        {
            // This must match the number of FaultRowType values used as view types, because the
            // list sizes its recycling pools from it.
            get { return 3; }
        }
    }
}
