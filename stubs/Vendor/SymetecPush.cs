// Stand-in for the Android part of the Symetec push SDK: the receiver that dispatches the SDK's
// received and opened broadcasts, and the push message they carry (extra "com.symetec.push.message").
using Android.App;
using Android.Content;
using Android.OS;
using Org.Json;

namespace Com.Symetec.Android
{
    public class PushMessage : Java.Lang.Object, IParcelable
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public long TimeSent { get; set; }
        public JSONObject Data { get; set; }
    }

    public abstract class PushBroadcastReceiver : BroadcastReceiver
    {
        const string MessageExtra = "com.symetec.push.message";

        public override void OnReceive(Context context, Intent intent)
        {
            var message = intent.GetParcelableExtra(MessageExtra) as PushMessage;
            if (message == null) return;
            if (intent.Action == "com.symetec.push.RECEIVED") OnPushReceived(context, message);
            else if (intent.Action == "com.symetec.push.OPENED") OnPushOpened(context, message);
        }

        // Posts the notification built for the push.
        protected virtual void OnPushReceived(Context context, PushMessage pushMessage)
        {
            var notification = BuildNotification(context, pushMessage);
            if (notification != null)
                ((NotificationManager)context.GetSystemService(Context.NotificationService))?.Notify((int)pushMessage.Id, notification);
        }

        // Opens the app with the push.
        protected virtual void OnPushOpened(Context context, PushMessage pushMessage)
        {
            var intent = GetPushOpenActivityIntent(context, pushMessage);
            if (intent != null) context.StartActivity(intent);
        }

        protected virtual Intent GetPushOpenActivityIntent(Context context, PushMessage pushMessage) =>
            context.PackageManager.GetLaunchIntentForPackage(context.PackageName)?.PutExtra(MessageExtra, pushMessage);

        protected virtual Notification BuildNotification(Context context, PushMessage pushMessage) =>
            new Notification.Builder(context).SetContentTitle(pushMessage.Title).SetContentText(pushMessage.Message).Build();
    }
}
