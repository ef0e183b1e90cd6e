/*
 * Signs a user in and passes the resulting MobileUser, as JSON, to DisconnectedActivity. The
 * constructor configures licensing and log4net and subscribes to the static registrar-changed
 * event, which OnDestroy removes. OnCreate runs migration, prefills the email from the stored or
 * demo user and wires the login, reset-password and register links. OnResume either logs in
 * automatically with stored credentials or clears the form. The shared _loginInProcess flag blocks
 * back presses and repeat auto login while a login runs, and lockout errors show a timed dialog
 * whose OK button stays disabled until the lockout ends.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using AndroidRSC.Helpers;
using AndroidRSC.Logging;
using AndroidRSC.Services;
using BrivaTia.Model;

using Newtonsoft.Json;

using MobileUser = AccountManagement.MobileUser;
using Timer = System.Timers.Timer;
using ValidationException = FluentValidation.ValidationException;

namespace AndroidRSC.Activities
{
    [Activity(Label = "@string/ApplicationName", Icon = "@drawable/ic_launcher", Theme = "@style/IxdalinTheme", LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class LoginActivity : AppCompatActivityBase, IDialogInterfaceOnShowListener
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private EditText _accountEmailAddressView;
        private EditText _accountPasswordView;
        private AndroidX.AppCompat.Widget.AppCompatButton _loginButtonView;
        /// <summary>
        /// Set by the first back press and cleared 2 seconds later; a second press inside that
        /// window exits.
        /// </summary>
        private bool _backPressedOnce;
        private TextView _resetPasswordView;
        private TextView _registerUserView;
        private AndroidX.AppCompat.Widget.AppCompatCheckBox _rememberMeCheckBox;
        /// <summary>
        /// Created only on the manual-login path of TryLoginAsync, so it can be null when
        /// OnLoginFailed runs.
        /// </summary>
        private ProgressDialog _progressDialog;
        /// <summary>
        /// True from the start of TryLoginAsync until OnLoginSucceeded or OnLoginFailed runs, or
        /// until an auto login hands off. While true, back presses are ignored and OnResume does
        /// not start another auto login.
        /// </summary>
        private bool _loginInProcess;

        public LoginActivity()
        {
            Logger.Info("Registering ServiceStack");

            ServiceStack.Licensing.RegisterLicense("YOUR-SERVICESTACK-LICENSE-KEY");

            Logger.Info("LoginActivity ctor");

            var log4NetConfiguration = new Log4NetConfiguration();

            if (log4NetConfiguration.ReleaseHasLogging)
            {
                RunOnUiThread(() => DialogHelpers.ShowAlert(this, "Warning", "Logging is enabled in RELEASE. Do not release this software to the store.", GetString(Resource.String.Ok)));
            }

            // log4net is configured from XML only when Log4NetConfiguration supplies a
            // configuration; otherwise this class leaves it as it is.
            if (log4NetConfiguration.Configuration != null)
            {
                log4net.Config.XmlConfigurator.Configure(log4NetConfiguration.Configuration);
            }

            AccountManagement.AccountManagerFactory.RegistrarUpdated += OnRegistrarUpdated;
        }

        /// <summary>
        /// The alert is posted with RunOnUiThread so the static event can be raised from any
        /// thread; it shows the old and new registrar values.
        /// </summary>
        private void OnRegistrarUpdated(string oldValue, string newValue) => RunOnUiThread(() => DialogHelpers.ShowAlert(this, "Warning",
                $"Registrar changed from {oldValue} to {newValue}", GetString(Resource.String.Ok)));

        /// <summary>
        /// The registrar event is static, so each instance leaves it when destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            AccountManagement.AccountManagerFactory.RegistrarUpdated -= OnRegistrarUpdated;
            base.OnDestroy();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Logger.Info("Checking for play service");
            // IsPlayServicesAvailable returns null when services are usable and an error text
            // otherwise. The text is only toasted, and startup continues either way.
            var checkPlayService = IsPlayServicesAvailable();
            if (checkPlayService != null)
            {
                var message = checkPlayService;
                Toast.MakeText(this, message, ToastLength.Short).Show();
            }
            ZXing.Mobile.MobileBarcodeScanner.Initialize(Application);

            try
            {
                // A migration failure is logged and shown in an alert, but OnCreate carries on and
                // still loads the user and wires the views.
                AccountManagement.Migration.Migrator.Migrate();
            }
            catch (Exception e)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Startup error", e);
                }
                DialogHelpers.ShowAlert(this, "Startup error", e.Message, "OK");
            }
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Retrieving mobile user");
            }
            // GetCurrentUser falls back to the demo manager's user when the default manager has
            // none, and its email prefills the field.
            var mobileUser = GetCurrentUser();

            SupportActionBar.Title = Resources.GetString(Resource.String.login_activity_toolbar_text);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_info);

            _accountEmailAddressView = FindViewById<EditText>(Resource.Id.accountEmailAddress);
            _accountEmailAddressView.Text = mobileUser.EmailAddress;
            _accountPasswordView = FindViewById<EditText>(Resource.Id.accountPassword);
            _rememberMeCheckBox = FindViewById<AndroidX.AppCompat.Widget.AppCompatCheckBox>(Resource.Id.rememberMeCheckBox);
            _rememberMeCheckBox.CheckedChange += (sender, args) => { };

            var intent = new Intent(this, typeof(RegistrationIntentService));
            StartService(intent);

            _loginButtonView = FindViewById<AndroidX.AppCompat.Widget.AppCompatButton>(Resource.Id.loginButton);
            _loginButtonView.Click += LoginButtonViewOnClick;

            _resetPasswordView = FindViewById<TextView>(Resource.Id.resetPassword);
            _resetPasswordView.Click += (sender, args) =>
            {
                var resetPasswordIntent = new Intent(this, typeof(ResetPasswordActivity));
                StartActivityForResult(resetPasswordIntent, Model.RequestCodes.ResetAccountPassword.Id);
            };

            _registerUserView = FindViewById<TextView>(Resource.Id.registerUser);
            _registerUserView.Click += (sender, args) =>
            {
                var registerUserIntent = new Intent(this, typeof(UserRegistrationActivity));
                StartActivityForResult(registerUserIntent, Model.RequestCodes.RegisterUser.Id);
            };
        }
        /// <summary>
        /// Declared async void because lifecycle overrides return void, so the auto-login failures
        /// are caught here rather than left to escape.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Retrieving mobile user On Resume");
            }
            var mobileUser = GetCurrentUser();

            // Auto login runs only when the stored user asked for it, no login is running, and
            // both the stored email and password are non-blank. For example, AutoLogin true with
            // an empty password falls through to clearing the form.
            if (mobileUser.AutoLogin && !_loginInProcess && !string.IsNullOrWhiteSpace(mobileUser.EmailAddress) && !string.IsNullOrWhiteSpace(mobileUser.AccountPassword))
            {
                Logger.Info("Attempting to Auto Login");
                try
                {
                    await TryLoginAsync(mobileUser.EmailAddress, mobileUser.AccountPassword, mobileUser.AutoLogin, autoLoginOnResume: true);
                }
                catch (Exception e)
                {
                    var toastMessage = "";
                    if (e is AccountManagement.Exceptions.AccountManagementException accountManagementException)
                    {
                        // On lockout the timed lockout dialog is shown instead of a toast, and
                        // toastMessage stays empty, so nothing else is shown.
                        if (accountManagementException.ResponseCode == AccountManagement.Enumeratioins.ResponseCodes.AccountExistsButIsLockedOut)
                        {
                            await ShowProgressLockoutScreen(accountManagementException);
                        }
                        else
                        {
                           toastMessage = Helpers.StringLookup.GetAccountManagementExceptionMessage(accountManagementException, this);
                        }
                    }
                    else if (e is ValidationException exception)
                    {
                        toastMessage = Helpers.StringLookup.GetValidationExceptionMessage(exception);
                    }
                    else
                    {
                        toastMessage = e.Message;
                    }

                    if (!string.IsNullOrWhiteSpace(toastMessage))
                    {
                        Toast.MakeText(this, toastMessage, ToastLength.Short).Show();
                    }

                }
            }
            else
            {
                // Without auto login the stored email is kept, but the password and remember-me
                // box are reset, so the user must re-enter the password.
                _accountEmailAddressView.Text = mobileUser.EmailAddress;
                _accountPasswordView.Text = "";
                _rememberMeCheckBox.Checked = false;
            }
        }


        /// <summary>
        /// Computes the remaining lockout as AccountLockedOutUntil minus the local time, rounded to
        /// whole seconds. For example, 89.6 s gives 90, which is used as the plural count in the
        /// message and as the bar's Max. A 1-second timer then moves Progress up by one per tick,
        /// while EnableButtonAfter waits out the full span.
        /// </summary>
        private async Task ShowProgressLockoutScreen(AccountManagement.Exceptions.AccountManagementException exception)
        {
            var progressDialog = new ProgressDialog(this, Resource.Style.IxdalinThemeAlert);
            progressDialog.SetCancelable(false);
            progressDialog.SetCanceledOnTouchOutside(false);
            progressDialog.SetTitle(GetString(Resource.String.password_locked_out));
            var remainingLockoutDuration = exception.AccountLockedOutUntil - DateTime.Now;
            var remainingLockoutDurationSeconds = (int)Math.Round(remainingLockoutDuration.TotalSeconds);
            progressDialog.SetMessage(Resources.GetQuantityString(Resource.Plurals.account_locked_out_duration_message, remainingLockoutDurationSeconds, remainingLockoutDurationSeconds));
            // The OK handler is empty, so tapping OK just closes the dialog through the default
            // button behaviour once the button is enabled.
            progressDialog.SetButton((int)DialogButtonType.Positive, GetString(Resource.String.Ok), (sender, args) => { });

            // OnShow disables OK when the dialog appears. Because the dialog is also not
            // cancellable, it stays up until EnableButtonAfter enables OK.
            progressDialog.SetOnShowListener(this);

            progressDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            progressDialog.Max = remainingLockoutDurationSeconds;
            var current = 0;
            var timer = new Timer(1000);
            // System.Timers.Timer raises Elapsed on a pool thread, so each progress step is posted
            // to the UI thread; current is shared by these closures.
            timer.Elapsed += (sender, args) => RunOnUiThread(() => progressDialog.Progress = ++current);
            timer.Start();

            RunOnUiThread(() => progressDialog.Show());
            // Awaiting the delayed task holds the caller until the lockout span has passed. As a
            // result, TryLoginAsync shows its failure toast and clears _loginInProcess only after
            // OK is enabled.
            await Task.Run(() => EnableButtonAfter(remainingLockoutDuration, progressDialog, timer));
        }

        /// <summary>
        /// Stops and disposes the timer before enabling OK, so no further progress ticks are posted
        /// after the lockout ends.
        /// </summary>
        private async Task EnableButtonAfter(TimeSpan exceptionAccountLockedOutDuration, AlertDialog dialog, Timer timer)
        {
            await Task.Delay(exceptionAccountLockedOutDuration);
            timer?.Stop();
            timer?.Dispose();
            RunOnUiThread(() => dialog.GetButton((int)DialogButtonType.Positive).Enabled = true);
        }

        protected override int LayoutResource => Resource.Layout.login;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.LoginActionBarMenu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_LegalNotices:
                {
                    // Formats VersionName and VersionCode into the VersionNumber string, which is
                    // handed to AboutActivity as an extra.
                    var version = string.Format(GetString(Resource.String.VersionNumber),
                        PackageManager.GetPackageInfo(PackageName, 0).VersionName,
                        PackageManager.GetPackageInfo(PackageName, 0).VersionCode);

                    var intent = new Intent(this, typeof(AboutActivity));
                    intent.PutExtra(Model.KeyStrings.Version, version);
                    // A negative request code means no result is delivered back, so this behaves
                    // like StartActivity.
                    StartActivityForResult(intent, -1);
                    return true;
                }

                case Resource.Id.menu_ViewLegalNotices:
                {
                    var intent = new Intent(this, typeof(LegalNoticesActivity));
                    StartActivityForResult(intent, -1);
                    return true;
                }

                default: return base.OnOptionsItemSelected(item);

            }
        }

        public override void OnBackPressed()
        {
            Logger.Info($"OnBackPressed: _loginInProcess = {_loginInProcess}");
            // Back is ignored while a login runs so the activity is not finished mid-login.
            if (_loginInProcess)
            {
                return;
            }

            // Exiting needs two presses: the first toasts and arms _backPressedOnce, and a
            // main-thread Handler clears it after 2000 ms. A second press inside that window
            // finishes the activity.
            if (_backPressedOnce)
            {
                base.OnBackPressed();
                Finish();
                return;
            }

            Toast.MakeText(this, GetString(Resource.String.login_activity_onbackpressed_cancel_toast), ToastLength.Short).Show();
            _backPressedOnce = true;
            new Android.OS.Handler().PostDelayed(() => _backPressedOnce = false, 2000);
        }

        private async void LoginButtonViewOnClick(object sender, EventArgs eventArgs)
        {
            Logger.Info("LoginButtonViewOnClick");

            if (!IsValid())
            {
                OnLoginFailed(GetString(Resource.String.login_validation_failure_toast));
                return;
            }

            // The button stays disabled for the whole attempt. TryLoginAsync handles its own
            // failures, so the re-enable below is reached after success or failure.
            _loginButtonView.Enabled = false;

            await TryLoginAsync(_accountEmailAddressView.Text, _accountPasswordView.Text, _rememberMeCheckBox.Checked);

            _loginButtonView.Enabled = true;
        }

        /// <summary>
        /// Gets the user either from LoginAsync (manual login) or from local storage (auto login on
        /// resume, with no server call and no dialog). In both cases it starts DisconnectedActivity
        /// with the user JSON. Manual logins then wait in OnLoginSucceeded, while auto logins clear
        /// _loginInProcess at once. Each catch path ends in OnLoginFailed, which also clears the
        /// flag.
        /// </summary>
        private async Task TryLoginAsync(string email, string password, bool autoLogin, bool autoLoginOnResume = false)
        {
            try
            {
                _loginInProcess = true;
                Logger.Info($"TryLoginAsync: _loginInProcess = {_loginInProcess}");
                // Reset before DisconnectedActivity starts; OnLoginSucceeded polls until it is set
                // back to true.
                Model.Semaphores.AccountLoginStartupComplete = false;

                var mobileUser = new MobileUser();
                var loginSuccessIntent = new Intent(this, typeof(DisconnectedActivity));
                var loginRequest = new AccountManagement.Dtos.LoginRequest(email, password, autoLogin);

                if (!autoLoginOnResume)
                {
                    _progressDialog = new ProgressDialog(this) { Indeterminate = true };
                    _progressDialog.SetCancelable(false);
                    _progressDialog.SetCanceledOnTouchOutside(false);
                    _progressDialog.SetMessage(GetString(Resource.String.logging_in_progress_dialog));
                    _progressDialog.Show();
                    // A manager is made for the entered email, and the MobileUser returned by its
                    // LoginAsync is what gets serialized below.
                    mobileUser = await AccountManagement.AccountManagerFactory.Make(loginRequest.Email).LoginAsync(loginRequest);
                }
                else
                {
                    mobileUser = GetCurrentUser();
                }

                loginSuccessIntent.PutExtra(Model.KeyStrings.MobileUser, JsonConvert.SerializeObject(mobileUser));
                // Carries whether this user came from storage on resume, so DisconnectedActivity
                // can tell the two paths apart.
                loginSuccessIntent.PutExtra("AUTOLOGIN_ONRESUME", autoLoginOnResume);
                StartActivity(loginSuccessIntent);

                if (!autoLoginOnResume)
                {
                    await OnLoginSucceeded();
                }
                else _loginInProcess = false;
            }
            catch (AccountManagement.Exceptions.AccountManagementException exception)
            {
                Logger.Error("AccountManagementException", exception);

                // Both the lockout code and the maximum-attempts code show the timed lockout
                // dialog first; the failure toast follows once it completes.
                if (exception.ResponseCode == AccountManagement.Enumeratioins.ResponseCodes.AccountExistsButIsLockedOut ||
                    exception.ResponseCode == AccountManagement.Enumeratioins.ResponseCodes.PasswordMaximumAttemptsReached)
                {
                    await ShowProgressLockoutScreen(exception);
                }
                OnLoginFailed(Helpers.StringLookup.GetAccountManagementExceptionMessage(exception, this));
            }
            catch (ValidationException exception)
            {
                Logger.Error("ValidationException", exception);
                OnLoginFailed(Helpers.StringLookup.GetValidationExceptionMessage(exception));
            }
            catch (Exception e)
            {
                Logger.Error("Generic Login Exception", e);
                OnLoginFailed(e.Message ?? "");
            }
        }

        /// <summary>
        /// Asks Make(false) for the stored user first and uses the user from the manager made for
        /// "demo" only when that returns null.
        /// </summary>
        private static MobileUser GetCurrentUser()
        {
            var mobileUser = AccountManagement.AccountManagerFactory.Make(false).GetMobileUser() ?? AccountManagement.AccountManagerFactory.Make("demo").GetMobileUser();
            return mobileUser;
        }

        private bool IsValid()
        {
            var valid = true;

            // The email must be non-blank and either exactly "demo" or match the platform email
            // pattern. For example, "demo" passes and "bob@" fails.
            if (string.IsNullOrWhiteSpace(_accountEmailAddressView.Text) ||
                (_accountEmailAddressView.Text != "demo" && !Android.Util.Patterns.EmailAddress.Matcher(_accountEmailAddressView.Text).Matches()))
            {
                valid = false;
                _accountEmailAddressView.Error = GetString(Resource.String.user_registration_email_invalid);
            }
            else
            {
                _accountEmailAddressView.Error = null;
            }

            // The demo account accepts only the password "demo"; any other email just needs a
            // non-blank password.
            if (_accountEmailAddressView.Text == "demo")
            {
                if (_accountPasswordView.Text == "demo")
                {
                    _accountPasswordView.Error = null;
                }
                else
                {
                    valid = false;
                    _accountPasswordView.Error = GetString(Resource.String.user_registration_password_invalid_2);
                }
            }
            else if (string.IsNullOrWhiteSpace(_accountPasswordView.Text))
            {
                valid = false;
                _accountPasswordView.Error = GetString(Resource.String.user_registration_password_invalid_1);
            }
            else
            {
                _accountPasswordView.Error = null;
            }

            Logger.Info($"IsValid: {valid}");
            return valid;
        }

        /// <summary>
        /// Polls every 250 ms until AccountLoginStartupComplete is true, then dismisses the
        /// manual-login dialog. Until the flag is set, the dialog stays up and _loginInProcess
        /// stays true.
        /// </summary>
        private async Task OnLoginSucceeded()
        {
            Logger.Info("OnLoginSucceeded");
            while (!Model.Semaphores.AccountLoginStartupComplete)
            {
                await Task.Delay(TimeSpan.FromSeconds(.25));
            }
            _progressDialog.Dismiss();
            _loginInProcess = false;
        }

        private void OnLoginFailed(string message)
        {
            Logger.Info("OnLoginFailed; " + message);
            // Null-conditional because the dialog exists only on the manual-login path.
            _progressDialog?.Dismiss();
            if (!string.IsNullOrEmpty(message)) Toast.MakeText(this, message, ToastLength.Long).Show();
            _loginInProcess = false;
        }

        /// <summary>
        /// Resolvable errors return the Google Play services message for the result code; other
        /// failures return a fixed unsupported-device text.
        /// </summary>
        public string IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    return GoogleApiAvailability.Instance.GetErrorString(resultCode);
                }
                else
                {
                    return "Sorry, this device is not supported";
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Registered only by ShowProgressLockoutScreen; disables OK on show until
        /// EnableButtonAfter enables it again.
        /// </summary>
        public void OnShow(IDialogInterface dialog)
        {
            ((AlertDialog)dialog).GetButton((int)DialogButtonType.Positive).Enabled = false;
        }
    }
}
