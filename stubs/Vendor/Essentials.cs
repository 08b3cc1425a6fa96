// Stand-in for Xamarin.Essentials (the served build throws for Clipboard and has no Android
// Platform): the clipboard keeps and prints its text; Platform keeps the activity.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        static string text;

        public static Task SetTextAsync(string value)
        {
            text = value;
            Console.WriteLine($"[clipboard] {value}");
            return Task.CompletedTask;
        }
    }

    public static class Platform
    {
        static Activity current;

        public static void Init(Activity activity, Bundle bundle) => current = activity;

        // No Essentials permission request is ever pending here.
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }
}
