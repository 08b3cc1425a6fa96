using Android.Content;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using System;
using Jalvifen.Controls;
using Jalvifen.Droid.Implementation;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Jalvifen.Controls.ColorPickerImage), typeof(Jalvifen.Droid.Renderer.RendererColorPickerImage))]

namespace Jalvifen.Droid.Renderer
{
    /// <summary>
    /// Image renderer that sends the color under the finger to the ColorPickerImage element on
    /// down, move and up.
    /// </summary>
    public class RendererColorPickerImage : ImageRenderer
    {
        /// <summary>
        /// The touch handler of the element shown now.
        /// </summary>
        private EventHandler<View.TouchEventArgs> _touchHandler;

        public RendererColorPickerImage(Context ctx) : base(ctx) { }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
        {
            base.OnElementChanged(e);

            var customImage = e.NewElement as ColorPickerImage;

            var navHeigth = PixelHelper.GetNavBarHeight();


            var imageView = Control;

            // The handler made for an earlier element goes, and none is made when the element is
            // removed.
            if (_touchHandler != null)
            {
                imageView.Touch -= _touchHandler;
            }
            if (customImage == null)
            {
                return;
            }

            // Each touch samples the view's drawing cache, so the bitmap matches the image as
            // drawn on screen.
            imageView.Touch += _touchHandler = (sender, args) =>
            {
                ImageView view = (ImageView)sender;
                view.BuildDrawingCache(true);
                var bitmap = view.GetDrawingCache(true);
                view.BuildDrawingCache(false);
                customImage.PressedX = (int)PixelHelper.DpFromPxStatic(args.Event.GetX());
                customImage.PressedY = (int)PixelHelper.DpFromPxStatic(args.Event.GetY()); //Converting the view's pixels to Density-Independent Pixels, so the cursor goes where the finger is on the image.

                if (args.Event.Action == MotionEventActions.Down)
                {
                    ProcessCoordinates(args, bitmap, customImage);
                    // OnPressed gets the new color, or the previous one when the touch fell
                    // outside the bitmap.
                    customImage.OnPressed(customImage.HEXValue);
                }

                else if (args.Event.Action == MotionEventActions.Move)
                {
                    ProcessCoordinates(args, bitmap, customImage);
                    customImage.OnPressed(customImage.HEXValue);
                }
                else if (args.Event.Action == MotionEventActions.Up)
                {
                    ProcessCoordinates(args, bitmap, customImage);
                    customImage.OnPressed(customImage.HEXValue);
                }
            };

        }

        /// <summary>
        /// Maps the touch's coordinates in the view to pixels of the view-sized bitmap and stores
        /// the sampled color as #RRGGBB in HEXValue. Touches outside the bitmap keep the previous
        /// value.
        /// </summary>
        public void ProcessCoordinates(View.TouchEventArgs args, Bitmap bitmap, ColorPickerImage customImage)
        {
            int Xaxis = (int)args.Event.GetX();
            int Yaxis = (int)args.Event.GetY(); //relative to the view, wherever it lies on the screen, as its drawing cache is.

            if ((Xaxis < bitmap.Width) && (Yaxis < bitmap.Height) && (Xaxis >= 0) && (Yaxis >= 0))
            {
                int Red;
                int Green;
                int Blue;
                GetPixelColor(Xaxis, Yaxis, bitmap, out Red, out Green, out Blue);

                // X2 pads each 0 to 255 channel to two hex digits, so 255, 8, 0 gives #FF0800.
                customImage.HEXValue = string.Format("#{0:X2}{1:X2}{2:X2}", Red, Green, Blue);
            }
            else
            {
                //if the color was not to be selected set the old color
                customImage.HEXValue = customImage.HEXValue;
            }
        }



        /// <summary>
        /// Samples the single pixel at (x, y) and falls back to black when Rgb cannot read it.
        /// </summary>
        public void GetPixelColor(int x, int y, Bitmap bitmap, out int colorR, out int colorG, out int colorB)
        {

            Rgb(x, y, bitmap, out int? r, out int? g, out int? b);

            if (r == null || g == null || b == null)
            {
                colorR = 0;
                colorG = 0;
                colorB = 0;
            }
            else
            {
                colorR = r.Value;
                colorG = g.Value;
                colorB = b.Value;
            }
        }

        /// <summary>
        /// Gives nulls instead of throwing when x or y is at or past the edge. Only the upper
        /// bounds are checked here; the caller rejects negatives.
        /// </summary>
        public void Rgb(int x, int y, Bitmap bitmap, out int? r, out int? g, out int? b)
        {
            r = b = g = null;

            // This is not an expection as such, we choose to return (null, null, null) if the method failed. The whole color computing process becomes redundant as a result. (0,0,0) can still
            // be returned.
            if (x >= bitmap.Width || y >= bitmap.Height)
            {
                return;
            }

            // GetPixel returns packed ARGB; the alpha channel is dropped.
            int color = bitmap.GetPixel(x, y);
            r = Color.GetRedComponent(color);
            g = Color.GetGreenComponent(color);
            b = Color.GetBlueComponent(color);
        }

        /// <summary>
        /// Formats one pixel as #RRGGBB, keeping the element's current color when the point is past
        /// the bitmap.
        /// </summary>
        public string getHexValue(int rX, int rY, Bitmap bitmap, ColorPickerImage customImage)
        {
            string color = "#000000";
            if ((rX < bitmap.Width) && (rY < bitmap.Height))
            {
                int pixel = bitmap.GetPixel(rX, rY);
                color = string.Format("#{0:X2}{1:X2}{2:X2}", Color.GetRedComponent(pixel), Color.GetGreenComponent(pixel), Color.GetBlueComponent(pixel));
            }
            else
            {
                color = customImage.HEXValue;
            }
            return color;
        }
    }
}
