using Android.Content;
using Android.OS;

namespace Jalvifen.Droid.Location
{
    /// <summary>Gives the activity the location service while it is bound.</summary>
    public class CustomServiceConnection : Java.Lang.Object, IServiceConnection
    {
        public MainActivity Activity { get; set; }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            Activity.Service = ((LocationUpdatesService.LocalBinder)service).Service;
            Activity.Bound = true;
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            Activity.Service = null;
            Activity.Bound = false;
        }
    }
}
