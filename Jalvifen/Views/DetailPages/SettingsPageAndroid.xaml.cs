/*
 * Settings page code-behind for Android. It saves the user's settings through Settings.Save
 * whenever the page disappears, and sends a screen-view event each time it appears. Its layout
 * comes from the XAML partial that InitializeComponent loads.
 */
using Jalvifen.Services;
using Jalvifen.Utils;
using Jalvifen.ViewModels;

namespace Jalvifen.Views.DetailPages
{
    public partial class SettingsPageAndroid
    {
        bool _automaticallyUpdatesSetProgramatically;
        bool _saveImagesSetProgramatically;

        /// <summary>
        /// Yields null when the binding context is unset or is not a SettingsViewModel.
        /// </summary>
        SettingsViewModel ViewModel => BindingContext as SettingsViewModel;

        public SettingsPageAndroid()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The binding context must be a SettingsViewModel by now, or ViewModel.User throws a
            // NullReferenceException.
            Settings.Save(ViewModel.User);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Passes a fixed event name with null as the second argument.
            SymetecHelper.TrackEvent("screenViewed.settings", null);
        }

        void ReportAutomaticallyUpdates(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            if (!_saveImagesSetProgramatically)
            {
                _saveImagesSetProgramatically = true;
            }
        }
        void ReportSaveImages(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            if (!_automaticallyUpdatesSetProgramatically)
            {
                _automaticallyUpdatesSetProgramatically = true;
            }
        }
    }
}
