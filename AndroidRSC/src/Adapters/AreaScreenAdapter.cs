using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidRSC.Model;
using log4net;
using ServiceModel.Enumerations;

namespace AndroidRSC.Adapters
{
    /// <summary>
    /// Adapter for the area list. Each row shows the area number, name, arming and ready state, and
    /// an alarm bell that is visible only while the area has alarms.
    /// </summary>
    public class AreaScreenAdapter : BaseAdapter<Area>
    {
        public interface IAreaFragmentListener
        {
            void OnShowAreaZones(Area areaStatus);
        }

        private readonly Activity _context;
        private readonly List<Area> _areaList;
        private ImageView _areaDetailLink;
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private BrivaTia.Model.Models.Session _session;

        public AreaScreenAdapter(Activity context)
        {
            _context = context;
            _areaList = new List<Area>();

            var activity = _context as ISessionActivity;
            if (activity != null)
            {
                _session = activity.Session;
            }
        }

        /// <summary>
        /// Replaces the contents of the list the adapter owns, so callers can reuse or change the
        /// list they pass without affecting the rows.
        /// </summary>
        public void LoadData(List<Area> areaList)
        {
            _areaList.Clear();
            _areaList.AddRange(areaList);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var areaStatus = _areaList[position];

            var name = areaStatus.Name;
            // A recycled row keeps what was set on it earlier, so every field below is set again
            // for the current position.
            var view = (convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.AreaListRow, null));
            view.FindViewById<TextView>(Resource.Id.areaNumberTextView).Text = areaStatus.Id.ToString(CultureInfo.InvariantCulture);
            view.FindViewById<TextView>(Resource.Id.areaNameTextView).Text = name;
            view.FindViewById<TextView>(Resource.Id.areaStateTextView).Text = areaStatus.ArmingStateText;
            view.FindViewById<TextView>(Resource.Id.areaSubstateTextView).Text = areaStatus.ReadyStateText;
            // Invisible rather than Gone keeps the bell's space, so rows with and without alarms
            // line up.
            var bellVisibility = areaStatus.Alarms.Any() ? ViewStates.Visible : ViewStates.Invisible;

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Alarms: " + string.Join(",", areaStatus.Alarms));
            }

            view.FindViewById<ImageView>(Resource.Id.areaAlarmImageView).Visibility = bellVisibility;
            _areaDetailLink = view.FindViewById<ImageView>(Resource.Id.area_detail_link);
            // The handler is added once, when the row is made; the link's Tag names the position
            // the row shows now. The context must implement IAreaFragmentListener, otherwise the
            // cast throws when the link is clicked.
            _areaDetailLink.Tag = position;
            if (convertView == null) _areaDetailLink.Click += (sender, args) => ((IAreaFragmentListener)_context).OnShowAreaZones(_areaList[(int)((View)sender).Tag]);
            // Binding a row is no user activity (the panel's updates redraw the rows), so it does
            // not extend the session.
            return view;
        }

        public override int Count
        {
            get { return _areaList.Count; }
        }

        public override Area this[int position]
        {
            get { return _areaList[position]; }
        }
    }
}
