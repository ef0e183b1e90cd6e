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
using BrivaTia.Model.AutoMapping;
using log4net;
using Newtonsoft.Json;
using ValidationException = FluentValidation.ValidationException;

namespace AndroidRSC.Activities
{
    /// <summary>
    /// Renames a panel of the account (extra ChosenPanel, the Device as JSON); returns Ok once the
    /// account has the new name.
    /// </summary>
    [Activity(Label = "EditDeviceActivity", Theme = "@style/IxdalinTheme")]
    public class EditDeviceActivity : AppCompatActivityBase, View.IOnClickListener
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IAccountManager _accountManager;
        private Device _device;
        private EditText _nameView;
        private Button _saveButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var mobileUser = JsonConvert.DeserializeObject<MobileUser>(Intent.GetStringExtra(KeyStrings.MobileUser));
            _accountManager = AccountManagerFactory.Make(mobileUser.EmailAddress);
            // The JSON copy lacks the read-only fields, so the stored device is looked up by UId.
            var chosen = JsonConvert.DeserializeObject<Device>(Intent.GetStringExtra(KeyStrings.ChosenPanel));
            _device = _accountManager.RetrieveDeviceByUId(chosen.UId) ?? chosen;

            SupportActionBar.Title = GetString(Resource.String.edit_device_title);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.appBarBackArrow);
            Toolbar.SetNavigationOnClickListener(this);

            FindViewById<TextView>(Resource.Id.deviceUidText).Text = Ssi.Utility.PanelUidOperations.ConcealUid(_device.UId.ToFormattedUid());
            _nameView = FindViewById<EditText>(Resource.Id.deviceNameText);
            _nameView.Text = _device.Name;
            _saveButton = FindViewById<Button>(Resource.Id.saveDeviceButton);
            _saveButton.Click += SaveButtonOnClick;
        }

        protected override int LayoutResource => Resource.Layout.edit_device;

        private async void SaveButtonOnClick(object sender, EventArgs eventArgs)
        {
            var name = _nameView.Text.Trim();
            _nameView.Error = name.Length == 0 ? GetString(Resource.String.device_name_required) : null;
            if (name.Length == 0)
            {
                return;
            }

            _saveButton.Enabled = false;
            try
            {
                _device.Name = name;
                await _accountManager.UpdateDeviceAsync(new UpdateDeviceRequest(_device));
                Logger.Info($"Renamed device to {name}");
                SetResult(Result.Ok);
                Finish();
            }
            catch (AccountManagementException exception)
            {
                OnSaveFailed(StringLookup.GetAccountManagementExceptionMessage(exception, this));
            }
            catch (ValidationException exception)
            {
                OnSaveFailed(StringLookup.GetValidationExceptionMessage(exception));
            }
            catch (Exception exception)
            {
                OnSaveFailed(exception.Message ?? "");
            }
        }

        private void OnSaveFailed(string message)
        {
            Logger.Info("Saving the device failed: " + message);
            Toast.MakeText(this, message, ToastLength.Long).Show();
            _saveButton.Enabled = true;
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
