// Stand-in for Android.App: activities, the application, services, notifications and the
// manifest attributes, as plain state in one process; and for Android.OS (bundles, the build
// version, the public pictures folder).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public partial class Activity : Context
    {
        static readonly List<Activity> running = new List<Activity>();
        Window window;

        public Activity() { lock (running) running.Add(this); }

        public Window Window => window ??= new Window(this);
        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        /// <summary>
        /// Android then pauses, stops and destroys a finishing activity. This stub only sets
        /// IsFinishing and drops the activity from the running list, and it calls no lifecycle
        /// method.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
            lock (running) running.Remove(this);
        }

        // An explicit intent for an activity class starts it (OnCreate, OnStart, OnResume); one that is not
        // launched "standard" and already runs gets OnNewIntent instead.
        internal static void Start(Context context, Intent intent)
        {
            Console.WriteLine("[Android] startActivity " + intent);
            var type = intent.ComponentType;
            if (type == null || !typeof(Activity).IsAssignableFrom(type)) return;
            Activity activity;
            lock (running) activity = running.LastOrDefault(a => a.GetType() == type);
            // Unlike Android, the reused instance is the last one created of that type, whether or
            // not it is on top. It gets no OnPause before OnNewIntent. Starting any activity here
            // never pauses or stops the one already running.
            if (activity != null && type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode > LaunchMode.Multiple)
            {
                activity.Intent = intent;
                activity.OnNewIntent(intent);
                activity.OnResume();
                return;
            }
            activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            activity.OnCreate(null);
            activity.OnStart();
            activity.OnResume();
        }
    }

    public partial class Application : Context
    {
        /// <summary>
        /// Context is set only when an Application is constructed, so it stays null until then,
        /// whereas Xamarin.Android always gives the app's context.
        /// </summary>
        public Application() { Context = this; }
        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { Context = this; }

        public static Context Context { get; private set; }

        public virtual void OnCreate() { }
    }

    // Bound with Context.BindService; destroyed when it is no longer bound.
    public abstract partial class Service : Context
    {
        public virtual void OnCreate() { }
        public abstract IBinder OnBind(Intent intent);
        public virtual bool OnUnbind(Intent intent) => false;
        public virtual void OnDestroy() { }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; private set; }
        public int SmallIcon { get; private set; }
        public string ContentTitle { get; private set; }
        public string ContentText { get; private set; }
        public bool AutoCancel { get; private set; }
        public PendingIntent ContentIntent { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { n.ChannelId = channelId; }
            public Builder SetSmallIcon(int icon) { n.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { n.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { n.ContentText = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Notification Build() => n;
            public Notification Notification => n;
        }
    }

    public enum NotificationImportance { Default = 3 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Shared = new NotificationManager();
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            lock (channels) return channels.TryGetValue(channelId, out var c) ? c : null;
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (channels) channels[channel.Id] = channel;
        }

        /// <summary>
        /// This only writes a line to the console, so nothing is shown. Android drops a
        /// notification whose channel was never created, but no channel is checked here.
        /// </summary>
        public void Notify(int id, Notification notification)
            => Console.WriteLine($"[Android] notification {id} ({notification.ChannelId}): {notification.ContentTitle} - {notification.ContentText}");
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, UpdateCurrent = 0x08000000 }

    // A broadcast to be sent later, when a notification is tapped (there is no user to tap it).
    public class PendingIntent : Java.Lang.Object
    {
        /// <summary>
        /// The context, request code, intent and flags are all dropped, so the returned object
        /// holds nothing and can never fire.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutParcelable(string key, IParcelable value) => values[key] = value;
        public IParcelable GetParcelable(string key) => values.TryGetValue(key, out var v) ? v as IParcelable : null;
        public override string ToString() => "Bundle[{" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}]";
    }

    public interface IParcelable { }

    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    public enum BuildVersionCodes { JellyBean = 16, Lollipop = 21, O = 26 }

    // The public pictures folder (the only one asked for) is the device's gallery, the folder that the
    // media stand-in reads: $JALVIFEN_MEDIA_DIR, else $HOME/.jalvifen-droid/pictures.
    public static class Environment
    {
        public static string DirectoryPictures => "Pictures";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) =>
            new Java.IO.File(System.Environment.GetEnvironmentVariable("JALVIFEN_MEDIA_DIR")
                ?? System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".jalvifen-droid", "pictures"));
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This is settable here and defaults to O, unlike Android, where it is the device's
            /// fixed API level.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.O;
        }
    }
}
