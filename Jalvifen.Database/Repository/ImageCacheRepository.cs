/*
 * Keeps downloaded image bytes in a cache table keyed by URL, with calls to add an entry, find one
 * by URL, list all entries and empty the table. Each entry gets a new GUID string as its id and
 * the local time at which it was inserted.
 */
using Jalvifen.Database.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class ImageCacheRepository : BaseRepository
    {
        private ImageCacheRepository() { }

        public static async Task Clear()
        {
            await Connection.DeleteAllAsync<ImageCacheModel>();
        }

        public static async Task Add(string url, byte[] bytes)
        {
            // No existing row with the same URL is checked for. Adding a URL twice stores two
            // rows, and GetByUrl then returns whichever of them the query yields first.
            await Connection.InsertAsync(new ImageCacheModel { Id = Guid.NewGuid().ToString(),Url = url, Bytes = bytes, CreatedOnDateTime = DateTime.Now });
        }

        public static async Task<ImageCacheModel> GetByUrl(string url)
        {
            return await Connection.Table<ImageCacheModel>().Where(a => a.Url == url).FirstOrDefaultAsync();
        }

        public static async Task<List<ImageCacheModel>> GetAll()
        {
            return await Connection.Table<ImageCacheModel>().ToListAsync();
        }
    }
}
