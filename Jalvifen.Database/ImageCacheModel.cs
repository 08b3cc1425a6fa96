/*
 * Row model holding image bytes, their URL and a creation time, keyed by a string Id.
 */
using System;

namespace Jalvifen.Database
{
    public class ImageCacheModel
    {
        [SQLite.PrimaryKey]
        public string Id { get; set; }
        public string Url { get; set; }
        public byte[] Bytes { get; set; }

        public DateTime CreatedOnDateTime { get; set; }
    }
}
