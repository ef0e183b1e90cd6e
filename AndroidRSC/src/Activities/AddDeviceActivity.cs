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
using AndroidRSC.Model;
using log4net;
using Newtonsoft.Json;
using ValidationException = FluentValidation.ValidationException;

namespace AndroidRSC.Activities
{
    /// <summary>
    /// Adds a panel to the account by its UId (with checksum) and a name; returns Ok once the
    /// account has it.
    /// </summary>
    [Activity(Label = "AddDeviceActivity", Theme = "@style/IxdalinTheme")]
    public class AddDeviceActivity : AppCompatActivityBase, View.IOnClickListener
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IAccountManager _accountManager;
        private EditText _uidView;
        private EditText _nameView;
        private Button _addButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var mobileUser = JsonConvert.DeserializeObject<MobileUser>(Intent.GetStringExtra(KeyStrings.MobileUser));
            _accountManager = AccountManagerFactory.Make(mobileUser.EmailAddress);

            SupportActionBar.Title = GetString(Resource.String.add_device_title);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.appBarBackArrow);
            Toolbar.SetNavigationOnClickListener(this);

            _uidView = FindViewById<EditText>(Resource.Id.deviceUidText);
            _nameView = FindViewById<EditText>(Resource.Id.deviceNameText);
            _addButton = FindViewById<Button>(Resource.Id.addDeviceButton);
            _addButton.Click += AddButtonOnClick;
        }

        protected override int LayoutResource => Resource.Layout.add_device;

        private async void AddButtonOnClick(object sender, EventArgs eventArgs)
        {
            var uid = _uidView.Text.Trim();
            var name = _nameView.Text.Trim();
            _uidView.Error = uid.Length == 0 ? GetString(Resource.String.device_uid_required)
                : !new UidChecksumService().Validate(uid) ? GetString(Resource.String.InvalidDeviceIdentifier) : null;
            _nameView.Error = name.Length == 0 ? GetString(Resource.String.device_name_required) : null;
            if (_uidView.Error != null || name.Length == 0)
            {
                return;
            }

            _addButton.Enabled = false;
            try
            {
                await _accountManager.AddDeviceAsync(new AddDeviceRequest(new Device { UId = uid, Name = name }));
                Logger.Info($"Added device {name}");
                SetResult(Result.Ok);
                Finish();
            }
            catch (AccountManagementException exception)
            {
                OnAddFailed(StringLookup.GetAccountManagementExceptionMessage(exception, this));
            }
            catch (ValidationException exception)
            {
                OnAddFailed(StringLookup.GetValidationExceptionMessage(exception));
            }
            catch (Exception exception)
            {
                OnAddFailed(exception.Message ?? "");
            }
        }

        private void OnAddFailed(string message)
        {
            Logger.Info("Adding the device failed: " + message);
            Toast.MakeText(this, message, ToastLength.Long).Show();
            _addButton.Enabled = true;
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
