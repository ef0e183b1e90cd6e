using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AccountManagement;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidRSC.Adapters;
using AndroidRSC.Fragments;
using AndroidRSC.Helpers;
using AndroidRSC.Model;
using AndroidRSC.Services;
using BrivaTia.Model.Enumerations;
using BrivaTia.Model.Models;
using log4net;
using Newtonsoft.Json;
using ServiceModel.Enumerations;
using ServiceStack;
using Ssi.Utility;
using Area = AndroidRSC.Model.Area;

namespace AndroidRSC.Activities
{
    /// <summary>
    /// The screens of a panel session. It binds to PanelService for the session, shows the
    /// security summary first and the other screens from its drawer (the toolbar button opens it),
    /// and closes when the session ends or the user disconnects.
    /// </summary>
    [Activity(Label = "@string/ApplicationName", Theme = "@style/IxdalinTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ConnectedActivity : AppCompatActivityBase, ISessionActivity, View.IOnClickListener,
        SecurityFragment.ISecurityFragmentListener, AreaScreenAdapter.IAreaFragmentListener,
        DisconnectFragment.IDisconnectFragmentListener, SessionLogAdadpter.ISessionLogSummaryListener
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const int SecurityItem = 0;
        private const int AreasItem = 1;
        private const int HistoryItem = 2;
        private const int SystemInfoItem = 3;
        private const int AboutItem = 4;
        private const int DisconnectItem = 5;

        private PanelServiceConnection _panelServiceConnection;
        private PanelService _panelService;
        private Session _session;
        private ArmingTerminologyText _armingTerminologyText;
        private NavigationDrawerListAdapter _drawerAdapter;
        private ListView _drawerList;
        private DateTime _sessionCreatedAt;

        public Session Session => _session;
        public IAccountManager AccountManager { get; private set; }
        public Device Device { get; private set; }
        public SessionFeatures Features { get; private set; }

        protected override int LayoutResource => Resource.Layout.connected_layout;

        private class PanelServiceConnection : Java.Lang.Object, IServiceConnection
        {
            private readonly ConnectedActivity _activity;

            public PanelServiceConnection(ConnectedActivity activity)
            {
                _activity = activity;
            }

            public void OnServiceConnected(ComponentName name, IBinder service)
            {
                if (service is PanelServiceBinder binder)
                {
                    _activity.OnSessionBound(binder.PanelService);
                }
            }

            public void OnServiceDisconnected(ComponentName name)
            {
                Logger.Info("OnServiceDisconnected");
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _sessionCreatedAt = DateTime.Now;
            var mobileUser = JsonConvert.DeserializeObject<MobileUser>(Intent.GetStringExtra(KeyStrings.MobileUser));
            AccountManager = AccountManagerFactory.Make(mobileUser.EmailAddress);
            // The JSON copy lacks the read-only fields (the Id the history cache is kept under), so
            // the stored device is looked up by UId.
            var device = JsonConvert.DeserializeObject<Device>(Intent.GetStringExtra(KeyStrings.Device));
            Device = AccountManager.RetrieveDeviceByUId(device.UId) ?? device;
            Features = Intent.GetStringExtra(KeyStrings.Features).FromJson<SessionFeatures>();
            Logger.Info($"Connected to {Device.Name}; features {Features}");
            _armingTerminologyText = BuildArmingTerminologyText();

            SupportActionBar.Title = Device.Name;
            Toolbar.SetNavigationOnClickListener(this);
            _drawerList = FindViewById<ListView>(Resource.Id.navigationDrawer);
            _drawerAdapter = new NavigationDrawerListAdapter(this, new List<NavigationDrawerItem>
            {
                new NavigationDrawerItem(GetString(Resource.String.title_secondarynav), SecurityItem, Resource.Drawable.ic_lock_white_96dp),
                new NavigationDrawerItem(GetString(Resource.String.MenuArming), AreasItem, Resource.Drawable.ic_lock_open_white_96dp),
                new NavigationDrawerItem(GetString(Resource.String.history_title), HistoryItem, Resource.Drawable.icon_new),
                new NavigationDrawerItem(GetString(Resource.String.System_Info), SystemInfoItem, Resource.Drawable.ic_info),
                new NavigationDrawerItem(GetString(Resource.String.MenuAbout), AboutItem, Resource.Drawable.ic_launcher),
                new NavigationDrawerItem(GetString(Resource.String.Disconnect), DisconnectItem, Resource.Drawable.plug_disconnect_icon)
            });
            _drawerList.Adapter = _drawerAdapter;
            _drawerList.ItemClick += (sender, args) =>
            {
                _drawerList.Visibility = ViewStates.Gone;
                ShowDrawerItem(_drawerAdapter[args.Position].Id);
            };

            _panelServiceConnection = new PanelServiceConnection(this);
            BindService(new Intent(this, typeof(PanelService)), _panelServiceConnection, Bind.AutoCreate);
        }

        private void OnSessionBound(PanelService panelService)
        {
            _panelService = panelService;
            _session = panelService.Session;
            if (_session == null)
            {
                Logger.Error("PanelService holds no session");
                Finish();
                return;
            }

            _session.ConnectionLost += SessionOnConnectionLost;
            ShowDrawerItem(SecurityItem);
            // DisconnectedActivity keeps its progress dialog up until this is set.
            Semaphores.PanelConnectionStartupComplete = true;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_session != null)
            {
                _session.ConnectionLost -= SessionOnConnectionLost;
            }

            UnbindService(_panelServiceConnection);
        }

        private void SessionOnConnectionLost(string reason)
        {
            Logger.Info("Session ended: " + reason);
            RunOnUiThread(Finish);
        }

        private ArmingTerminologyText BuildArmingTerminologyText()
        {
            var text = new ArmingTerminologyText
            {
                ArmText = GetString(Resource.String.ArmText),
                StayOneText = GetString(Resource.String.StayOneText),
                StayTwoText = GetString(Resource.String.StayTwoText),
                DisarmText = GetString(Resource.String.DisarmText)
            };
            foreach (SystemArmStates state in Enum.GetValues(typeof(SystemArmStates)))
            {
                text.SystemArmStateText[state] = TextNamed(state.ToString());
            }

            foreach (AreaArmingStates state in Enum.GetValues(typeof(AreaArmingStates)))
            {
                text.AreaArmStateText[state] = TextNamed(state.ToString());
            }

            return text;
        }

        private string TextNamed(string name)
        {
            var id = Resources.GetIdentifier(name, "string", PackageName);
            return id == 0 ? name : GetString(id);
        }

        private void ShowDrawerItem(int item)
        {
            // A screen picked from the drawer starts a new back stack.
            while (FragmentManager.PopBackStackImmediate())
            {
            }

            switch (item)
            {
                case SecurityItem:
                    Show(SecurityFragment.NewInstance(_armingTerminologyText));
                    break;
                case AreasItem:
                    Show(AreasFragment.NewInstance(_armingTerminologyText));
                    break;
                case HistoryItem:
                    Show(HistoryFragment.NewInstance());
                    break;
                case SystemInfoItem:
                    Show(SystemInfoFragment.NewInstance());
                    break;
                case AboutItem:
                    Show(AboutAppFragment.NewInstance(string.Format(GetString(Resource.String.application_version),
                        PackageManager.GetPackageInfo(PackageName, 0).VersionName,
                        PackageManager.GetPackageInfo(PackageName, 0).VersionCode)));
                    break;
                case DisconnectItem:
                    Show(DisconnectFragment.NewInstance(_sessionCreatedAt));
                    break;
            }
        }

        /// <summary>
        /// A detail screen goes on the back stack over the screen shown before it; the others
        /// replace it.
        /// </summary>
        private void Show(RscFragmentBase fragment)
        {
            var transaction = FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment);
            if (fragment.IsDetailFragment && FragmentManager.FindFragmentById(Resource.Id.content_frame) != null)
            {
                transaction.AddToBackStack(null);
            }

            transaction.Commit();
        }

        public void OnClick(View v)
        {
            _drawerList.Visibility = _drawerList.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
        }

        public override void OnBackPressed()
        {
            if (_drawerList.Visibility == ViewStates.Visible)
            {
                _drawerList.Visibility = ViewStates.Gone;
            }
            else if (FragmentManager.BackStackEntryCount > 0)
            {
                FragmentManager.PopBackStack();
            }
            else
            {
                OnRequestDisconnect();
            }
        }

        public void OnShowAreas()
        {
            Show(AreasFragment.NewInstance(_armingTerminologyText));
        }

        public void OnShowAreaZones(Area areaStatus)
        {
            Show(ZoneFragment.NewInstance(areaStatus));
        }

        /// <summary>
        /// Lists the points that are not restored, under the area they belong to.
        /// </summary>
        public void OnShowFaults()
        {
            _session.ExtendSessionTime();
            var rows = new List<FaultViewModel>();
            var faulted = _session.PointStatusCollection?.PointStatusList.Where(p => p.PointLogicalState != PointLogicalStates.Restore).ToList() ?? new List<ServiceModel.Model.PointStatus>();
            foreach (var area in faulted.GroupBy(p => p.PrimaryAreaNumber).OrderBy(g => g.Key))
            {
                rows.Add(new FaultViewModel(FaultRowType.Heading, string.Format(GetString(Resource.String.AreaListItemTitle), area.Key), area.Key));
                rows.AddRange(area.Select(p => new FaultViewModel(FaultRowType.Point, p.Description, p.PointNumber)));
            }

            var listView = new ListView(this) { Adapter = new FaultDetailScreenAdapter(this, rows) };
            new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                .SetTitle(GetString(Resource.String.faults_title))
                .SetMessage(rows.Any() ? null : GetString(Resource.String.no_faults))
                .SetView(listView)
                .SetPositiveButton(GetString(Resource.String.ok), (sender, args) => { })
                .Show();
        }

        public void OnShowSessionLogDetail(LogMessage logMessage)
        {
            DialogHelpers.ShowAlert(this, logMessage.Description,
                $"{logMessage.Timestamp:G} {logMessage.LogMessageType}\n{Utilities.PrintableByteArray(logMessage.Data)}",
                GetString(Resource.String.ok));
        }

        public void OnRequestDisconnect()
        {
            Logger.Info("Disconnect requested");
            if (_session != null)
            {
                _session.ConnectionLost -= SessionOnConnectionLost;
            }

            _panelService?.EndSession();
            Finish();
        }
    }
}
