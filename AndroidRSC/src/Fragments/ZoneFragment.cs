/*
 * Lists the zones (points) of one area and lets the user bypass, unbypass, isolate or unisolate a
 * zone. The area is passed as JSON in the fragment arguments, and OnAttach must supply the session
 * before the view is built. Between OnResume and OnPause, point status updates reach
 * UpdateAdapter. It keeps the points of this area, applies the session's zone filter and refills
 * the list the adapter shows. Tapping a row opens an OptionsDialog built by GetOptions, and the
 * chosen command returns through OnActivityResult as a provider call for that one point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidRSC.Adapters;
using AndroidRSC.Dialogs;
using AndroidRSC.Model;
using AndroidX.AppCompat.App;
using BrivaTia.Model.Models;
using log4net;
using Newtonsoft.Json;
using Ssi.Utility.ExtensionMethods;
using ServiceModel.Model;
using ZoneFilters = BrivaTia.Model.Enumerations.ZoneFilters;

namespace AndroidRSC.Fragments
{
    public class ZoneFragment : RscFragmentBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Activity _activity;
        private Session _session;

        private ListView _listView;
        private TextView _noPointsTextView;
        private ZonesScreenAdapter _adapter;
        private PointStatusCollection _lastReceivedStatuses;

        /// <summary>
        /// The same list instance is given to the adapter and is cleared and refilled in place,
        /// never replaced, so the adapter and the item click handler always index the filtered
        /// rows.
        /// </summary>
        private List<Zone> _zoneStatuses = new List<Zone>();
        /// <summary>
        /// These ids go into the menu options and come back as "commandCode". A missing code reads
        /// as -1, which matches no case and is logged as invalid.
        /// </summary>
        private const int UnBypassCommandCode = 1;
        private const int BypassCommandCode = 2;
        private const int UnIsolateCommandCode = 3;
        private const int IsolateCommandCode = 4;
        private const int CancelCommandCode = 5;

        /// <summary>
        /// Assigned only in OnCreateView, so its ArmingState is the state captured when the
        /// fragment was created.
        /// </summary>
        private Area _areaStatus;

        public static ZoneFragment NewInstance(Area areaStatus)
        {
            var args = new Bundle();
            var json = JsonConvert.SerializeObject(areaStatus);
            args.PutString("areaStatus", json);

            return new ZoneFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_area_points, container, false);

            string json = Arguments.GetString("areaStatus");
            _areaStatus = JsonConvert.DeserializeObject<Area>(json);

            ((AppCompatActivity)Activity).SupportActionBar.Title = _areaStatus.Name;

            var filterSpinner = view.FindViewById<Spinner>(Resource.Id.spinner);
            filterSpinner.ItemSelected += SpinnerOnItemSelected;

            // The order of this string array must match positions 0, 1 and 2 in
            // SpinnerOnItemSelected.
            var adapter = ArrayAdapter.CreateFromResource(
                _activity, Resource.Array.pinpoint_zone_filter, Android.Resource.Layout.SimpleSpinnerItem);

            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            filterSpinner.Adapter = adapter;

            _listView = view.FindViewById<ListView>(Resource.Id.zones_listview);
            _adapter = new ZonesScreenAdapter(_activity, _zoneStatuses);
            _listView.Adapter = _adapter;
            _listView.ItemClick += (sender, args) =>
                {
                    _session.ExtendSessionTime();
                    // The position indexes the filtered list, which is what the adapter displays.
                    var zone = _zoneStatuses[args.Position];

                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info(string.Format("ItemClick - position: {0}; zone: {1}", args.Position, zone.Id));
                    }
                    var transaction = Activity.FragmentManager.BeginTransaction();
                    var prev = Activity.FragmentManager.FindFragmentByTag("zonedialog");
                    if (prev != null)
                    {
                        transaction.Remove(prev);
                    }
                    transaction.AddToBackStack(null);

                    var options = GetOptions(zone);
                    var dialog = new OptionsDialog(options);
                    dialog.SetTargetFragment(this, 0);
                    dialog.Show(transaction, "zonedialog");
                };

            _noPointsTextView = view.FindViewById<TextView>(Resource.Id.no_points_text_view);
            // Shown until UpdateAdapter finds at least one zone to display.
            _noPointsTextView.Visibility = ViewStates.Visible;

            _session.RaisePointStatusChanged();

            return view;
        }

        /// <summary>
        /// The title is the zone name, or the formatted point number when the name is blank.
        /// Bypassed zones offer Unbypass and Isolate, isolated zones offer Unisolate and Bypass,
        /// and all others offer Bypass and Isolate. Isolate options appear only with the
        /// IsolateZones feature, and Cancel is always last. For example, zone 7 in a disarmed area,
        /// with bypass rights for 7 but no isolate rights, gets Bypass enabled, Isolate disabled
        /// and Cancel.
        /// </summary>
        private OptionsMenu GetOptions(Zone zone)
        {
            OptionsMenu options = new OptionsMenu()
            {
                ItemId = zone.Id,
                Title = string.IsNullOrWhiteSpace(zone.Name) ? Resources.GetString(Resource.String.pointnumber_argument).Fmt(zone.Id) : zone.Name
            };
            // Only Disarmed counts, so in any other arming state every action except Cancel is
            // disabled.
            var notArmed = _areaStatus.ArmingState == ServiceModel.Enumerations.AreaArmingStates.Disarmed;
            switch (zone.LogicalStates)
            {
                case ServiceModel.Enumerations.PointLogicalStates.Bypass:

                    options.Options.Add(new Option(
                        message: Activity.GetString(Resource.String.type_zone_unbypass),
                        enabled: _session.UnbypassPointRights.PointList.Any(x => x == zone.Id) && notArmed,
                        itemId: UnBypassCommandCode));

                    if (_session.Features.PanelFeatures.IsolateZones)
                    {
                        options.Options.Add(new Option(
                            message: Activity.GetString(Resource.String.isolate_zone),
                            enabled: _session.IsolatePointRights.PointList.Any(x => x == zone.Id) && notArmed,
                            itemId: IsolateCommandCode));
                    }

                    break;
                case ServiceModel.Enumerations.PointLogicalStates.Isolate:

                    if (_session.Features.PanelFeatures.IsolateZones)
                    {
                        options.Options.Add(new Option(
                            message: Activity.GetString(Resource.String.type_zone_unisolate),
                            enabled: _session.UnIsolatePointRights.PointList.Any(x => x == zone.Id) && notArmed,
                            itemId: UnIsolateCommandCode));
                    }

                    options.Options.Add(new Option(
                        message: Activity.GetString(Resource.String.type_zone_bypass),
                        enabled: _session.BypassPointRights.PointList.Any(x => x == zone.Id) && notArmed,
                        itemId: BypassCommandCode));

                    break;
                default:

                    options.Options.Add(new Option (
                        message: Activity.GetString(Resource.String.type_zone_bypass),
                        enabled: _session.BypassPointRights.PointList.Any(x => x == zone.Id) && notArmed,
                        itemId: BypassCommandCode));

                    if (_session.Features.PanelFeatures.IsolateZones)
                    {
                        options.Options.Add(new Option(
                            message: Activity.GetString(Resource.String.isolate_zone),
                            enabled: _session.IsolatePointRights.PointList.Any(x => x == zone.Id) && notArmed,
                            itemId: IsolateCommandCode));
                    }

                    break;
            }

            options.Options.Add(new Option(
                message: Activity.GetString(Resource.String.cancel),
                enabled: true, 
                itemId: CancelCommandCode));

            return options;
        }

        /// <summary>
        /// Every command acts on a single point, given by the "ItemNumber" extra. Isolate and
        /// unisolate are sent as service bypass and service unbypass.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (resultCode == Result.Canceled)
            {
                return; // Cancelled the interaction
            }

            int itemNumber = data.GetIntExtra("ItemNumber", -1);

            var position = data.GetIntExtra("position", -1);
            var commandCode = data.GetIntExtra("commandCode", -1);

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Request code: {0}; Result Code: {1}; CommandId: {2}".Fmt(requestCode, position, commandCode));
            }

            switch (commandCode)
            {
                case BypassCommandCode: // bypass
                    _session.Provider.BypassPoints(new List<int> { itemNumber });
                    break;
                case UnBypassCommandCode: // unbypass
                    _session.Provider.UnBypassPoints(new List<int> { itemNumber });
                    break;
                case IsolateCommandCode: // isolate
                    _session.Provider.ServiceBypassPoints(new List<int> { itemNumber });
                    break;
                case UnIsolateCommandCode: // unisolate
                    _session.Provider.ServiceUnBypassPoints(new List<int>() { itemNumber });
                    break;
                case CancelCommandCode: // cancel
                                        // nothing
                    break;
                default:
                    if (Logger.IsErrorEnabled)
                    {
                        Logger.Error("Invalid code: {0}".Fmt(commandCode));
                    }
                    break;
            }
        }

        /// <summary>
        /// Positions outside 0 to 2 leave the filter unchanged. The filter is kept on the session,
        /// and the cached statuses are re-filtered at once rather than waiting for the next update.
        /// For example, position 2 leaves only zones whose state is not Restore.
        /// </summary>
        private void SpinnerOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            switch (e.Position)
            {
                case 0:
                    _session.ZoneFilter = ZoneFilters.All;
                    break;
                case 1:
                    _session.ZoneFilter = ZoneFilters.Normal;
                    break;
                case 2:
                    _session.ZoneFilter = ZoneFilters.Abnormal;
                    break;
            }

            // Updates will produce a new set of zones to be filtered etc.
            if (_lastReceivedStatuses != null)
            {
                UpdateAdapter(_lastReceivedStatuses);
            }

            _session.ExtendSessionTime();
        }
        /// <summary>
        /// Throws if the activity is not an ISessionActivity, because Session is read through a
        /// null result of the cast.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);

            _activity = activity;
            _session = (_activity as ISessionActivity).Session;
        }

        /// <summary>
        /// Fills the list from the session's current statuses, then subscribes; removing the
        /// handler first prevents a double subscription.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            UpdateAdapter(_session.PointStatusCollection);
            _session.PointStatusChanged -= this.UpdateAdapter;
            _session.PointStatusChanged += this.UpdateAdapter;

            _session.ExtendSessionTime();
        }
        public override bool IsDetailFragment => true;

        public override void OnPause()
        {
            base.OnPause();

            _session.PointStatusChanged -= this.UpdateAdapter;
        }

        /// <summary>
        /// A null collection is ignored and the previous rows stay. A point is kept when its
        /// primary or secondary area number equals this area's id. For example, for area 2 a point
        /// with primary 1 and secondary 2 is listed. A description of "~" is replaced by the
        /// generic zone string.
        /// </summary>
        private void UpdateAdapter(PointStatusCollection pointStatusCollection)
        {
            if (pointStatusCollection == null)
            {
                return;
            }
            _lastReceivedStatuses = pointStatusCollection;

            var zones = new List<Zone>();

            foreach (var pointStatus in pointStatusCollection.PointStatusList.Where(x => x.PrimaryAreaNumber == _areaStatus.Id || x.SecondaryAreaNumber == _areaStatus.Id))
            {
                var cleanDescription = pointStatus.Description == "~" ? GetString(Resource.String.zone_string) : pointStatus.Description;

                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug(string.Format("{0} - {1}: {2}", pointStatus.PointNumber, cleanDescription, pointStatus.PointLogicalState));
                }

                zones.Add(new Zone(pointStatus.PointNumber, cleanDescription, pointStatus.PointLogicalState));
            }


            // The adapter's list changes on the UI thread, together with NotifyDataSetChanged.
            _activity.RunOnUiThread(() =>
                {
                    _zoneStatuses.Clear();

                    switch (_session.ZoneFilter)
                    {
                        case ZoneFilters.All:
                            _zoneStatuses.AddRange(zones);
                            break;
                        case ZoneFilters.Normal:
                            // Normal means Restore only; Abnormal takes every other state,
                            // including Bypass and Isolate.
                            _zoneStatuses.AddRange(zones.Where(o => o.LogicalStates == ServiceModel.Enumerations.PointLogicalStates.Restore));

                            break;
                        case ZoneFilters.Abnormal:
                            _zoneStatuses.AddRange(zones.Where(o => o.LogicalStates != ServiceModel.Enumerations.PointLogicalStates.Restore));

                            break;
                    }

                    // Gone, not Invisible, so the message takes no space while rows are shown.
                    _noPointsTextView.Visibility = _zoneStatuses.Any() ? ViewStates.Gone : ViewStates.Visible;

                    _adapter.NotifyDataSetChanged();
                });
        }
    }
}
