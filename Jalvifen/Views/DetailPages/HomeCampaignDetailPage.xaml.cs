/*
 * Builds a detail page for a home-page campaign. The constructor logs a view event, binds the
 * given view model, sets the header image and adds one HomePageComponentView per component. Any
 * failure during construction is reported, and the page removes itself. Tapping an image takes its
 * URL from the image's Tag and opens it in a single-photo browser.
 */
using System;
using System.Collections.Generic;
using Jalvifen.Model;
using Jalvifen.Services;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Jalvifen.Views;
using Jalvifen.Views.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Jalvifen.Database.Images;
using Jalvifen.Controls;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Stormlion.PhotoBrowser;

namespace Jalvifen.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeCampaignDetailPage : ContentPage
    {
        /// <summary>
        /// Null whenever BindingContext is not a HomeCampaignDetailViewModel, so it is read only
        /// after the constructor assigns it.
        /// </summary>
        public HomeCampaignDetailViewModel ViewModel => BindingContext as HomeCampaignDetailViewModel;

        #region Constructors

        public HomeCampaignDetailPage(HomeCampaignDetailViewModel viewmodel)
        {
            try
            {
                // A null HomePageDataModel or DataItem throws here, before anything is bound, and
                // lands in the catch below.
                SymetecHelper.TrackEvent("screenViewed.campaignDetailPage", new Dictionary<string, object>() { { "homepageItemTitle",viewmodel.HomePageDataModel.DataItem.HeaderTitle } });
                BindingContext = viewmodel;
                InitializeComponent();
                // Falls back to the first component's image when HeaderImage is null, so an empty
                // Components list throws here.
                ImageViewHelper.SetImageSource(header, viewmodel.HeaderImage ?? viewmodel.Components[0].ImageUrl);
                foreach(var item in ViewModel.Components)
                {
                    components.Children.Add(new HomePageComponentView(item));
                }
            }
            catch (Exception e)
            {
                App.HandleException(e, true);
                // Posted, so the pop runs once the caller has pushed this page, and takes off this
                // page instead of the caller's.
                Device.BeginInvokeOnMainThread(() => NavigationService.PopAsync());
            }

        }
        #endregion
        void ImageTapped(object sender, EventArgs args)
        {
            // A sender that is not a CustomImage, or a null Tag, throws here, outside the try in
            // ViewPhoto.
            var fullImageUrl = ((CustomImage)sender).Tag.ToString();
            ViewPhoto(fullImageUrl);
        }
        void ViewPhoto(string url)
        {
            try
            {
                var photoBrowser = new PhotoBrowser()
                {
                    StartIndex = 0,
                    Photos = new List<Photo>()
                };
                // Asks for the medium image, so ".../a.S.jpg" becomes ".../a.M.jpg", and URLs
                // without ".S.jpg" pass through unchanged.
                photoBrowser.Photos.Add(new Photo
                {
                    URL = url.Replace(".S.jpg", ".M.jpg"),
                    Title = string.Empty
                });
                photoBrowser.Show();
            }
            catch (Exception e)
            {
                // Unlike the constructor's handler, this one leaves the page open.
                App.HandleException(e, true);
            }
        }
    }
}
