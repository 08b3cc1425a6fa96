/*
 * Shows one company's details on a Xamarin.Forms page bound to a CompanyDetailViewModel. The
 * constructor sets the binding context and then starts Init without waiting for it. Init loads the
 * company assets under a loading dialog, sets the header and logo images, records a view event and
 * sets the selected index to 0; if any step fails, the page pops itself. Tapping an inspiration
 * image opens a photo browser at that image, and tapping a product loads it by its id and pushes
 * its detail page. Each list item fetches its image bytes in the background when it appears.
 */
using Acr.UserDialogs;
using Jalvifen.Controls;
using Jalvifen.Database.Images;
using Jalvifen.Database.Repository;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Stormlion.PhotoBrowser;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanyDetailPageNoSwipe : ContentPage
    {
        public CompanyDetailViewModel ViewModel
        {
            // Yields null when the binding context is not a CompanyDetailViewModel, so the members
            // below rely on the constructor's view model.
            get => BindingContext as CompanyDetailViewModel;
        }

        public CompanyDetailPageNoSwipe(CompanyDetailViewModel viewmodel)
        {
            InitializeComponent();
            // Must come before Init, because Init reads ViewModel.
            BindingContext = viewmodel;
            Init();
        }

        /// <summary>
        /// The constructor cannot await this, so any exception must be caught here or it would go
        /// unobserved.
        /// </summary>
        async void Init()
        {
            try
            {

                // Disposing the loading handle closes the dialog, even when an exception leaves
                // the block.
                using (UserDialogs.Instance.Loading(TextResources.LblLoading))
                {
                    await ViewModel.LoadCompanyAssets();
                    companyHeader.SetImageSource(ViewModel.CompanyHeaderUri);
                    companyLogo.SetImageSource(ViewModel.CompanyLogoUri);
                    SymetecHelper.TrackEvent("screenViewed.CompanyDetailPage", new Dictionary<string, Object> { 
                        {"name", ViewModel.Company.Name},
                        {"jalvifenId", ViewModel.Company.JalvifenId},
                    });
                    ViewModel.SelectedCompanyIndex = 0;
                }
            }
            catch (Exception e)
            {
                App.HandleException(e);
                // Leaving the page avoids showing a company whose assets failed to load.
                await Navigation.PopAsync();
            }
        }

        void ViewPhoto(int startIndex)
        {
            try
            {
                var photoBrowser = new PhotoBrowser()
                {
                    StartIndex = startIndex,
                    Photos = new List<Photo>()
                };
                SymetecHelper.TrackEvent("companyDetailPageEvent.openCompanyInspiration", new Dictionary<string, Object> {
                    {"companyName", ViewModel.Company.Name},
                    {"companyJalvifenId", ViewModel.Company.JalvifenId},
                    {"InspirationUrl", ViewModel.CompanyInspirationImages.ElementAt(startIndex).Url},
                });
                // The browser gets every inspiration image, so the tag is a position: a tag of 2
                // opens the third image.
                foreach (var item in ViewModel.CompanyInspirationImages)
                {
                    photoBrowser.Photos.Add(new Photo
                    {
                        URL = item.Url
                    });
                }
                photoBrowser.Show();
            }
            catch (Exception e)
            {
                App.HandleException(e);
            }
        }

        async void ProductTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs args)
        {
            try
            {
                // The tapped layout's Tag holds the product id, and a value that is not numeric
                // throws into the catch below.
                var product = await ProductRepository.GetOneById(Convert.ToInt32(((CustomStackLayout)sender).Tag));
                SymetecHelper.TrackEvent("companyDetailPageEvent.openProductDetailPage", new Dictionary<string, Object> {
                    {"companyName", ViewModel.Company.Name},
                    {"companyJalvifenId", ViewModel.Company.JalvifenId},
                    {"productName", product.Name},
                    {"productVbnCode", product.VbnCode},
                    {"productJalvifenId", product.JalvifenId}
                });
                await NavigationService.PushAsync(new ProductDetailPageNoSwipe(new ProductDetailViewModel(product)));
            }
            catch (Exception e)
            {
                App.HandleException(e);
            }
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {

        }

        void ImageTapped(object sender, System.EventArgs e)
        {
            ViewPhoto((sender as CustomImage).Tag.Get<int>());
        }

        void flowList_FlowItemAppearing(object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            var model = e.Item as Model.CompanyCollectionItemModel;
            // Runs on the thread pool so scrolling is not held up. Items that already have bytes
            // skip the fetch.
            System.Threading.Tasks.Task.Run(async () =>
            {
                if (model.ImageBytes == null)
                    model.ImageBytes = await ImageViewHelper.GetBytes(model.URL);
            });
        }
    }
}
