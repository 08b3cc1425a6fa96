using Android.Content;
using Android.OS;
using Jalvifen.Services;

namespace Jalvifen.Droid.Location
{
    /// <summary>
    /// Gives the activity the location service while it is bound.
    /// </summary>
    public class CustomServiceConnection : Java.Lang.Object, IServiceConnection
    {
        public MainActivity Activity { get; set; }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            Activity.Service = ((LocationUpdatesService.LocalBinder)service).Service;
            Activity.Bound = true;
            // ConfigLocationSync asks for updates before the binding is made, when Service is still null.
            if (Settings.IsLoggedIn && Settings.User.AppSettings.LocationActive)
                Activity.Service.RequestLocationUpdates();
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            Activity.Service = null;
            Activity.Bound = false;
        }
    }
}
