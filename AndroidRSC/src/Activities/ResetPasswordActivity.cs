/*
 * Requests a password reset email for an entered address. The button handler validates the
 * address, disables the button, shows an indeterminate progress dialog and awaits
 * ResetPasswordAsync on a manager made for that email, passing the portal address from
 * AppSettings. On success the dialog is replaced by an alert naming the email, and its OK button
 * closes the screen with Result.Canceled. On failure the dialog is dismissed, a message is toasted
 * and the button is re-enabled. The toolbar arrow goes back without sending anything.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using AccountManagement.Dtos;
using AccountManagement.Exceptions;

using AndroidRSC.Helpers;

using BrivaTia.Model;

using ValidationException = FluentValidation.ValidationException;

namespace AndroidRSC.Activities
{
    [Activity(Label = "ResetPasswordActivity", Theme = "@style/IxdalinTheme")]
    public class ResetPasswordActivity : AppCompatActivityBase, View.IOnClickListener
    {
        private EditText _emailView;
        private AndroidX.AppCompat.Widget.AppCompatButton _resetPasswordButton;
        private ProgressDialog _progressDialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.notif_top_arrow_base);
            SupportActionBar.Title = GetString(Resource.String.reset_password_activity_toolbar_text);
            Toolbar.SetNavigationOnClickListener(this);

            _emailView = FindViewById<EditText>(Resource.Id.emailAddress);
            _resetPasswordButton = FindViewById<AndroidX.AppCompat.Widget.AppCompatButton>(Resource.Id.resetPasswordButton);
            _resetPasswordButton.Click += ResetPasswordButtonOnClick;
        }

        protected override int LayoutResource => Resource.Layout.reset_password;

        /// <summary>
        /// Declared async void as an event handler, so every exception is caught here. Account and
        /// validation errors are mapped to localized text, and other errors fall back to their
        /// Message.
        /// </summary>
        private async void ResetPasswordButtonOnClick(object sender, EventArgs eventArgs)
        {
            if (!IsValid())
            {
                // Passes an empty message because the field's Error already shows the reason, so
                // no toast appears; the button was not yet disabled.
                OnResetPasswordFailed("");
                return;
            }

            _resetPasswordButton.Enabled = false;
            try
            {
                _progressDialog = new ProgressDialog(this) { Indeterminate = true };
                _progressDialog.SetCancelable(false);
                _progressDialog.SetCanceledOnTouchOutside(false);
                _progressDialog.Show();
                await ResetPassword(_emailView.Text);
                OnResetPasswordSucceeded();
            }
            catch (AccountManagementException exception)
            {
                OnResetPasswordFailed(StringLookup.GetAccountManagementExceptionMessage(exception, this));
            }
            catch (ValidationException exception)
            {
                OnResetPasswordFailed(StringLookup.GetValidationExceptionMessage(exception));
            }
            catch (Exception exception)
            {
                OnResetPasswordFailed(exception.Message ?? "");
            }
        }

        private async System.Threading.Tasks.Task ResetPassword(string email)
        {
            // A new account manager is made per request, keyed by the entered email.
            await AccountManagement.AccountManagerFactory.Make(email).ResetPasswordAsync(new ResetPasswordRequest(email, AppSettings.PortalUri));
        }

        private void OnResetPasswordSucceeded()
        {
            _progressDialog.Dismiss();
            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this, Resource.Style.IxdalinThemeAlert);
            builder.SetTitle(GetString(Resource.String.reset_password_activity_alert_title));
            builder.SetMessage(string.Format(GetString(Resource.String.reset_password_activity_alert_message), _emailView.Text)); ;
            builder.SetPositiveButton(GetString(Resource.String.Ok), delegate
            {
                // Result.Canceled is returned even after a successful request, so the caller sees
                // the same result as backing out.
                SetResult(Result.Canceled);
                Finish();
            });
            builder.Show();
        }

        private void OnResetPasswordFailed(string message)
        {
            // Null-conditional because a validation failure can reach here before any dialog has
            // been created.
            _progressDialog?.Dismiss();
            if (!string.IsNullOrWhiteSpace(message))
            {
                Toast.MakeText(this, message, ToastLength.Long).Show();
            }
            _resetPasswordButton.Enabled = true;
        }

        private bool IsValid()
        {
            var valid = true;

            // The address must be non-blank and match the platform email pattern; unlike the login
            // screen, "demo" is not accepted here.
            if (!string.IsNullOrWhiteSpace(_emailView.Text) && Android.Util.Patterns.EmailAddress.Matcher(_emailView.Text).Matches())
            {
                _emailView.Error = null;
            }
            else
            {
                valid = false;
                _emailView.Error = GetString(Resource.String.user_registration_email_invalid);
            }

            return valid;
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
