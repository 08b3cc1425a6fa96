// Stand-in for Xamarin.Essentials (the served build throws for Clipboard and has no Android
// Platform): the clipboard prints its text; Platform needs nothing of the activity.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        public static Task SetTextAsync(string value)
        {
            Console.WriteLine($"[clipboard] {value}");
            return Task.CompletedTask;
        }
    }

    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle) { }

        // No Essentials permission request is ever pending here.
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }
}
