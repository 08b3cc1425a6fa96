// Stand-in for Android.Graphics: colours, and bitmaps decoded from image bytes with SkiaSharp, so
// GetPixel returns the image's real pixels (ARGB).
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static int GetRedComponent(int color) => (color >> 16) & 0xFF;
        public static int GetGreenComponent(int color) => (color >> 8) & 0xFF;
        public static int GetBlueComponent(int color) => color & 0xFF;
    }

    public class Bitmap : Java.Lang.Object
    {
        readonly SKBitmap bitmap;
        internal Bitmap(SKBitmap bitmap) { this.bitmap = bitmap; }

        public int Width => bitmap.Width;
        public int Height => bitmap.Height;

        public int GetPixel(int x, int y)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height)
                throw new ArgumentException($"pixel ({x}, {y}) is outside the {Width} x {Height} bitmap");
            return unchecked((int)(uint)bitmap.GetPixel(x, y));
        }
    }

    public static class BitmapFactory
    {
        // null when the bytes are not an image, as on Android.
        public static Bitmap DecodeStream(Stream stream)
        {
            var bm = SKBitmap.Decode(stream);
            return bm == null ? null : new Bitmap(bm);
        }
    }
}
