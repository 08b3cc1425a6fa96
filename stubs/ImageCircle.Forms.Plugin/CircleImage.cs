// Stand-in for the ImageCircle.Forms.Plugin library: an Image that Android draws clipped to a circle.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image { }
}

namespace ImageCircle.Forms.Plugin.Droid
{
    public static class ImageCircleRenderer
    {
        // The Android half registers the circle renderer; the headless platform draws nothing.
        public static void Init() { }
    }
}
