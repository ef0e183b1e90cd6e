/*
 * Lets the signed-in user pick an idle timeout of 1 to 4 minutes and saves the choice when the
 * screen is left. OnCreate reads the email address from the MobileUser JSON extra, makes an
 * account manager for it, and builds one radio button per choice with the stored minutes checked.
 * Leaving through the back key or the toolbar arrow (OnClick) goes through OnBackPressed, which
 * writes the checked button's id back as the minutes, updates the user and returns Result.Ok.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidRSC.Model;

using Newtonsoft.Json;

namespace AndroidRSC.Activities
{
    [Activity(Label = "IdleTimeoutActivity", Theme = "@style/IxdalinTheme")]
    public class IdleTimeoutActivity : AppCompatActivityBase, View.IOnClickListener
    {
        /// <summary>
        /// Tolerance for comparing the stored float minutes with the whole-number choices: 2.05
        /// matches 2, while 2.2 matches nothing.
        /// </summary>
        private const double _epsilon = 0.1;
        private const float _idleTimeoutMinutesDefault = 4f;

        /// <summary>
        /// Filled by BuildRadioGroup with each created button and its minute value.
        /// </summary>
        private readonly Dictionary<RadioButton, int> _radioButtonsDictionary = new Dictionary<RadioButton, int>();

        private RadioGroup _radioGroup;

        private AccountManagement.IAccountManager _accountManager;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _accountManager = AccountManagement.AccountManagerFactory.Make(JsonConvert.DeserializeObject<AccountManagement.MobileUser>(Intent.GetStringExtra(KeyStrings.MobileUser)).EmailAddress);
            SupportActionBar.Title = GetString(Resource.String.idle_timeout_activity_toolbar_text);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.nav_back);
            Toolbar.SetNavigationOnClickListener(this);

            _radioGroup = FindViewById<RadioGroup>(Resource.Id.idleTimeout_RadioGroup);
            BuildRadioGroup(_radioGroup, _accountManager.GetMobileUser().IdleTimeoutMinutes);
        }

        private void BuildRadioGroup(RadioGroup radioGroup, float selectedMinutes)
        {
            var choices = new List<int>
            {
                1,
                2,
                3,
                4
            };

            // ensure that the selected radio button is an existing option
            if (choices.All(x => Math.Abs(x - selectedMinutes) > _epsilon))
            {
                // A stored value such as 7 or 0 matches no choice, so the 4-minute button is
                // checked instead. The stored value changes only when the screen is left and the
                // checked id is saved.
                selectedMinutes = _idleTimeoutMinutesDefault;
            }

            foreach (var choice in choices)
            {
                // Each button's Id is its minute count, which lets OnBackPressed read the minutes
                // straight from CheckedRadioButtonId.
                var radioButton = new RadioButton(this)
                {
                    Id = choice,
                    Text = Resources.GetQuantityString(Resource.Plurals.idle_screen_idle_timer_choice, choice, choice),
                    Checked = Math.Abs(selectedMinutes - choice) < _epsilon
                };
                _radioButtonsDictionary.Add(radioButton, choice);
                radioGroup.AddView(radioButton);
            }
        }

        protected override int LayoutResource => Resource.Layout.idle_timeout;

        public override void OnBackPressed()
        {
            var mobileUser = _accountManager.GetMobileUser();
            // The checked id equals the chosen minutes because BuildRadioGroup set Id = choice;
            // for example, picking "3" stores 3.
            mobileUser.IdleTimeoutMinutes = _radioGroup.CheckedRadioButtonId;
            _accountManager.UpdateMobileUser(mobileUser);

            SetResult(Result.Ok);
            base.OnBackPressed();

            Finish();
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
