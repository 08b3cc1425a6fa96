/*
 * Returns image bytes for a URL. It reads them from ImageCacheRepository when a stored entry has
 * bytes, and otherwise downloads them with HttpClient and stores them under that URL. Callers
 * share one lazily created instance through Current, and the private constructor blocks other
 * instances.
 */
using Jalvifen.Database.Repository;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Jalvifen.Database.Images
{
    public class ImageCache
    {
        public const int CacheLifetimeDays = 7;
        private static ImageCache _current;
        public static ImageCache Current
        {
            get { return _current ?? (_current = new ImageCache()); }
        }

        ImageCache()
        {
        }

        async Task Add(string url, byte[] bytes)
        {
            await ImageCacheRepository.Add(url, bytes);
        }

        public async Task<byte[]> Get(string url)
        {
            var cache = await ImageCacheRepository.GetByUrl(url);
            // An entry whose Bytes is null counts as a miss, so the image is downloaded again and
            // added once more.
            if (cache != null && cache.Bytes != null)
            {
                return cache.Bytes;
            }
            using (HttpClient httpClient = new HttpClient())
            {
                var bytes = await httpClient.GetByteArrayAsync(url);
                await Add(url, bytes);
                return bytes;
            }
        }
    }
}
