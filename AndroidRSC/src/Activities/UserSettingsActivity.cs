using System.Reflection;
using AccountManagement;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidRSC.Model;
using log4net;
using Newtonsoft.Json;
using ServiceModel.Enumerations;

namespace AndroidRSC.Activities
{
    /// <summary>
    /// The user's settings: the idle timeout (chosen on IdleTimeoutActivity) and which event
    /// categories are pushed to the phone; the categories are saved, and synced with the push
    /// server, when the screen is left.
    /// </summary>
    [Activity(Label = "UserSettingsActivity", Theme = "@style/IxdalinTheme")]
    public class UserSettingsActivity : AppCompatActivityBase, View.IOnClickListener
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IAccountManager _accountManager;
        private MobileUser _mobileUser;
        private TextView _idleTimeoutView;
        private CheckBox _alarmEvents;
        private CheckBox _systemEvents;
        private CheckBox _armingEvents;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _mobileUser = JsonConvert.DeserializeObject<MobileUser>(Intent.GetStringExtra(KeyStrings.MobileUser));
            _accountManager = AccountManagerFactory.Make(_mobileUser.EmailAddress);

            SupportActionBar.Title = GetString(Resource.String.user_settings);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.nav_back);
            Toolbar.SetNavigationOnClickListener(this);

            _idleTimeoutView = FindViewById<TextView>(Resource.Id.idleTimeoutText);
            _idleTimeoutView.Click += (sender, args) =>
                StartActivityForResult(new Intent(this, typeof(IdleTimeoutActivity)).PutExtra(KeyStrings.MobileUser, JsonConvert.SerializeObject(_mobileUser)), RequestCodes.IdleTimeout.Id);
            ShowIdleTimeout();

            var categories = _mobileUser.EventCategoriesEnabled;
            _alarmEvents = FindViewById<CheckBox>(Resource.Id.alarmEventsCheckBox);
            _alarmEvents.Checked = categories.HasFlag(EventCategories.AlarmEvent);
            _systemEvents = FindViewById<CheckBox>(Resource.Id.systemEventsCheckBox);
            _systemEvents.Checked = categories.HasFlag(EventCategories.SystemEvent);
            _armingEvents = FindViewById<CheckBox>(Resource.Id.armingEventsCheckBox);
            _armingEvents.Checked = categories.HasFlag(EventCategories.ArmingEvent);
        }

        protected override int LayoutResource => Resource.Layout.user_settings;

        private void ShowIdleTimeout()
        {
            var minutes = (int)_mobileUser.IdleTimeoutMinutes;
            _idleTimeoutView.Text = Resources.GetQuantityString(Resource.Plurals.idle_screen_idle_timer_choice, minutes, minutes);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // IdleTimeoutActivity saves the choice itself, so it is read back whatever the result.
            if (requestCode == RequestCodes.IdleTimeout.Id)
            {
                _mobileUser.IdleTimeoutMinutes = (_accountManager.GetMobileUser() ?? _mobileUser).IdleTimeoutMinutes;
                ShowIdleTimeout();
            }
        }

        public override void OnBackPressed()
        {
            var mobileUser = _accountManager.GetMobileUser() ?? _mobileUser;
            mobileUser.EventCategoriesEnabled = (_alarmEvents.Checked ? EventCategories.AlarmEvent : EventCategories.NoEvents)
                                                | (_systemEvents.Checked ? EventCategories.SystemEvent : EventCategories.NoEvents)
                                                | (_armingEvents.Checked ? EventCategories.ArmingEvent : EventCategories.NoEvents);
            Logger.Info($"Saving event categories {mobileUser.EventCategoriesEnabled}");
            _accountManager.UpdateMobileUser(mobileUser, need2SyncPush: true);
            SetResult(Result.Ok);
            Finish();
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
