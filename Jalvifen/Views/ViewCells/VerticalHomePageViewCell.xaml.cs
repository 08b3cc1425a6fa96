/*
 * A home-page list cell that shows the header title of the first model in its bound
 * HomePageListModel and, when tapped, opens a page chosen by that item's type. Setup loads the
 * XAML layout. BindCell copies the title into the label. The tap handler reads the same first
 * model again and resolves its type through HomepageItemRepository. It then either loads a product
 * or company from its repository or builds a campaign view model, records an analytics event, and
 * pushes the matching detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvifen.Database.Repository;
using Jalvifen.Controls;
using Jalvifen.Model.Sync;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Jalvifen.ViewModels.Home;
using Jalvifen.Views.DetailPages;

namespace Jalvifen.Views.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerticalHomePageViewCell : HighPerformanceViewCell
    {
        protected override void Setup()
        {
            InitializeComponent();
            StyleId = "none";
        }

        public override void BindCell()
        {
            // Only the first model is shown. When there is no view model or the list is empty, the
            // label keeps whatever text it already had.
            var model = GetViewModel<HomePageListModel>()?.Models.FirstOrDefault();
            if (model != null)
            {
                label.Text = model.DataItem.HeaderTitle;
            }
        }

        /// <summary>
        /// Dispatches on the Name of the item's type, looked up by HomepageItemTypeId; a type name
        /// other than the three cases below makes the tap do nothing. A type that is not stored, or
        /// a lookup or page that fails, shows the error instead of ending the app.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Models[0] throws on an empty list, and so does a missing view model. Those
                // errors and the awaited lookup all land in the catch at the end.
                var itemType = await HomepageItemRepository.GetTypeById(GetViewModel<HomePageListModel>().Models[0].DataItem.HomepageItemTypeId);

                var model = GetViewModel<HomePageListModel>();

                switch (itemType.Name)
                {
                    case "FlowerPage":
                        // A FlowerPage item without a ProductId falls through to break, so the tap
                        // does nothing.
                        if (model.Models[0].DataItem.ProductId != null)
                        {
                            var product = await ProductRepository.GetOneById(GetViewModel<HomePageListModel>().Models[0].DataItem.ProductId.Value);

                            // A null result means the product is not in the local store. The user
                            // gets an alert with the ErrSyncFirst text instead of an empty detail
                            // page.
                            if (product == null)
                            {
                                await DialogService.DisplayAlert(TextResources.LblHomeCampaignDetails, TextResources.ErrSyncFirst, TextResources.BtnOk);
                            }
                            else
                            {
                                SymetecHelper.TrackEvent("homepageEvent.bannerClicked.product", new Dictionary<string, object>
                                {
                                    { "productName", product.Name},
                                    { "jalvifenId", product.JalvifenId },
                                    { "vbnCode", product.VbnCode }
                                });

                                await NavigationService.PushAsync(new ProductDetailPageNoSwipe(new ProductDetailViewModel(product)));
                            }
                        }

                        break;

                    case "CampaignPage":
                        // The campaign case needs no repository lookup. The same first model goes
                        // both to the constructor and to the HomePageDataModel property.
                        var homeCampaignDetailViewModel = new HomeCampaignDetailViewModel(GetViewModel<HomePageListModel>().Models[0])
                        {
                            HomePageDataModel = GetViewModel<HomePageListModel>().Models[0]
                        };

                        // The null-conditionals make a missing DataItem record a null title
                        // instead of throwing.
                        SymetecHelper.TrackEvent("homepageEvent.bannerClicked.campaign", new Dictionary<string, object> { { "homepageItemTitle", homeCampaignDetailViewModel.HomePageDataModel?.DataItem?.HeaderTitle } });

                        // Unlike the product and company cases, this push goes through
                        // App.RootNavigationPage rather than NavigationService.
                        await App.RootNavigationPage.PushAsync(new HomeCampaignDetailPage(homeCampaignDetailViewModel));
                        break;

                    case "CompanyPage":
                        // As with products, a null CompanyId leaves the tap with no effect.
                        if (GetViewModel<HomePageListModel>().Models[0].DataItem.CompanyId != null)
                        {
                            var company = await CompanyRepository.GetOneById(GetViewModel<HomePageListModel>().Models[0].DataItem.CompanyId.Value);

                            // A company missing from the local store gets the same alert as a
                            // missing product.
                            if (company == null)
                            {
                                await DialogService.DisplayAlert(TextResources.LblHomeCampaignDetails, TextResources.ErrSyncFirst, TextResources.BtnOk);
                            }
                            else
                            {
                                SymetecHelper.TrackEvent("homepageEvent.bannerClicked.company", new Dictionary<string, object>
                                {
                                    { "commpanyName", company.Name},
                                    { "jalvifenId", company.JalvifenId }
                                });
                                await NavigationService.PushAsync(new CompanyDetailPageNoSwipe(new CompanyDetailViewModel(company)));
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }
    }
}
