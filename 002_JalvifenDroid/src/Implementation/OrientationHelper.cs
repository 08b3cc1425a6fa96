using Jalvifen.Utils.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(Jalvifen.Droid.Implementation.OrientationHelper))]

namespace Jalvifen.Droid.Implementation
{
    /// <summary>Whether the activity is held in portrait (the Activity stand-in has no RequestedOrientation).</summary>
    public class OrientationHelper : IOrientationHelper
    {
        public static bool PortraitForced { get; private set; } = true;

        public void ForcePortrait() => PortraitForced = true;

        public void Unlock() => PortraitForced = false;
    }
}
