using Jalvifen.Utils.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(Jalvifen.Droid.Implementation.LocationServiceHelper))]

namespace Jalvifen.Droid.Implementation
{
    /// <summary>
    /// Location tracking runs through the main activity's bound location service.
    /// </summary>
    public class LocationServiceHelper : ILocationServiceHelper
    {
        // Without a running activity (e.g. right after boot) there is nothing to bind to.
        public void StartService()
        {
            MainActivity.Instance?.InitLocationService();
            MainActivity.Instance?.ConfigLocationSync();
        }

        public void StopService() => MainActivity.Instance?.Service?.RemoveLocationUpdates();
    }
}
