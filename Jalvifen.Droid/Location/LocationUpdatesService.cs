using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;

namespace Jalvifen.Droid.Location
{
    /// <summary>
    /// A bound service that follows the GPS position while updates are requested; its binder hands
    /// out the service itself.
    /// </summary>
    public class LocationUpdatesService : Service, ILocationListener
    {
        const long UpdateIntervalMs = 60000;

        LocationManager _manager;

        public override void OnCreate()
        {
            base.OnCreate();
            _manager = (LocationManager)GetSystemService(LocationService);
        }

        public override IBinder OnBind(Intent intent) => new LocalBinder(this);

        public override void OnDestroy()
        {
            RemoveLocationUpdates();
            base.OnDestroy();
        }

        public void RequestLocationUpdates()
        {
            // Asked once per listener, so a repeated request does not add a second one.
            _manager.RemoveUpdates(this);
            _manager.RequestLocationUpdates(LocationManager.GpsProvider, UpdateIntervalMs, 0, this);
        }

        public void RemoveLocationUpdates() => _manager.RemoveUpdates(this);

        public void OnLocationChanged(Android.Locations.Location location) { }

        public void OnProviderDisabled(string provider) { }

        public void OnProviderEnabled(string provider) { }

        public class LocalBinder : Binder
        {
            public LocalBinder(LocationUpdatesService service) => Service = service;

            public LocationUpdatesService Service { get; }
        }
    }
}
