// Stand-in for Android.Manifest, Android.Locations and Android.Support.V4.Content
// (ContextCompat): permissions and location providers as plain state.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object { }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
    }

    // Providers are switched on and off with SetProviderEnabled (which broadcasts
    // PROVIDERS_CHANGED); there is no GPS to report a position.
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string ProvidersChangedAction = "android.location.PROVIDERS_CHANGED";
        internal static readonly LocationManager Shared = new LocationManager();

        /// <summary>
        /// The gps provider starts enabled and stays that way until SetProviderEnabled changes it,
        /// whereas on Android this follows the device's location setting.
        /// </summary>
        readonly Dictionary<string, bool> providers = new Dictionary<string, bool> { [GpsProvider] = true };
        readonly List<(string Provider, ILocationListener Listener)> requests = new List<(string, ILocationListener)>();

        public IReadOnlyList<(string Provider, ILocationListener Listener)> Requests { get { lock (requests) return requests.ToArray(); } }

        public bool IsProviderEnabled(string provider) { lock (providers) return providers.TryGetValue(provider, out var on) && on; }

        public void SetProviderEnabled(Context context, string provider, bool enabled)
        {
            lock (providers) providers[provider] = enabled;
            foreach (var r in Requests.Where(r => r.Provider == provider))
                if (enabled) r.Listener.OnProviderEnabled(provider); else r.Listener.OnProviderDisabled(provider);
            context.SendBroadcast(new Intent(ProvidersChangedAction));
        }

        /// <summary>
        /// minTimeMs and minDistanceM are ignored here, while Android uses them to space out the
        /// updates it delivers.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            lock (requests) requests.Add((provider, listener));
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (requests) requests.RemoveAll(r => r.Listener == listener);
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}
