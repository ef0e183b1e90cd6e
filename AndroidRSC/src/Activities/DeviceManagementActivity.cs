/*
 * Shows the signed-in user's devices and lets the user pick one as the last used panel, add a
 * device, edit one or delete one. OnCreate reads the user from the launching intent, builds an
 * account manager for that email address, subscribes to its DeviceStoreUpdated event and fills the
 * list adapter with a synchronous device fetch. Each OnResume starts a background refresh, and any
 * new device list arrives through DeviceStoreUpdated and is pushed into the adapter on the UI
 * thread. OnDestroy unsubscribes before the manager reference is cleared.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidRSC.Adapters;
using AndroidRSC.Helpers;
using AndroidRSC.Model;
using AccountManagement;
using AccountManagement.Dtos;
using AccountManagement.Exceptions;
using AndroidX.AppCompat.App;
using Google.Android.Material.FloatingActionButton;
using Java.Util;
using Newtonsoft.Json;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace AndroidRSC.Activities
{
    [Activity(Theme = "@style/IxdalinTheme", Label = "DeviceManagementActivity")]
    public class
        DeviceManagementActivity : AppCompatActivityBase, AdapterView.IOnItemLongClickListener, Android.Views.View.IOnClickListener
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private MobileUser             _mobileUser;
        private IAccountManager        _accountManager;
        private Device                 _chosenDevice;
        private FloatingActionButton   _floatingActionButton;
        private DeviceListScreenAdapter _adapter;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Logger.Info("Extracting MobileUser");
            // The intent must carry the user as a JSON extra, because _mobileUser is dereferenced
            // right after.
            var mmUser = this.Intent.GetStringExtra(KeyStrings.MobileUser);
            _mobileUser = JsonConvert.DeserializeObject<MobileUser>(mmUser);


            if(Logger.IsInfoEnabled)
                Logger.Info("Retrieving last chosen device");

            // The handler is attached before any fetch, so store updates raised from here on reach
            // this activity.
            _accountManager = AccountManagerFactory.Make(_mobileUser.EmailAddress);
            _accountManager.DeviceStoreUpdated += OnDeviceStoreUpdated;

            
            try
            {
                // If there is no LastPanelUid, or the lookup throws for any reason, no device is
                // marked as chosen in the adapter.
                _chosenDevice = _mobileUser.LastPanelUid == null ? null : _accountManager.RetrieveDeviceByUId(_mobileUser.LastPanelUid);
            }
            catch (Exception)
            {
                _chosenDevice = null;
            }

            

            _floatingActionButton = FindViewById<FloatingActionButton>(Resource.Id.deviceListFloatingActionBtn);
            // The add screen gets its own serialized copy of the user and is started with the
            // ChooseDevice request code.
            _floatingActionButton.Click += (sender, args) =>
            {
                var intent = new Intent(this, typeof(AddDeviceActivity));
                intent.PutExtra(KeyStrings.MobileUser, JsonConvert.SerializeObject(_mobileUser));
                StartActivityForResult(intent, RequestCodes.ChooseDevice.Id);
            };

            

            SupportActionBar.Title = Resources.GetString(Resource.String.deviceListScreenActivityTitle);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.appBarBackArrow);
            // Toolbar navigation taps go to OnClick below, which behaves like Back.
            Toolbar.SetNavigationOnClickListener(this);


            // The list starts empty, so if either fetch fails an alert is shown and the screen
            // still builds with no rows.
            List<Device> devices = new List<Device>();
            try
            {
                devices = _accountManager.GetUserDevices();
            }
            catch (AccountManagementException ame)
            {
                Logger.Error($"Getting User Devices", ame);
                DialogHelpers.ShowAlert(this, GetString(Resource.String.errorGettingUserDevices),
                    StringLookup.GetAccountManagementExceptionMessage(ame, this), GetString(Resource.String.alert_ok_text));
            }
            catch (Exception e)
            {
                Logger.Error($"Getting User Devices", e);
                DialogHelpers.ShowAlert(this, GetString(Resource.String.errorGettingUserDevices),
                    e.Message, GetString(Resource.String.alert_ok_text));
            }

            var listView = FindViewById<ListView>(Resource.Id.deviceListScreenDevices);
            listView.LongClickable = true;
            listView.OnItemLongClickListener = this;
            // The adapter is given the chosen device, so the last used panel can be set apart from
            // the other rows.
            _adapter = new DeviceListScreenAdapter(this, devices, _chosenDevice);

            listView.Adapter = _adapter;
            listView.ItemClick += (sender, args) =>
            {
                try
                {
                    // Position indexes the devices list loaded here in OnCreate, not the list that
                    // later refreshes load into the adapter.
                    _mobileUser.LastPanelUid = devices[args.Position].UId;
                    _accountManager.UpdateMobileUser(_mobileUser);
                    var intent = new Intent(this, typeof(DisconnectedActivity));
                    // A Canceled result is set, carrying an intent that names
                    // DisconnectedActivity, and the new LastPanelUid has already been saved
                    // through the account manager.
                    SetResult(Result.Canceled, intent);
                }
                catch (AccountManagementException ame)
                {
                    Logger.Error($"Setting last used device", ame);
                    DialogHelpers.ShowAlert(this, GetString(Resource.String.errorGettingUserDevices),
                        StringLookup.GetAccountManagementExceptionMessage(ame, this),
                        GetString(Resource.String.alert_ok_text));
                }
                catch (Exception e)
                {
                    Logger.Error($"Setting last used device", e);
                    DialogHelpers.ShowAlert(this, GetString(Resource.String.errorGettingUserDevices),
                        e.Message, GetString(Resource.String.alert_ok_text));
                }
                finally
                {
                    // Finish runs in finally, so the screen closes after a device tap whether
                    // saving succeeded or an alert was raised.
                    this.Finish();
                }
            };

            listView.ItemLongClick += (sender, args) =>
            {
                // The edit screen gets both the user and the tapped device as JSON extras, under
                // the same ChooseDevice request code.
                var intent = new Intent(this, typeof(EditDeviceActivity));
                intent.PutExtra(KeyStrings.MobileUser, JsonConvert.SerializeObject(_mobileUser));
                intent.PutExtra(KeyStrings.ChosenPanel, JsonConvert.SerializeObject(devices[args.Position]));
                StartActivityForResult(intent, RequestCodes.ChooseDevice.Id);
            };
        }

        protected override int LayoutResource => Resource.Layout.activity_device_management;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribing keeps the account manager from calling OnDeviceStoreUpdated on this
            // destroyed activity, and it has to happen before the manager field is set to null.
            _accountManager.DeviceStoreUpdated -= OnDeviceStoreUpdated;
            _mobileUser = null;
            _accountManager = null;
        }


        protected override void OnResume()
        {
            base.OnResume();
            // The refresh runs on every resume, including the first one after OnCreate, so the
            // list is fetched again each time the screen comes back.
            RunRefreshDevicesSafely();
        }

       
        private void RunRefreshDevicesSafely()
        {
            // The refresh runs off the UI thread and catches every exception itself. Alerts are
            // posted back with RunOnUiThread because dialogs must be built on the UI thread.
            Task.Run(async () =>
            {
                try
                {
                    Logger.Info("Calling RefreshDevicesAsync in OnResume");
                    await _accountManager.RefreshDevicesAsync();
                }
                catch (AccountManagementException)
                {
                    // Account errors get a fixed message. Any other exception has its Message
                    // formatted into a generic error string.
                    RunOnUiThread(() => DialogHelpers.ShowAlert(this, GetString(Resource.String.errorGettingUserDevices),
                        GetString(Resource.String.errorSavingDevice),
                        GetString(Resource.String.alert_ok_text)));
                }
                catch (Exception e)
                {
                    RunOnUiThread(() => DialogHelpers.ShowAlert(this, GetString(Resource.String.errorGettingUserDevices),
                        string.Format(GetString(Resource.String.generic_error_change_progress_step), e.Message),
                        GetString(Resource.String.alert_ok_text)));
                }
            });
        }

        /// <summary>
        /// The adapter takes the new data and the change notice on the UI thread because
        /// a ListView may only be touched from that thread.
        /// </summary>
        private void OnDeviceStoreUpdated(List<Device> devices)
        {
            RunOnUiThread(() =>
            {
                // The data must be loaded before NotifyDataSetChanged, or the ListView would
                // redraw from the old rows.
                _adapter.LoadData(devices);
                _adapter.NotifyDataSetChanged();
            });
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Finish is called explicitly after the base Back handling, so this screen ends even
            // if the base class does not finish it.
            this.Finish();
        }

        public override bool OnSupportNavigateUp()
        {
            // Returning true reports that up-navigation was handled.
            OnBackPressed();
            return true;
        }


        public bool OnItemLongClick(AdapterView parent, Android.Views.View view, int position, long id)
        {
            var message = GetString(Resource.String.deleteDeviceMessageWithArgument);

            var builder = new AlertDialog.Builder(this, Resource.Style.IxdalinAlertTheme);
            builder.SetTitle(GetString(Resource.String.deleteDeviceTitle));
            // The device comes from the adapter rather than the OnCreate list, so it matches the
            // row as it is currently shown.
            var device = _adapter.GetDeviceAtIndex(position);
            builder.SetMessage(string.Format(message, device.Name));
            builder.SetPositiveButton(GetString(Resource.String.alert_ok_text), (sender, args) =>
            {
                // The removal task is not awaited, so the notify below runs at once, possibly
                // before the device is actually removed.
                _accountManager.RemoveDeviceByUidAsync(new RemoveDeviceRequest(device.UId));
                _adapter.NotifyDataSetChanged();
            });
            builder.SetNegativeButton(GetString(Resource.String.alert_cancel_text), (sender, args) => { });
            builder.Show();
            // Returning true consumes the long press, so the same touch does not also raise a
            // normal item click.
            return true;
        }

        /// <summary>
        /// This handles taps on the toolbar navigation icon that was registered in OnCreate.
        /// </summary>
        public void OnClick(Android.Views.View v)
        {
            OnBackPressed();
        }
    }
}
