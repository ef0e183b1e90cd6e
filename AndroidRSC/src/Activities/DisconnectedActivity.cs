/*
 * Lets a signed-in user pick a panel device, enter a passcode and connect to it, or log out.
 * OnCreate reads the user from the launching intent, can start a background auto-login, and binds
 * and starts PanelService; the connection callback stores the binder that every later connect
 * attempt uses. A connect click validates the inputs, shows a progress dialog and calls
 * ConnectToPanel on a new thread. Service and session events then drive the UI from worker threads
 * through RunOnUiThread: progress messages, failure alerts, a lockout countdown, or starting
 * ConnectedActivity on success. _connectionInProgress is shared by these handlers and blocks back
 * navigation while an attempt runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidRSC.Helpers;
using AndroidRSC.Model;
using AndroidRSC.Services;
using BrivaTia.Model.Models;
using Newtonsoft.Json;
using ServiceModel.Exceptions;
using Javax.Security.Cert;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Exceptions;
using AccountManagement.Enumeratioins;
using AndroidRSC.Dialogs;
using ServiceStack;
using ServiceModel.Enumerations;
using PanelServiceFactory;
using System.Timers;
using System.Reflection;
using BrivaTia.Model.AutoMapping;

namespace AndroidRSC.Activities
{
    /// <summary>
    /// Because orientation and screen-size changes are declared as handled here, Android does not
    /// recreate the activity on rotation, so fields such as _binder and _progressDialog survive it.
    /// </summary>
    [Activity(
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        Label = "@string/ApplicationName",
        Theme = "@style/IxdalinTheme")]
    public class DisconnectedActivity : AppCompatActivityBase, View.IOnClickListener, IDialogInterfaceOnShowListener
    {
        /// <summary>
        /// One logger for the whole class, named after the declaring type.
        /// </summary>
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod()!.DeclaringType);

        /// <summary>
        /// Null until PanelServiceConnection.OnServiceConnected runs; ConnectToPanel,
        /// ServiceOnSessionCreated and SessionOnConnected all read the panel service through it.
        /// </summary>
        PanelServiceBinder _binder;
        ProgressDialog _progressDialog;
        Device _chosenDevice;
        PanelServiceConnection _panelServiceConnection;
        MobileUser _mobileUser;
        IAccountManager _accountManager;
        EditText _userPinView;
        Button _connectButton;
        ImageView _deviceListButton;
        LinearLayout _currentDeviceInfoLayout;
        /// <summary>
        /// Set in ConnectButtonOnClick and cleared by every outcome handler (failure, lockout,
        /// connected, invalid input); while it is true OnBackPressed does nothing.
        /// </summary>
        bool _connectionInProgress;

        /// <summary>
        /// Receives the bind callbacks for PanelService and gives the binder to the owning
        /// activity.
        /// </summary>
        private class PanelServiceConnection : Java.Lang.Object, IServiceConnection
        {
            private readonly DisconnectedActivity _activity;
            private PanelServiceBinder _demoBinder;
            public PanelServiceBinder DemoBinder { get { return _demoBinder; } }

            public PanelServiceConnection(DisconnectedActivity activity)
            {
                Logger.Info("PanelServiceConnection");
                _activity = activity;
            }

            public void OnServiceConnected(ComponentName name, Android.OS.IBinder service)
            {
                Logger.Info("OnServiceConnected");
                // Only a PanelServiceBinder is accepted; any other binder type leaves _binder as
                // it was.
                if (service is PanelServiceBinder demoServiceBinder)
                {
                    _activity._binder = demoServiceBinder;
                    _demoBinder = demoServiceBinder;
                }
            }

            /// <summary>
            /// _binder is not cleared here, so after a disconnect the activity keeps its last
            /// binder.
            /// </summary>
            public void OnServiceDisconnected(ComponentName name)
            {
                Logger.Info("OnServiceDisconnected");
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Logger.Info("Extracting MobileUser");
            // The signed-in user arrives as a JSON string extra from the starting activity.
            var mobileUserString = Intent.GetStringExtra(KeyStrings.MobileUser);
            _mobileUser = JsonConvert.DeserializeObject<MobileUser>(mobileUserString);

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Retrieving last chosen device");
            }

            // The account manager is created for this user's email address and serves all later
            // device, login and logout calls.
            _accountManager = AccountManagerFactory.Make(_mobileUser.EmailAddress);

            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.baseline_arrow_back_black_48dp);
            SupportActionBar.Title = Resources.GetString(Resource.String.Connectivity);
            // Toolbar navigation clicks reach OnClick, which treats them as a back press.
            Toolbar.SetNavigationOnClickListener(this);

            // With auto-login requested, the stored credentials are used to log in on a separate
            // thread so OnCreate is not blocked by the login call.
            var autoLogin = Intent.GetBooleanExtra("AUTOLOGIN_ONRESUME", false);
            if (autoLogin)
            {
                var login_thread = new Thread(() => AutoLoginThread(new LoginRequest(_mobileUser.EmailAddress, _mobileUser.AccountPassword, _mobileUser.AutoLogin)));
                login_thread.Start();
            }

            var serviceToStart = new Intent(this, typeof(PanelService));

            _panelServiceConnection = new PanelServiceConnection(this);

            // Binding through ApplicationContext ties the binding to the application rather than
            // to this activity; AutoCreate creates the service if it is not running.
            ApplicationContext.BindService(serviceToStart, _panelServiceConnection, Bind.AutoCreate);
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Starting IxdalinPanelService");
            }
            // Starting the service as well as binding it keeps it running independently of the
            // binding.
            var result = this.StartService(serviceToStart);
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Service Started; result = {0}".Fmt(result));
            }

            #region Set up Widgets

            _userPinView = FindViewById<EditText>(Resource.Id.userPin);

            _connectButton = FindViewById<Button>(Resource.Id.connectButton);
            _connectButton.Click += ConnectButtonOnClick;

            _deviceListButton = FindViewById<ImageView>(Resource.Id.deviceListButton);

            _currentDeviceInfoLayout = FindViewById<LinearLayout>(Resource.Id.currentDeviceInfoLayout);

            _deviceListButton.Click += DeviceListButtonOnClick;
            _currentDeviceInfoLayout.Click += DeviceListButtonOnClick;

            #endregion

            Logger.Info("Clear in-memory history events.");

            Logger.Info("DisconnectedActivity created");

            // Without auto-login there is nothing to wait for, so the startup flag is set at once;
            // with auto-login, AutoLoginThread sets it only after a successful login.
            if (!autoLogin)
            {
                Semaphores.AccountLoginStartupComplete = true;
            }
        }

        /// <summary>
        /// Runs on the thread started in OnCreate. Being async void, it must handle its own errors:
        /// any login exception is logged, then the user is logged out and the activity finishes,
        /// leaving the flag unset.
        /// </summary>
        private async void AutoLoginThread(LoginRequest request)
        {
            try
            {
                await _accountManager.LoginAsync(request);
                Logger.Info("AutoLoginThread OnLoginSucceeded");
                Semaphores.AccountLoginStartupComplete = true;
            }
            catch (Exception ex)
            {
                Logger.Error("AutoLoginThread Generic Login Exception", ex);
                await _accountManager.Logout();
                Finish();
            }
        }

        protected override int LayoutResource { get { return Resource.Layout.disconneted_layout; } }

        /// <summary>
        /// Reloads the user from the account manager and resolves LastPanelUid to a device. A
        /// missing uid or a failed lookup both give no device. With a device, its name and
        /// concealed uid are shown and the passcode is cleared; without one, the text and toast say
        /// either that no devices exist (device count 0) or that one must be chosen.
        /// </summary>
        private void SetDeviceFields()
        {
            _mobileUser = _accountManager.GetMobileUser();

            try
            {
                _chosenDevice = _mobileUser.LastPanelUid == null
                    ? null
                    : _accountManager.RetrieveDeviceByUId(
                        _mobileUser.LastPanelUid);
            }
            catch (Exception)
            {
                _chosenDevice = null;
            }

            if (_chosenDevice != null)
            {
                FindViewById<TextView>(Resource.Id.deviceName).Text =
                    _chosenDevice.Name;
                FindViewById<TextView>(Resource.Id.serialNumber).Text =
                    Ssi.Utility.PanelUidOperations.ConcealUid
                        (_chosenDevice.UId.ToFormattedUid());
                FindViewById<TextView>(Resource.Id.lastConnectedText).Text =
                    String.Empty;
                _userPinView.Text = string.Empty;
            }
            else
            {
                if (_accountManager.GetDeviceCount() == 0)
                {
                    FindViewById<TextView>(Resource.Id.deviceName).Text =
                        GetString(Resource.String.no_devices);
                    FindViewById<TextView>(Resource.Id.serialNumber).Text =
                        String.Empty;
                    FindViewById<TextView>(Resource.Id.lastConnectedText).Text =
                        String.Empty;
                    Toast.MakeText(this, Resource.String.no_devices,
                        ToastLength.Long).Show();
                }
                else
                {
                    FindViewById<TextView>(Resource.Id.deviceName).Text =
                        GetString(Resource.String.must_choose_a_device);
                    FindViewById<TextView>(Resource.Id.serialNumber).Text =
                        String.Empty;
                    FindViewById<TextView>(Resource.Id.lastConnectedText).Text =
                        String.Empty;
                    Toast.MakeText(this,
                        Resource.String.must_choose_a_device,
                        ToastLength.Long).Show();
                }
            }
        }

        /// <summary>
        /// Both the list icon and the current-device area open device management, passing the
        /// current user as JSON.
        /// </summary>
        private void DeviceListButtonOnClick(object sender, EventArgs eventArgs)
        {
            var deviceListIntent = new Intent(this, typeof(DeviceManagementActivity));
            deviceListIntent.PutExtra(KeyStrings.MobileUser,
                JsonConvert.SerializeObject(_mobileUser));
            this.StartActivityForResult(deviceListIntent,
                RequestCodes.ChooseDevice.Id);
        }

        /// <summary>
        /// For ChooseDevice the result code is not checked. The device is looked up again and the
        /// fields are refreshed whether or not the user picked one. SetDeviceFields reloads the
        /// user and overwrites _chosenDevice again. IsValid is called only to set or clear the
        /// field error markers.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode,
            Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == RequestCodes.ChooseDevice.Id)
            {
                try
                {
                    _chosenDevice = _accountManager.RetrieveDeviceByUId(_mobileUser.LastPanelUid);
                }
                catch (Exception ex)
                {
                    Logger.Error("OnActivityResult, Choose Device", ex);
                    _chosenDevice = null;
                }

                SetDeviceFields();
                IsValid();
            }
            else if(requestCode == RequestCodes.UserSettings.Id)
            {
                // After user settings, the user is reloaded because it may have changed there, and
                // the passcode is cleared.
                _mobileUser = _accountManager.GetMobileUser();
                _userPinView.Text = string.Empty;
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.disconnected, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_about:

                    // The version text is built from the package's version name and version code,
                    // passed into the application_version format string.
                    var versionString = string.Format(GetString(Resource.String.application_version),
                        PackageManager.GetPackageInfo(PackageName, 0).VersionName,
                        PackageManager.GetPackageInfo(PackageName, 0).VersionCode);

                    var aboutIntent = new Intent(this, typeof(AboutActivity));
                    aboutIntent.PutExtra(KeyStrings.Version, versionString);
                    // A negative request code means Android returns no result, so this behaves
                    // like a plain StartActivity.
                    StartActivityForResult(aboutIntent, -1);
                    return true;

                case Resource.Id.menu_user_settings:
                    var userSettingsIntent = new Intent(this, typeof(UserSettingsActivity));
                    userSettingsIntent.PutExtra(KeyStrings.MobileUser,
                        JsonConvert.SerializeObject(_mobileUser));
                    StartActivityForResult(userSettingsIntent,
                        RequestCodes.UserSettings.Id);
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Called instead of recreating the activity for the configuration changes declared in the
        /// Activity attribute.
        /// </summary>
        public override void OnConfigurationChanged(
            Android.Content.Res.Configuration newConfig)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("OnConfigurationChanged");
            }

            base.OnConfigurationChanged(newConfig);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Device fields are refreshed each time the activity becomes visible, so a device
            // chosen or removed elsewhere is reflected.
            SetDeviceFields();

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Checking network availability");
            }

            // The no-network alert is only informational; the connect button stays usable.
            if (!IsNetworkAvailable())
            {
                if (Logger.IsInfoEnabled)
                {
                    Logger.Info("Network unavailable");
                }

                var builder = new AlertDialog.Builder(this);
                builder.SetTitle(GetString(Resource.String.network_unavailable_title));
                builder.SetMessage(GetString(Resource.String.network_unavailable_message));
                builder.SetPositiveButton(GetString(Resource.String.ok), (sender, args) => { });
                builder.Show();
            }
        }

        public override void OnBackPressed()
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("OnBackPressed");
            }

            if (_connectionInProgress) // dont logout while connection is in progress
            {
                return;
            }

            // Confirms before logging out; leaving this screen by back always means logging off.
            var alertDialogBuilder = new AlertDialog.Builder(this, Resource.Style.AppTheme);
            alertDialogBuilder.SetMessage(GetString(Resource.String.disconnected_back_warning));
            alertDialogBuilder.SetTitle(GetString(Resource.String.logging_off));
            alertDialogBuilder.SetPositiveButton(Resource.String.ok,
                (c, e) =>
                {
                    // Logout and Finish run only on the confirm button; an
                    // AccountManagementException gets a message looked up for it, and any other
                    // exception shows its own text.
                    try
                    {
                        _accountManager.Logout();
                        Finish();
                    }
                    catch (AccountManagementException ex)
                    {
                        DialogHelpers.ShowAlert(this,
                            GetString(Resource
                                .String
                                .login_failed),
                            StringLookup
                                .GetAccountManagementExceptionMessage
                                    (ex, this),
                            GetString(Resource.String.ok),
                            Resource.Style.AppTheme);
                    }
                    catch (Exception ex)
                    {
                        DialogHelpers.ShowAlert(this,
                            GetString(Resource
                                .String
                                .generic_logout_failed_title),
                            ex.Message,
                            GetString(Resource.String.ok),
                            Resource.Style.AppTheme);
                    }
                });
            alertDialogBuilder.SetNegativeButton(Resource.String.no,
                (c, e) => { });

            alertDialogBuilder.Show();
        }

        private bool IsNetworkAvailable()
        {
            var connectivityManager = (ConnectivityManager)GetSystemService(ConnectivityService);
            var activeNetworkInfo = connectivityManager.ActiveNetworkInfo;

            // No active network (null) counts as unavailable, as does a network that is not
            // connected.
            return activeNetworkInfo != null && activeNetworkInfo.IsConnected;
        }

        /// <summary>
        /// Runs on the thread started by ConnectButtonOnClick. Cached events from an earlier
        /// session are cleared first, the service-level handlers are attached, and then the service
        /// is asked to create a session with the chosen device, passcode and the push-notification
        /// identifiers.
        /// </summary>
        private async Task ConnectToPanel(Device chosenDevice, string userPin, ConnectService connectService)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("ConnectToPanel");
            }

            _accountManager.ClearInMemoryEventCache();

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Loading Root Certificate");
            }

            var ixdalinPanelService = _binder.PanelService;

            // these events are wired up for the disconnected activity, once: an earlier attempt
            // may have left them attached
            ixdalinPanelService.ConnectionFailed -= SessionOnConnectionFailed;
            ixdalinPanelService.LoginLockedOut -= ServiceOnLoginLockedOut;
            ixdalinPanelService.SessionCreated -= ServiceOnSessionCreated;
            ixdalinPanelService.ConnectionFailed += SessionOnConnectionFailed;
            ixdalinPanelService.LoginLockedOut += ServiceOnLoginLockedOut;
            ixdalinPanelService.SessionCreated += ServiceOnSessionCreated;

            ixdalinPanelService.CreateSession(_accountManager, chosenDevice, connectService, userPin,
                PushNotificationRegistrar.Google,
                RegistrationIntentService.ApplicationIdentifier,
                RegistrationIntentService.DeviceIdentifier);
        }

        /// <summary>
        /// Raised by the service when the login is locked out. On the UI thread it resets the
        /// connect state and dismisses the connecting dialog before showing the countdown, so the
        /// two dialogs never overlap. Errors from the countdown are only logged.
        /// </summary>
        private void ServiceOnLoginLockedOut(ConnectToPanelFailedReasons connectToPanelFailedReasons,
            DateTime dateTime)
        {
            RunOnUiThread(
                async () =>
                {
                    _connectButton.Enabled = true;
                    _connectionInProgress = false;
                    _progressDialog?.Dismiss();
                    _userPinView.Text = string.Empty;

                    try
                    {
                        await ShowProgressLockoutScreen(dateTime);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
        }

        /// <summary>
        /// Shows a non-cancellable horizontal progress dialog whose bar runs to the full configured
        /// lockout in seconds and starts at the part already elapsed. Example: a 5-minute lockout
        /// gives Max 300; if the panel is locked until 90 s from now, current starts at 210 and the
        /// timer adds 1 per second until it reaches 300.
        /// </summary>
        private async Task ShowProgressLockoutScreen(DateTime panelLockedOutUntil)
        {
            var lockedOutUserMinutes = AccountManagerFactory
                .MakeLoginFailureRepository()
                .LockoutMinutes;
            var lockedOutUserSeconds = lockedOutUserMinutes * 60;

            #region Show progress dialog

            var progressDialog = new ProgressDialog(this, Resource.Style.AppTheme);
            progressDialog.SetCancelable(false);
            progressDialog.SetCanceledOnTouchOutside(false);
            progressDialog.SetTitle(GetString(Resource.String.account_locked_out));

            var remainingLockoutDuration = panelLockedOutUntil - DateTime.Now;
            var lockoutSeconds = (int)Math.Round(remainingLockoutDuration.TotalSeconds);
            // A lockout that has already passed, or rounds to zero, is raised to 1 second so the
            // dialog still shows and its button gets re-enabled.
            if (lockoutSeconds <= 0)
            {
                lockoutSeconds = 1;
                remainingLockoutDuration = TimeSpan.FromSeconds(lockoutSeconds);
            }

            progressDialog.SetMessage(Resources.GetQuantityString(Resource.Plurals.waitToDisconectPlurals, lockedOutUserMinutes, lockedOutUserMinutes));
            progressDialog.SetButton((int)DialogButtonType.Positive, GetString(Resource.String.ok),
                delegate { });
            // OnShow disables the OK button as the dialog appears; EnableButtonAfter turns it back
            // on.
            progressDialog.SetOnShowListener(this);

            #region set up progress bar
            progressDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            // Null formats hide the percent and count labels, leaving only the bar.
            progressDialog.SetProgressPercentFormat(null);
            progressDialog.SetProgressNumberFormat(null);
            progressDialog.Max = lockedOutUserSeconds;

            var timer = new System.Timers.Timer(TimeSpan.FromSeconds(1).TotalMilliseconds);
            var current = lockedOutUserSeconds - lockoutSeconds;
            // The timer fires on a worker thread, so the progress update is posted to the UI
            // thread.
            timer.Elapsed += (sender, args) => RunOnUiThread(() => progressDialog.Progress = ++current);
            timer.Start();
            #endregion

            RunOnUiThread(() => { progressDialog.Show(); });
            #endregion

            // Waits on a worker thread until the lockout ends.
            await Task.Run(() => EnableButtonAfter(remainingLockoutDuration, progressDialog, timer));
        }

        /// <summary>
        /// Waits the remaining lockout plus a 250 ms margin, so the panel's lockout has surely
        /// ended, then stops the countdown timer and enables the OK button on the UI thread. The
        /// dialog itself stays open until the user taps OK.
        /// </summary>
        private async Task EnableButtonAfter(TimeSpan exceptionAccountLockedOutDuration, AlertDialog dialog, System.Timers.Timer timer)
        {
            await Task.Delay(exceptionAccountLockedOutDuration + TimeSpan.FromMilliseconds(250));

            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
            }

            RunOnUiThread(() =>
            {
                dialog.GetButton((int)DialogButtonType.Positive).Enabled = true;
            });
        }

        /// <summary>
        /// Raised by the service once a session exists. It re-enables the connect button and moves
        /// the handlers from the service to the new session: Connected and ConnectionFailed now
        /// come from the session, while LoginLockedOut stays on the service.
        /// </summary>
        private void ServiceOnSessionCreated()
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("ServiceOnSessionCreated");
            }

            RunOnUiThread(() =>
            {
                _connectButton.Enabled = true;
            });


            var session = _binder.PanelService.Session;

            session.Connected += SessionOnConnected;
            session.ConnectionFailed += SessionOnConnectionFailed;

            #region Remove event handlers, they are for the Disconnected Activity Only

            // SessionCreated is removed as well, so a later connect attempt does not re-run this
            // method for a stale subscription. ConnectToPanel detaches and adds all three service
            // handlers again on every attempt.
            _binder.PanelService.ConnectionFailed -= SessionOnConnectionFailed;
            _binder.PanelService.SessionCreated -= ServiceOnSessionCreated;

            #endregion

            // These session steps only change the message of the connecting dialog.
            session.Authenticating += SessionOnAuthenticating;
            session.RetrievingPanelData += SessionOnRetrievingPanelData;
            session.RetrievingUserRights += SessionOnRetrievingUserRights;
        }

        /// <summary>
        /// Like the two handlers below, this replaces the message of the dialog created in
        /// StartProgressDialog with the current connection step.
        /// </summary>
        private void SessionOnAuthenticating()
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("SessionOnAuthenticating");
            }

            // Update the progress dialog message
            RunOnUiThread(() =>
            {
                _progressDialog.SetMessage(GetString(Resource.String.authenticating_user));
            });
        }

        private void SessionOnRetrievingUserRights()
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("SessionOnRetrievingUserRights");
            }

            // Update the progress dialog message
            RunOnUiThread(() =>
            {
                _progressDialog.SetMessage(GetString(Resource.String.retrieving_user_rights));
            });
        }

        private void SessionOnRetrievingPanelData()
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("SessionOnRetrievingPanelData");
            }

            // Update the progress dialog message
            RunOnUiThread(() =>
            {
                _progressDialog.SetMessage(GetString(Resource.String.retrieving_system_data));
            });
        }

        /// <summary>
        /// Used for failures from both the service and the session. On the UI thread it resets the
        /// connect state, dismisses the connecting dialog and shows an alert chosen by the failure
        /// reason.
        /// </summary>
        private void SessionOnConnectionFailed(ConnectToPanelFailedReasons connectToPanelFailedReasons, int httpStatusCode)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("SessionOnConnectionFailed");
            }
            RunOnUiThread(() =>
            {
                _connectButton.Enabled = true;
                _connectionInProgress = false;
                _progressDialog?.Dismiss();
                var builder = new AlertDialog.Builder(this);
                builder.SetTitle(GetString(Resource.String.connection_failed_title));
                switch (connectToPanelFailedReasons)
                {
                    case ConnectToPanelFailedReasons.Http503:
                        // Within Http503 the HTTP status picks the wording: 401, 403 or 429 gives
                        // the password variant, 412 the pdl variant, anything else the generic
                        // one. For example, 429 gives the password message with 429 formatted in.
                        var message = httpStatusCode == 401 || httpStatusCode == 403 || httpStatusCode == 429
                            ? GetString(Resource.String.connection_failed_service_unavailable_password)
                            : httpStatusCode == 412
                                ? GetString(Resource.String.connection_failed_service_unavailable_pdl)
                                : GetString(Resource.String.connection_failed_service_unavailable);

                        builder.SetMessage(message.Fmt(httpStatusCode));
                        break;

                    // Only a wrong passcode (a bad logon or an incorrect user ID) clears the entered
                    // passcode; the other failure reasons keep it for a retry.
                    case ConnectToPanelFailedReasons.BadLogon:
                    case ConnectToPanelFailedReasons.IncorrectUserId:
                        _userPinView.Text = string.Empty;
                        builder.SetMessage(GetString(Resource.String.incorrect_user_id));
                        break;

                    case ConnectToPanelFailedReasons.NotOnline:
                        builder.SetMessage(GetString(Resource.String.not_online));
                        break;

                    case ConnectToPanelFailedReasons.UnableToConnectToPanel:
                        builder.SetMessage(GetString(Resource.String.unable_to_connect_to_panel));
                        break;

                    default:
                        builder.SetMessage(GetString(Resource.String.unknown_error_connection_attempt));
                        break;
                }

                builder.SetPositiveButton(GetString(Resource.String.ok), OkClicked);
                builder.Show();
            });
        }

        /// <summary>
        /// The alert's OK only closes the dialog.
        /// </summary>
        static void OkClicked(object sender, DialogClickEventArgs e)
        {
        }

        /// <summary>
        /// On success it watches for a lost connection, starts ConnectedActivity with the device,
        /// user and session features as JSON, and resets this screen's passcode and connect state.
        /// Being async void, it then polls every 250 ms until PanelConnectionStartupComplete is
        /// set, which ConnectButtonOnClick cleared, and only then dismisses the connecting dialog,
        /// so the dialog stays up until that flag is set.
        /// </summary>
        private async void SessionOnConnected(DateTime? panelTime)
        {
            Logger.Info("SessionOnConnected");

            var session = _binder.PanelService.Session;

            session.ConnectionLost += SessionOnConnectionLost;

            var intent = new Intent(this, typeof(ConnectedActivity));

            intent.PutExtra(KeyStrings.Device, JsonConvert.SerializeObject(_chosenDevice));
            intent.PutExtra(KeyStrings.MobileUser, JsonConvert.SerializeObject(_mobileUser));

            // The features are read from the live session and sent as JSON, because the next
            // activity gets only intent extras.
            var featuresToSend = _binder.PanelService.Session.Features.ToJson();
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Features to send to ConnectedActivity: {0}".Fmt(featuresToSend));
            }
            intent.PutExtra(KeyStrings.Features, featuresToSend);

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Starting ConnectedActivity");
            }
            StartActivity(intent);

            var passcodeText = FindViewById<TextView>(Resource.Id.userPin);
            if (passcodeText != null)
            {
                RunOnUiThread(() =>
                {
                    passcodeText.Text = string.Empty;
                    _connectionInProgress = false;
                    _connectButton.Enabled = true;
                });
            }

            while (!Semaphores.PanelConnectionStartupComplete)
            {
                await Task.Delay(TimeSpan.FromSeconds(0.25));
            }

            RunOnUiThread(() =>
            {
                if (_progressDialog == null)
                {
                    return;
                }

                _progressDialog.Dismiss();
                _progressDialog = null;
            });
        }

        /// <summary>
        /// Subscribed only after a successful connection; it shows an alert with an OK that only
        /// closes it.
        /// </summary>
        private void SessionOnConnectionLost(string s)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("SessionOnConnectionLost");
            }
            RunOnUiThread(() =>
            {
                var builder = new AlertDialog.Builder(this);
                builder.SetMessage(Resource.String.lost_connection_to_panel);
                builder.SetTitle(GetString(Resource.String.connection_lost_title));
                builder.SetPositiveButton(Resource.String.ok, (c, e) => { });
                builder.Show();
            });
        }

        private void ConnectButtonOnClick(object sender, EventArgs eventArgs)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("OnAttemptToConnect");
            }

            // State is set before validation and the button is disabled, so repeated taps cannot
            // start a second attempt; every failure path below calls OnConnectFailed to undo it.
            _connectionInProgress = true;
            Semaphores.PanelConnectionStartupComplete = false;
            _connectButton.Enabled = false;

            if (!IsValid())
            {
                OnConnectFailed(GetString(Resource.String.invalid_inputs));
                return;
            }

            // Display the Progress Dialog
            StartProgressDialog();
            string userPin = _userPinView.Text;
            var connectService = new ConnectService();
            var validationResult =
                connectService.ValidateConnectionValues(_chosenDevice, userPin);

            // Raised while the connection is being established; it updates the dialog message from
            // whatever thread raises it.
            connectService.EstablishingConnection += path =>
            {
                RunOnUiThread(() =>
                {
                     _progressDialog.SetMessage(GetString(Resource.String.establishing_connection));
                });
            };

            switch (validationResult)
            {
                case ConnectionValidationResponses.Valid:
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info("Connecting");
                    }
                    // Attempt to connect to the panel in a new thread
                    new Thread(
                        () => ConnectToPanel(_chosenDevice, userPin, connectService)).Start();

                    break;

                case ConnectionValidationResponses.DeviceNotAssigned:
                    OnConnectFailed(GetString(Resource.String.no_device));
                    DialogHelpers.ShowAlert(this,
                        GetString(Resource.String.no_device),
                        GetString(Resource.String.no_device_message),
                        GetString(Resource.String.ok),
                        Resource.Style.AppTheme);
                    break;

                case ConnectionValidationResponses.PasscodeInvalid:
                    OnConnectFailed(GetString(Resource.String.password_failed));
                    DialogHelpers.ShowAlert(this,
                        GetString(Resource.String.password_failed),
                        GetString(Resource.String.password_required),
                        GetString(Resource.String.ok),
                        Resource.Style.AppTheme);
                    break;

                default : break;
            }

            // Only a Valid result keeps the connecting dialog; any other result, including an
            // unhandled enum value, dismisses it here.
            if (validationResult != ConnectionValidationResponses.Valid)
            {
                RunOnUiThread(() =>
                {
                    if (_progressDialog == null)
                    {
                        return;
                    }

                    _progressDialog.Dismiss();
                    _progressDialog = null;
                });
            }
        }

        /// <summary>
        /// Clears the in-progress state and re-enables the button.
        /// </summary>
        private void OnConnectFailed(string message)
        {
            _connectionInProgress = false;
            _connectButton.Enabled = true;
        }

        /// <summary>
        /// Both checks always run, so the passcode and device errors can show together. The
        /// passcode must be non-blank and 3 to 6 characters long: "12" and "1234567" fail, "1234"
        /// passes. A chosen device is also required. Each field's error is cleared when it passes.
        /// </summary>
        private bool IsValid()
        {
            var valid = true;

            if (string.IsNullOrWhiteSpace(_userPinView.Text))
            {
                valid = false;
                _userPinView.Error = GetString(Resource.String.password_required);
            }
            else if (_userPinView.Text.Length < 3 || _userPinView.Text.Length > 6)
            {
                valid = false;
                _userPinView.Error = GetString(Resource.String.password_invalid);
            }
            else
            {
                _userPinView.Error = null;
            }

            var deviceSpinner = FindViewById<TextView>(Resource.Id.deviceName);
            if (_chosenDevice != null)
            {
                deviceSpinner.Error = null;
            }
            else
            {
                valid = false;
                deviceSpinner.Error = GetString(Resource.String.must_choose_a_device);
            }

            return valid;
        }

        /// <summary>
        /// Registered only by ShowProgressLockoutScreen, so it disables OK on the lockout dialog
        /// until the lockout ends.
        /// </summary>
        public void OnShow(IDialogInterface dialog)
        {
            (dialog as AlertDialog).GetButton((int)DialogButtonType.Positive).Enabled = false;
        }

        /// <summary>
        /// Creates the connecting dialog and stores it in _progressDialog, where the session step
        /// handlers update it and the success or failure paths dismiss it; it cannot be cancelled
        /// by back or an outside touch.
        /// </summary>
        private void StartProgressDialog()
        {
            RunOnUiThread(() =>
            {
                _progressDialog = new ProgressDialog(this);
                _progressDialog.SetCancelable(false);
                _progressDialog.SetCanceledOnTouchOutside(false);
                _progressDialog.SetTitle(GetString(Resource.String.connecting_to_panel));
                _progressDialog.Progress = 10;
                _progressDialog.SetMessage(GetString(Resource.String.connecting_wait));
                _progressDialog.Show();
            });
        }

        /// <summary>
        /// Only registered on the toolbar navigation, so it gets the same in-progress guard and
        /// logout confirmation as the back button.
        /// </summary>
        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
