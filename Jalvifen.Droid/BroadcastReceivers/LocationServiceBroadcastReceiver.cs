/*
 * On boot, locked boot or quick-boot power-on, starts the location service through
 * LocationServiceHelper.
 */
using System;
using Android.App;
using Android.Content;
using Android.Support.V4.Content;
using Android.Widget;
using Jalvifen.Droid.Implementation;
using Jalvifen.Services;

namespace Jalvifen.Droid.BroadcastReceivers
{
    /// <summary>
    /// The Obsolete attribute makes the compiler warn wherever this class is referenced.
    /// </summary>
    [Obsolete("not supported")]
    [BroadcastReceiver(Enabled = true, Exported = true, DirectBootAware = true)]
    [IntentFilter(new string[] { Intent.ActionBootCompleted, Intent.ActionLockedBootCompleted, "android.intent.action.QUICKBOOT_POWERON", "com.htc.intent.action.QUICKBOOT_POWERON" })]
    class LocationServiceBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // All four conditions must hold: logged in, location enabled, always-running service
            // enabled, and fine-location permission granted.
            if (Settings.IsLoggedIn && Settings.User.AppSettings.LocationActive && Settings.User.AppSettings.ServiceAlwaysRunning
                && ContextCompat.CheckSelfPermission(context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
            {
				var locationServiceHelper = new LocationServiceHelper();
                locationServiceHelper.StartService();
			}
        }
    }
}
