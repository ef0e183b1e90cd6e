/*
 * Handles incoming push messages and turns each one into a system notification. While a partial
 * wake lock is held, the "a" extra is parsed into a push message and its UId is matched against a
 * paired device. The event is then decoded by a parser chosen from the product id and given
 * localized text. The result is packed into a NotificationBundle, stored as JSON in an intent for
 * PushNotificationActivity, and posted as a high-priority notification, with a channel from API
 * level 26 up. Any exception is logged and swallowed, and the finally block releases the wake lock
 * on every path, including the early return for an unpaired panel.
 */
using System;
using System.Reflection;
using AccountManagement;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Util;
using AndroidRSC.Activities;
using AndroidRSC.Model;
using log4net;
using Newtonsoft.Json;
using ServiceModel.EventLogDataParser;
using ServiceModel.Model;
using NotificationCompat = Android.Support.V4.App.NotificationCompat;

namespace AndroidRSC.Services
{
    /// <summary>
    /// Only senders holding the c2dm SEND permission can deliver broadcasts here; the filters
    /// accept boot completion plus GCM receive, registration and retry intents for the app's
    /// package category.
    /// </summary>
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND", Enabled = true)]
    [IntentFilter(new[] { Intent.ActionBootCompleted }, Categories = new[] { Intent.CategoryDefault })]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { @"com.DalriLin.RSCplus.Android" })]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { @"com.DalriLin.RSCplus.Android" })]
    [IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { @"com.DalriLin.RSCplus.Android" })]
    public class TutkBroadcastReceiver : WakefulBroadcastReceiver
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IPushMessageParser _pushMessageParser = new PushMessageParser();
        // A single account manager instance serves both the paired-panel lookup in OnReceive and
        // the mobile user's sound setting in SendNotification.
        private readonly IAccountManager _accountManager = AccountManagerFactory.Make(false, "");
        private static readonly ILog PnsLog = LogManager.GetLogger("RSC_PnsLog");

        public override void OnReceive(Context context, Intent intent)
        {
            var powerManager = PowerManager.FromContext(context);
            // A partial wake lock keeps the CPU running while the message is parsed and posted.
            var wakeLock = powerManager.NewWakeLock(WakeLockFlags.Partial, "GCM Broadcast Receiver Tag");
            wakeLock.Acquire();

            try
            {
                AccountManagement.Migration.Migrator.Migrate();
                // A missing extra becomes an empty string rather than null before parsing.
                var message = intent.GetStringExtra("a")?.Trim() ?? "";

                Logger.Info($"Push message received; Message: {message}");

                var pushMessage = _pushMessageParser.Parse(message);
                
                Logger.Info(string.Format("push message parsed: {0}", pushMessage));

                // Check if known / paired panel first
                var panel = _accountManager.RetrieveDeviceByUId(pushMessage.UId);
                // An unpaired panel ends handling here with no notification.
                if (panel == null)
                {
                    // Received push for panel not paired
                    Logger.Error($"Push message received from unknown panel: {pushMessage.UId}");
                    return;
                }
                // The event parser is chosen per product, so the same event id can decode
                // differently for different panel products.
                var parser = EventLogDataParserFactory.Make(pushMessage.ProductId);

                var historyEvent = parser.Parse(pushMessage.Timestamp, pushMessage.EventId, pushMessage.ParamOne, pushMessage.ParamTwo);
                Logger.Info(string.Format("push message event parsed: {0}", historyEvent));

                var val = "";
                try
                {
                    // GetIdentifier returns 0 when no string resource matches the lookup key, and
                    // GetString then throws, so the catch below falls back to the parser's own
                    // message text.
                    val = context.GetString((context.Resources.GetIdentifier(historyEvent.MessageLookupKey, "string", context.PackageName)));
                    // The resource text is a format string whose placeholders are filled from the
                    // event's message parameters; a mismatch in placeholder count also lands in
                    // the catch.
                    val = string.Format(val, historyEvent.MessageParameters.ToArray());
                }
                catch (Exception)
                {
                    val = historyEvent.Message;
                }

                // The caret-separated line gives sequence, raw event message, push message and
                // final display text.
                Log.Info("RSCPush", string.Format("{0}^{1}^{2}^{3}", pushMessage.Sequence, historyEvent.Message, pushMessage, val));

                var pushNotificationCategoryConverter = AccountManagerFactory.MakePushNotificationCategoryConverter();

                var notificationBundle = new NotificationBundle
                {
                    PushMessage = pushMessage,
                    PanelName = panel.Name,
                    Message = val,
                    EventCategory = pushNotificationCategoryConverter.Convert(intent.GetStringExtra("event_type").Trim())
                };

                SendNotification(context, notificationBundle);
            }
            catch (Exception e)
            {
                Logger.Error("Push Notification Error", e);
            }
            finally
            {
                wakeLock.Release();
            }
        }

        // The bundle is stored as JSON in the intent extra under the notification bundle key, so
        // PushNotificationActivity can read it back when the notification is tapped.
        void SendNotification(Context context, NotificationBundle notificationBundle)
        {
            //Start explicitly a specific activity
            var resultIntent = new Intent(context, typeof(PushNotificationActivity));

            PnsLog.Info($"StoredBundle: {notificationBundle}");

            resultIntent.PutExtra(KeyStrings.NotificationBundle, JsonConvert.SerializeObject(notificationBundle));
            // NewTask is required to start an activity from a receiver's context; ClearTop reuses
            // an existing instance of the activity.
            resultIntent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);

            //Create the PEnding intent so the notifications can be clicked.
            var penIntent = PendingIntent.GetActivity(context, (int) DateTime.Now.Ticks, resultIntent, PendingIntentFlags.OneShot);

            var user = _accountManager.GetMobileUser();
            var notification = new NotificationCompat.Builder(context)
                .SetSmallIcon(Resource.Drawable.icon_new)
                .SetContentTitle(notificationBundle.PanelName)
                .SetContentText(notificationBundle.Message)
                .SetAutoCancel(true)
                .SetPriority((int)NotificationPriority.High)
                .SetVisibility((int)NotificationVisibility.Public)
                .SetVibrate(new long[] { 500, 500, 500 })
                .SetLights((int)Color.Red, 3000, 3000)
                .SetSound(Android.Net.Uri.Parse(user.NotificationSoundUri ?? RingtoneManager.GetDefaultUri(RingtoneType.Notification).ToString()))
                .SetContentIntent(penIntent);

            //Set and post the notification
            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);

            // Ticks since midnight divided by 1000 stay below 864,000,000, so the id fits in an
            // int; at noon, 432,000,000,000 ticks give id 432,000,000.
            var notificationId = (int)((DateTime.Now.TimeOfDay.Ticks / 1000) % 2147483647);

            // From API level 26 a notification must name a channel, which is created or updated
            // here before posting.
            if (Build.VERSION.SdkInt >= (BuildVersionCodes) 26)
            {
                var notificationChannelId = context.GetText(Resource.String.default_notification_channel_id);

                NotificationChannel nChannel = null;

                nChannel = notificationManager.GetNotificationChannel(notificationChannelId);

                nChannel = new NotificationChannel(notificationChannelId, notificationChannelId, NotificationImportance.High)
                {
                    LockscreenVisibility = NotificationVisibility.Public
                };

                nChannel.SetShowBadge(true);

                notificationManager.CreateNotificationChannel(nChannel);

                nChannel.Dispose();

                notification.SetChannelId(notificationChannelId);
            }

            notificationManager.Notify(notificationId, notification.Build());
        }
    }
}
