using Android.Content.PM;
using Jalvifen.Utils.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(Jalvifen.Droid.Implementation.OrientationHelper))]

namespace Jalvifen.Droid.Implementation
{
    /// <summary>
    /// Holds the activity in portrait, or lets it turn with the device again.
    /// </summary>
    public class OrientationHelper : IOrientationHelper
    {
        public void ForcePortrait() => MainActivity.Instance.RequestedOrientation = ScreenOrientation.Portrait;

        public void Unlock() => MainActivity.Instance.RequestedOrientation = ScreenOrientation.Unspecified;
    }
}
