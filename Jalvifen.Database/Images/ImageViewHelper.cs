/*
 * Turns a URL into image data for Xamarin.Forms views by way of ImageCache.Current.Get, so
 * repeated URLs are served from the cache. GetImageSource lets any failure reach the caller.
 * SetImageSource and GetBytes skip a null or empty URL and swallow any failure, leaving the image
 * unchanged or returning null.
 */
using Jalvifen.Database.Repository;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvifen.Database.Images
{
    public static class ImageViewHelper
    {
        public static async Task<ImageSource> GetImageSource(string url)
        {
            // Set the image from cache
            var bytes =await ImageCache.Current.Get(url);
            // The stream factory wraps the same byte array on each call, so the source can be read
            // more than once.
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, and the image gets its source only
        /// after the bytes arrive.
        /// </summary>
        public static async void SetImageSource(this Image image, string value)
        {
            // Set the image API source
            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                var bytes = await ImageCache.Current.Get(value);
                image.Source = ImageSource.FromStream(() => new MemoryStream(bytes));
            }
            catch
            {
            }
        }

        public static async Task<byte[]> GetBytes(string value)
        {
            // Set the image API source
            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    return null;
                }
                return await ImageCache.Current.Get(value);
            }
            catch
            {
                return null;
            }
        }

    }
}
