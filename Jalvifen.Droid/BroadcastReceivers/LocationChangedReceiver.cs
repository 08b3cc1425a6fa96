/*
 * Turns location updates on or off through the main activity's service when the location providers
 * change, but only while fine-location permission is granted.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Support.V4.Content;
using Android.Widget;
using Jalvifen.Services;

namespace Jalvifen.Droid.BroadcastReceivers
{
    [BroadcastReceiver(Enabled = true)]
    class LocationChangedReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // Other actions, or a missing permission, leave updates as they are.
            if (intent.Action.Equals("android.location.PROVIDERS_CHANGED")
                && ContextCompat.CheckSelfPermission(context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
            {
                LocationManager manager = (LocationManager)context.GetSystemService(Context.LocationService);

                // All three must hold (GPS on, user logged in, location enabled in the user's
                // settings); otherwise updates are removed.
                if (manager.IsProviderEnabled(LocationManager.GpsProvider) && Settings.IsLoggedIn && Settings.User.AppSettings.LocationActive)
                {
                    // If the activity or its service does not exist, nothing happens.
                    MainActivity.Instance?.Service?.RequestLocationUpdates();
                }
                else
                {
                    MainActivity.Instance?.Service?.RemoveLocationUpdates();
                }

            }
        }
    }
}
