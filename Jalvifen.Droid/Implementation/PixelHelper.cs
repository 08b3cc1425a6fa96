using Jalvifen.Utils.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(Jalvifen.Droid.Implementation.PixelHelper))]

namespace Jalvifen.Droid.Implementation
{
    /// <summary>
    /// Screen pixel sizes: Android's status bar is 24 dp and its navigation bar 48 dp high, in pixels
    /// at the display's density.
    /// </summary>
    public class PixelHelper : IPixelHelper
    {
        static float Density => Android.App.Application.Context.Resources.DisplayMetrics.Density;

        public int NavBarHeight => GetNavBarHeight();

        public static int GetNavBarHeight() => (int)(48 * Density);

        public static int StatusBarHeight() => (int)(24 * Density);

        public static float DpFromPxStatic(float px) => px / Density;
    }
}
