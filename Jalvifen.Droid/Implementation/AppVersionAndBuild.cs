/*
 * Reports the installed package's version name and version code, asking the package manager again
 * on every call.
 */
using Android.Content.PM;
using Jalvifen.Utils.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(Jalvifen.Droid.Implementation.AppVersionAndBuild))]

namespace Jalvifen.Droid.Implementation
{
    /// <summary>
    /// The installed package's version name and version code.
    /// </summary>
    public class AppVersionAndBuild : IAppVersionAndBuild
    {
        static PackageInfo Info
        {
            get
            {
                var context = Android.App.Application.Context;
                // Flags 0 asks for no extra package details.
                return context.PackageManager.GetPackageInfo(context.PackageName, 0);
            }
        }

        public string GetVersionNumber() => Info.VersionName;

        /// <summary>
        /// LongVersionCode is a long, rendered as decimal text.
        /// </summary>
        public string GetBuildNumber() => Info.LongVersionCode.ToString();
    }
}
