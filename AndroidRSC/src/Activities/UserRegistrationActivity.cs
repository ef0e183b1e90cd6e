using System;
using System.Reflection;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Exceptions;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidRSC.Helpers;
using BrivaTia.Model;
using log4net;
using ValidationException = FluentValidation.ValidationException;

namespace AndroidRSC.Activities
{
    /// <summary>
    /// Registers a new account with an e-mail address and a password; on success it tells the user
    /// and returns Ok to the login screen.
    /// </summary>
    [Activity(Label = "UserRegistrationActivity", Theme = "@style/IxdalinTheme")]
    public class UserRegistrationActivity : AppCompatActivityBase, View.IOnClickListener
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private EditText _emailView;
        private EditText _passwordView;
        private Button _registerButton;
        private ProgressDialog _progressDialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportActionBar.Title = GetString(Resource.String.user_registration_activity_toolbar_text);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.notif_top_arrow_base);
            Toolbar.SetNavigationOnClickListener(this);

            _emailView = FindViewById<EditText>(Resource.Id.registrationEmail);
            _passwordView = FindViewById<EditText>(Resource.Id.registrationPassword);
            _registerButton = FindViewById<Button>(Resource.Id.registrationButton);
            _registerButton.Click += RegisterButtonOnClick;
        }

        protected override int LayoutResource => Resource.Layout.user_registration;

        private async void RegisterButtonOnClick(object sender, EventArgs eventArgs)
        {
            if (!IsValid())
            {
                return;
            }

            _registerButton.Enabled = false;
            _progressDialog = new ProgressDialog(this) { Indeterminate = true };
            _progressDialog.SetCancelable(false);
            _progressDialog.SetMessage(GetString(Resource.String.user_registration_in_progress));
            _progressDialog.Show();
            var email = _emailView.Text;
            try
            {
                await AccountManagerFactory.Make(email).RegisterAsync(new RegisterUserRequest(email, _passwordView.Text, AppSettings.PortalUri));
                Logger.Info($"Registered {email}");
                _progressDialog.Dismiss();
                new AndroidX.AppCompat.App.AlertDialog.Builder(this, Resource.Style.IxdalinThemeAlert)
                    .SetTitle(GetString(Resource.String.user_registration_activity_toolbar_text))
                    .SetMessage(string.Format(GetString(Resource.String.user_registration_success_message), email))
                    .SetCancelable(false)
                    .SetPositiveButton(GetString(Resource.String.Ok), delegate
                    {
                        SetResult(Result.Ok);
                        Finish();
                    })
                    .Show();
            }
            catch (AccountManagementException exception)
            {
                OnRegistrationFailed(StringLookup.GetAccountManagementExceptionMessage(exception, this));
            }
            catch (ValidationException exception)
            {
                OnRegistrationFailed(StringLookup.GetValidationExceptionMessage(exception));
            }
            catch (Exception exception)
            {
                OnRegistrationFailed(exception.Message ?? "");
            }
        }

        private void OnRegistrationFailed(string message)
        {
            Logger.Info("Registration failed: " + message);
            _progressDialog?.Dismiss();
            Toast.MakeText(this, message, ToastLength.Long).Show();
            _registerButton.Enabled = true;
        }

        private bool IsValid()
        {
            var emailValid = Android.Util.Patterns.EmailAddress.Matcher(_emailView.Text).Matches();
            _emailView.Error = emailValid ? null : GetString(Resource.String.user_registration_email_invalid);
            var passwordValid = !string.IsNullOrWhiteSpace(_passwordView.Text);
            _passwordView.Error = passwordValid ? null : GetString(Resource.String.user_registration_password_invalid_1);
            return emailValid && passwordValid;
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
