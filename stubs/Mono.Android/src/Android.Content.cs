// Stand-in for Android.Content (Context, Intent, IntentFilter, BroadcastReceiver, services),
// Android.Content.PM (the package manager and its enums), Android.Content.Res and Android.Util:
// plain in-process state shared by the whole app, as in one Android process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Locations;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string LocationService = "location";

        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
        static readonly HashSet<string> grantedPermissions = new HashSet<string>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static readonly Dictionary<IServiceConnection, (Service Service, Intent Intent)> connections = new Dictionary<IServiceConnection, (Service, Intent)>();

        public Context() { }
        public Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual PackageManager PackageManager => PackageManager.Shared;
        public virtual string PackageName => PackageManager.Shared.OwnPackage;
        public virtual Resources Resources => Resources.Shared;

        // The app's private files: $HOME/.jalvifen-droid/files.
        public virtual Java.IO.File FilesDir
        {
            // Unlike Android, this folder doesn't depend on the package, so every package shares
            // it, and it is created on each read.
            get
            {
                var dir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".jalvifen-droid", "files");
                System.IO.Directory.CreateDirectory(dir);
                return new Java.IO.File(dir);
            }
        }

        public virtual Java.Lang.Object GetSystemService(string name) => name switch
        {
            NotificationService => NotificationManager.Shared,
            LocationService => LocationManager.Shared,
            _ => null,
        };

        /// <summary>
        /// Every permission reads Denied until Grant adds it, including normal ones that Android
        /// grants on install when the manifest declares them.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission)
        {
            lock (grantedPermissions)
                return grantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        internal static void Grant(string permission) { lock (grantedPermissions) grantedPermissions.Add(permission); }

        /// <summary>
        /// This always returns null, since no sticky broadcast is kept to hand back.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add((receiver, filter));
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
                if (receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                    throw new ArgumentException("Receiver not registered: " + receiver);
        }

        // Delivers to the receivers registered for the action and to the receiver classes that
        // declare it with [BroadcastReceiver] and [IntentFilter] (one new instance each), or only
        // to the class an explicit intent names.
        public virtual void SendBroadcast(Intent intent)
        {
            // Android delivers later on the main thread, but here every receiver runs
            // synchronously on the caller's thread before SendBroadcast returns. The intent's
            // Package plays no part in picking receivers.
            List<BroadcastReceiver> targets;
            lock (receivers)
                targets = intent.ComponentType != null ? new List<BroadcastReceiver>()
                    : receivers.Where(r => r.Filter.HasAction(intent.Action)).Select(r => r.Receiver).ToList();
            foreach (var type in DeclaredReceivers())
                if (intent.ComponentType != null ? type == intent.ComponentType
                    : type.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
                    targets.Add((BroadcastReceiver)Activator.CreateInstance(type, true));
            foreach (var receiver in targets)
                receiver.OnReceive(this, intent);
        }

        static IEnumerable<Type> DeclaredReceivers()
            => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
            }).Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetCustomAttribute<BroadcastReceiverAttribute>() is BroadcastReceiverAttribute a && a.Enabled);

        public virtual void StartActivity(Intent intent) => Activity.Start(this, intent);

        Service RunningService(Intent intent, bool create)
        {
            var type = intent.ComponentType ?? throw new ArgumentException("Service Intent must be explicit: " + intent);
            if (!services.TryGetValue(type, out var service) && create)
            {
                services[type] = service = (Service)Activator.CreateInstance(type, true);
                service.OnCreate();
            }
            return service;
        }

        // Creates the service if asked (Bind.AutoCreate), calls its OnBind and hands the binder to
        // the connection's OnServiceConnected.
        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags)
        {
            // Unlike Android, OnServiceConnected runs synchronously before BindService returns
            // rather than later on the main thread. OnBind is also called on every bind, instead
            // of once per intent with its binder reused.
            var running = RunningService(service, (flags & Bind.AutoCreate) != 0);
            if (running == null) return false;
            connections[conn] = (running, service);
            conn.OnServiceConnected(new ComponentName(this, service.ComponentType), running.OnBind(service));
            return true;
        }

        public virtual void UnbindService(IServiceConnection conn)
        {
            if (!connections.Remove(conn, out var bound))
                throw new ArgumentException("Service not registered: " + conn);
            if (!connections.Values.Any(c => c.Service == bound.Service))
            {
                bound.Service.OnUnbind(bound.Intent);
                services.Remove(bound.Service.GetType());
                bound.Service.OnDestroy();
            }
        }
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionLockedBootCompleted = "android.intent.action.LOCKED_BOOT_COMPLETED";
        public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";

        public Intent(string action) { Action = action; }

        /// <summary>
        /// Android's version of this constructor sets only the component, and Package stays null
        /// until SetPackage. Here Package takes the context's package name.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
            Package = packageContext?.PackageName;
        }

        public string Action { get; set; }
        public string Package { get; private set; }
        // The class an explicit intent is for (an Activity, Service or BroadcastReceiver).
        public Type ComponentType { get; }
        /// <summary>
        /// Extras is never null here, even when no extras were put, whereas Android's Extras is
        /// null until one is put.
        /// </summary>
        public Bundle Extras { get; } = new Bundle();

        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent PutExtra(string name, IParcelable value) { Extras.PutParcelable(name, value); return this; }
        public IParcelable GetParcelableExtra(string name) => Extras.GetParcelable(name);

        public override string ToString() => $"Intent {{ act={Action} pkg={Package} cmp={ComponentType?.FullName} extras={Extras} }}";
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        public IntentFilter(string action) { actions.Add(action); }
        public bool HasAction(string action) => actions.Contains(action);
    }

    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public bool DirectBootAware { get; set; }
    }

    [Flags]
    public enum Bind { AutoCreate = 1 }

    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type) { PackageName = context?.PackageName; ClassName = type.FullName; }
        public string PackageName { get; }
        public string ClassName { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public enum ScreenOrientation { Unspecified = -1, Portrait = 1 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum PackageInfoFlags { Signatures = 64 }

    // The installed packages; the first one installed is the app's own.
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Shared = new PackageManager();
        readonly Dictionary<string, (PackageInfo Info, Type LaunchActivity)> packages = new Dictionary<string, (PackageInfo, Type)>();

        internal string OwnPackage { get; private set; }

        public static void Install(string packageName, string versionName, long versionCode, Type launchActivity, params Signature[] signatures)
        {
            lock (Shared.packages)
            {
                Shared.packages[packageName] = (new PackageInfo(packageName, versionName, versionCode, signatures), launchActivity);
                Shared.OwnPackage ??= packageName;
            }
        }

        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            lock (packages)
            {
                if (!packages.TryGetValue(packageName, out var p))
                    throw new NameNotFoundException(packageName);
                var info = p.Info;
                return (flags & PackageInfoFlags.Signatures) != 0 ? info
                    : new PackageInfo(info.PackageName, info.VersionName, info.LongVersionCode, null);
            }
        }

        public virtual Intent GetLaunchIntentForPackage(string packageName)
        {
            lock (packages)
                return packages.TryGetValue(packageName, out var p) && p.LaunchActivity != null
                    ? new Intent(null, p.LaunchActivity) { Action = Intent.ActionMain }.SetPackage(packageName)
                    : null;
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        internal PackageInfo(string packageName, string versionName, long versionCode, Signature[] signatures)
        {
            PackageName = packageName;
            VersionName = versionName;
            LongVersionCode = versionCode;
            Signatures = signatures;
        }

        public string PackageName { get; }
        public string VersionName { get; }
        public long LongVersionCode { get; }
        public IList<Signature> Signatures { get; }
    }

    public class Signature : Java.Lang.Object
    {
        readonly byte[] bytes;
        public Signature(byte[] signature) { bytes = (byte[])signature.Clone(); }
        public byte[] ToByteArray() => (byte[])bytes.Clone();
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Shared = new Resources();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Util
{
    // A 1080 x 1920 phone screen at density 3 (xxhdpi); fields can be set to other sizes.
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels = 1080;
        public int HeightPixels = 1920;
        public float Density = 3f;
    }
}
