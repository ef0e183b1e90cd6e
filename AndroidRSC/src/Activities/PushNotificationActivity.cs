/*
 * Shows one push notification, passed in as NotificationBundle JSON under
 * KeyStrings.NotificationBundle. The screen displays the panel name, a concealed UID, the full
 * timestamp, the message text and an event-type label. The back key and the toolbar arrow share
 * one path through OnBackPressed. When this activity is the task root, that path first starts
 * LoginActivity, so leaving lands on the login screen instead of ending the task.
 */
using System;
using System.Reflection;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidRSC.Model;

using BrivaTia.Model.AutoMapping;

using log4net;

using Newtonsoft.Json;

using Ssi.Utility;

using ICollection = System.Collections.ICollection;

namespace AndroidRSC.Activities
{
    [Activity(Label = "PushNotificationActivity", Theme = "@style/IxdalinTheme")]
    public class PushNotificationActivity : AppCompatActivityBase, View.IOnClickListener
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ILog PnsLog = LogManager.GetLogger("RSC_PnsLog");

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var notificationBundle = JsonConvert.DeserializeObject<NotificationBundle>(Intent.GetStringExtra(KeyStrings.NotificationBundle));
            PnsLog.Info($"Recieved bundle: {notificationBundle}");

            var panelName = FindViewById<TextView>(Resource.Id.imageView_panelName);
            panelName.Text = notificationBundle.PanelName;

            var uid = FindViewById<TextView>(Resource.Id.imageView_UID);
            // The UID is first formatted by ByHandMapper and then passed through ConcealUid before
            // display.
            uid.Text = PanelUidOperations.ConcealUid(ByHandMapper.ToFormattedUid(notificationBundle.PushMessage.UId));

            var datetime = FindViewById<TextView>(Resource.Id.datetime);
            // The F specifier renders the full date and long time in the current culture.
            datetime.Text = $"{notificationBundle.PushMessage.Timestamp:F}";

            var messageView = FindViewById<TextView>(Resource.Id.imageView_message);
            messageView.Text = notificationBundle.Message;

            var eventType = FindViewById<TextView>(Resource.Id.eventType);
            // The category's ToString name is looked up as a string resource in this package; for
            // example, a category named X shows the text of string resource X.
            eventType.Text = GetString(Resources.GetIdentifier(notificationBundle.EventCategory.ToString(), "string", PackageName));


            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.notif_top_arrow_base);
            SupportActionBar.Title = GetString(Resource.String.pushmessage_activity_toolbar_text);

            Toolbar.SetNavigationOnClickListener(this);
        }

        public override void OnBackPressed()
        {
            Log.Info($"IsTaskRoot: {IsTaskRoot}");
            // As task root there is nothing beneath this screen to return to, so LoginActivity is
            // started and this activity finished before the normal back handling runs.
            if (IsTaskRoot)
            {
                var loginActivityIntent = new Intent(this, typeof(LoginActivity));
                StartActivity(loginActivityIntent);
                Finish();
            }

            base.OnBackPressed();
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }

        protected override int LayoutResource => Resource.Layout.push_notification;
    }
}
