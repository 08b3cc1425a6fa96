/*
 * Shows a Xamarin.Forms view bound to a HomePageItemDetailViewModel and reacts to taps on
 * CustomImage controls. Each tap sends a tracking event with the item's header title and the
 * image's Tag, then opens that Tag as a URL in a single-photo browser.
 */
using System.Collections.Generic;
using Jalvifen.Controls;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Stormlion.PhotoBrowser;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageComponentView : ContentView
    {
        /// <summary>
        /// Resolves to null for any other binding context, yet ImageTapped reads HomePageDataModel
        /// through it, so the context must be set before an image is tapped.
        /// </summary>
        public HomePageItemDetailViewModel ViewModel => BindingContext as HomePageItemDetailViewModel;

        public HomePageComponentView()
        {
            InitializeComponent();
        }

        public HomePageComponentView(HomePageItemDetailViewModel homePageItemDetailViewModel)
        {
            InitializeComponent();
            BindingContext = homePageItemDetailViewModel;
        }

        void ImageTapped(object sender, System.EventArgs args)
        {
            var image = (CustomImage)sender;

            // Sent on every tap, including taps where the Tag is empty and no photo opens.
            SymetecHelper.TrackEvent("campaignPageEvent.image", new Dictionary<string, object>
            {
                { "title", ViewModel.HomePageDataModel.DataItem.HeaderTitle },
                { "url", image?.Tag?.ToString() }
            });

            var url = image?.Tag?.ToString();
            if (!string.IsNullOrEmpty(url))
            {
                ViewPhoto(url);
            }

        }

        private void ViewPhoto(string url)
        {
            try
            {
                PhotoBrowser photoBrowser = new PhotoBrowser
                {
                    StartIndex = 0,
                    Photos = new List<Photo>()
                };

                // Swaps the suffix for a larger image, so "x.S.jpg" becomes "x.M.jpg"; other URLs
                // pass unchanged.
                photoBrowser.Photos.Add(new Photo
                {
                    URL = url.Replace(".S.jpg", ".M.jpg"),
                    Title = string.Empty
                });

                photoBrowser.Show();
            }
            catch (System.Exception ex)
            {
                // Errors from building or showing the browser stop here instead of reaching the
                // tap handler.
                App.HandleException(ex, true);
            }
        }

    }
}
