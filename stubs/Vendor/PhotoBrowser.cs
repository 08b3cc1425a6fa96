// Stand-in for the Stormlion.PhotoBrowser library: Show prints the photos it would show.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace Stormlion.PhotoBrowser
{
    public class Photo
    {
        public string URL { get; set; }
        public string Title { get; set; }
    }

    public class PhotoBrowser
    {
        public int StartIndex { get; set; }
        public List<Photo> Photos { get; set; }

        public void Show() =>
            Console.WriteLine($"[photos] from {StartIndex}: {string.Join(", ", Photos.Select(p => $"{p.URL} '{p.Title}'"))}");
    }
}

namespace Stormlion.PhotoBrowser.Droid
{
    public static class Platform
    {
        static Activity current;

        /// <summary>
        /// Nothing reads the stored activity in this stub.
        /// </summary>
        public static void Init(Activity activity) => current = activity;
    }
}
