/*
 * Builds the About page title and a version label from the current environment and the platform's
 * version and build numbers, which the page reads through the Version property.
 */
using Jalvifen.Services.Enums;
using Jalvifen.Utils;
using Jalvifen.Utils.Interfaces;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        /// <summary>
        /// Empty in Production, so only other environments put their name and " | " in front of the
        /// version text.
        /// </summary>
        private string _versionPrefix =>
            App.Omgeving == Omgeving.Production ? 
            string.Empty : 
            $"{App.Omgeving} | ";

        /// <summary>
        /// Resolves the platform IAppVersionAndBuild service twice on each read, once for the
        /// version number and once for the build number.
        /// </summary>
        public string Version => 
            $"{_versionPrefix}v{DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber()}" +
            $" (build {DependencyService.Get<IAppVersionAndBuild>().GetBuildNumber()})";

        public AboutViewModel()
        {
            Title = TextResources.LblAbout;
        }
    }
}
