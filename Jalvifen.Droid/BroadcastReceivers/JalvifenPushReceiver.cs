/*
 * Handles push messages for the app on top of the push library's base receiver. When a message
 * arrives and the user is logged in, its data payload is parsed into a NotificationModel, saved,
 * and the badge is updated. When the user opens the message, the stored record with the same
 * message id is marked read and the app is reset to it. BuildNotification closes the loop: tapping
 * the notification sends an OPENED broadcast back to this app's package, which this receiver's own
 * intent filter picks up. Boot and screen-off intents in the filter are left to the base class.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Com.Symetec.Android;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Services;
using Jalvifen.Utils.Push;

namespace Jalvifen.Droid.BroadcastReceivers
{
    [BroadcastReceiver(Enabled = true, Exported = false, DirectBootAware = true), IntentFilter(new[] { Intent.ActionBootCompleted, Intent.ActionLockedBootCompleted, Intent.ActionScreenOff, "com.symetec.push.RECEIVED", "com.symetec.push.OPENED" })]
    public class JalvifenPushReceiver : PushBroadcastReceiver
    {
        // Used both to look up and to create the Android O+ channel, so the channel is made on the
        // first notification and reused afterwards.
        const string _DEFAULT_CHANNEL_ID = "general";

        protected override void OnPushOpened(Context context, PushMessage pushMessage)
        {
            try
            {
                // The app's own record handling runs before the base behaviour, but because
                // OnPushInteracted is async void, the base call can run before the database work
                // finishes.
                OnPushInteracted(context, pushMessage, "com.symetec.push.OPENED");
                base.OnPushOpened(context, pushMessage);
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        protected override void OnPushReceived(Context context, PushMessage pushMessage)
        {
            try
            {
                OnPushInteracted(context, pushMessage, "com.symetec.push.RECEIVED");
                base.OnPushReceived(context, pushMessage);
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        protected override Intent GetPushOpenActivityIntent(Context context, PushMessage pushMessage)
        {
            base.GetPushOpenActivityIntent(context, pushMessage);
            // The launch intent carries the message under the same extra key as the OPENED
            // broadcast.
            return context.PackageManager.GetLaunchIntentForPackage(context.PackageName).PutExtra("com.symetec.push.message", pushMessage);
        }

        protected override Notification BuildNotification(Context context, PushMessage pushMessage)
        {
            Intent pushOpenedIntent = new Intent("com.symetec.push.OPENED");
            pushOpenedIntent.PutExtra("com.symetec.push.message", pushMessage);
            // Limiting the broadcast to this package matters because the receiver is not exported.
            pushOpenedIntent.SetPackage(context.PackageName);

            // The send time serves as the request code, so messages sent at different times get
            // separate PendingIntents; UpdateCurrent refreshes the extras and OneShot allows only
            // one use.
            var pendingPushOpenedIntent = PendingIntent.GetBroadcast(context, (int)pushMessage.TimeSent, pushOpenedIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.OneShot);

            Notification.Builder builder = new Notification.Builder(context);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                // With no notification manager the method returns null rather than a notification
                // without a channel.
                if (notificationManager == null) return null;

                NotificationChannel channel = notificationManager.GetNotificationChannel(_DEFAULT_CHANNEL_ID);
                if (channel == null)
                {
                    channel = new NotificationChannel(_DEFAULT_CHANNEL_ID, "General", NotificationImportance.Default);
                    notificationManager.CreateNotificationChannel(channel);
                }

                builder = new Notification.Builder(context, _DEFAULT_CHANNEL_ID);
            }
            else
            {
                builder = new Notification.Builder(context);
            }

            builder.SetSmallIcon(Resource.Drawable.push_icon)
                   .SetContentTitle(pushMessage.Title)
                   .SetContentText(pushMessage.Message)
                   .SetAutoCancel(true)
                   .SetContentIntent(pendingPushOpenedIntent);

            // Build() is used from JellyBean on; older versions read the Notification property
            // instead.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                return builder.Build();
            }
            else
            {
                return builder.Notification;
            }
        }

        // Async void means callers cannot await or catch failures, so every error is handled by
        // this method's own catch.
        public async void OnPushInteracted(Context context, PushMessage message, string action)
        {
            try
            {
                switch (action)
                {
                    case "com.symetec.push.RECEIVED":
                        // Received messages are stored only for a logged-in user and are otherwise
                        // dropped.
                        if (Settings.IsLoggedIn)
                        {
                            StoreNotification(message);
                        }
                        break;

                    case "com.symetec.push.OPENED":
                        {
                            // Mark message as read
                            var nm = new NotificationModel();
                            ParseData(message, nm);
                            // CampaignId is filled only from a parsed payload, so a message
                            // without campaign data stops here.
                            if (string.IsNullOrEmpty(nm?.CampaignId)) return;

                            // The record is matched by MsgId, which ParseData copies from the push
                            // message id, the same value StoreNotification saved.
                            var nmcurrent = await NotificationRepository.GetOneByMsgId(nm.MsgId);
                            nmcurrent.ReadDateTime = DateTime.Now;
                            nmcurrent.IsRead = true;

                            await NotificationRepository.Save(nmcurrent);

                            // The app is reset using the stored record's database id, not the push
                            // message id.
                            App.Instance.Reset(true, nmcurrent.Id.ToString(), false);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        async void StoreNotification(PushMessage message)
        {
            try
            {
                var nm = new NotificationModel();
                ParseData(message, nm);
                if (string.IsNullOrEmpty(nm?.CampaignId)) return;

                nm.ReceiveDateTime = DateTime.Now;

                await NotificationRepository.Save(nm);
                await NotificationRepository.Save(nm);
                // The badge is refreshed only after the record has been saved.
                await CampaignPushNotification.SetBadge(null);
            }
            catch (Exception ex)
            {
                App.HandleException(ex, false);
            }
        }

        // Title, text and id are always copied; type, campaign and validity dates come only from a
        // payload that CampaignPushNotification.Get can read.
        void ParseData(PushMessage message, NotificationModel nm)
        {
            nm.Message = message.Message;
            nm.Title = message.Title;
            nm.MsgId = message.Id.ToString();

            if (message.Data is null)
            {
                nm = null;
                return;
            }

            var notification = CampaignPushNotification.Get(message.Data.ToString());

            if (notification is null)
            {
                nm = null;
                return;
            }

            if (notification.MessageType != null)
            {
                nm.NotificationType = notification.MessageType;
            }
            else
            {
                // A payload without a message type is stored as type "I".
                nm.NotificationType = "I";
            }

            if(notification.CampaignId != null)
            {
                nm.CampaignId = notification.CampaignId;
            }

            if (!string.IsNullOrEmpty(notification.StartDate))
                nm.ValidFromDateTime = DateTime.ParseExact(notification.StartDate, "dd-MM-yyyy", CultureInfo.InvariantCulture);

            if (!string.IsNullOrEmpty(notification.EndDate))
                nm.ValidUntilDateTime = DateTime.ParseExact(notification.EndDate, "dd-MM-yyyy", CultureInfo.InvariantCulture);
        }
    }
}
