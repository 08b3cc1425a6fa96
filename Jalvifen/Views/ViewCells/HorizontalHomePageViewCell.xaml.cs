/*
 * Shows up to two homepage items side by side in one list cell and opens a detail page when either
 * side is tapped. BindCell fills the left label from the first item and the right label from the
 * second, hiding the right block when there is only one item. Each tap handler loads the item's
 * type by its type id and switches on the type name: product and company items are first loaded
 * from their repositories and show an alert instead of navigating when not found, while campaign
 * items open directly. Only the left handler records a tracking event before navigating.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Jalvifen.Utils;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.ViewModels;
using Jalvifen.ViewModels.Home;
using Jalvifen.Views.DetailPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorizontalHomePageViewCell
    {
        protected override void Setup()
        {
            // Loads the compiled XAML for the cell.
            InitializeComponent();

            StyleId = "none";
        }

        public override void BindCell()
        {
            // When no HomePageListModel is available, binding is skipped and the labels keep their
            // previous text.
            var baseModel = GetViewModel<HomePageListModel>();

            if (baseModel != null)
            {
                // On an empty Models list, FirstOrDefault yields null and the left label is
                // cleared.
                labelLeft.Text = baseModel.Models.FirstOrDefault()?.DataItem.HeaderTitle;

                // With one item, Count is 1, so the right block is hidden and its label set to
                // null; with three or more, only the item at index 1 is shown.
                rightBlock.IsVisible = baseModel.Models.Count > 1;

                labelRight.Text = baseModel.Models.Count > 1 ? baseModel.Models[1].DataItem.HeaderTitle : null;
            }
        }

        private async void LeftTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Indexing Models[0] requires at least one item in the bound list.
            var typeOfFirst = await HomepageItemRepository.GetTypeById(GetViewModel<HomePageListModel>().Models[0].DataItem.HomepageItemTypeId);

            // A null type name, or a name matching no case below, leaves the tap with no effect.
            if (typeOfFirst.Name != null)
            {
                switch (typeOfFirst.Name)
                {
                    // The when guard means a FlowerPage item without a ProductId matches no case,
                    // so nothing happens.
                    case "FlowerPage" when GetViewModel<HomePageListModel>().Models[0].DataItem.ProductId != null:
                        {
                            var selectedModel =
                                await ProductRepository.GetOneById(GetViewModel<HomePageListModel>().Models[0].DataItem.ProductId.Value);

                            // A null result means the product is not in the local repository, so
                            // the user gets the ErrSyncFirst alert and no navigation occurs.
                            if (selectedModel == null)
                            {
                                await DialogService.DisplayAlert(TextResources.LblHomeCampaignDetails, TextResources.ErrSyncFirst,
                                    TextResources.BtnOk);

                                return;
                            }

                            // Tracking happens only after the product is found, so failed lookups
                            // are not recorded.
                            SymetecHelper.TrackEvent("HomepageBannerEvent.tapped.product", new Dictionary<string, object> { { "productName", selectedModel.Name }, { "jalvifenId", selectedModel.JalvifenId }, { "vbnCode", selectedModel. VbnCode } });

                            await NavigationService.PushAsync(new ProductDetailPageNoSwipe(new ProductDetailViewModel(selectedModel)));

                            break;
                        }
                    // Campaign items need no repository lookup; the view model is built from the
                    // homepage item itself, which is also assigned to HomePageDataModel.
                    case "CampaignPage":
                        {
                            var vm = new HomeCampaignDetailViewModel(GetViewModel<HomePageListModel>().Models[0])
                            {
                                HomePageDataModel = GetViewModel<HomePageListModel>().Models[0]
                            };

                            SymetecHelper.TrackEvent("HomepageBannerEvent.tapped.campaign", new Dictionary<string, object> { { "title", vm.Title }, { "homepageItemTitle", vm.HomePageDataModel.DataItem.HeaderTitle } });

                            // Campaign pages are pushed on App.RootNavigationPage, unlike the
                            // product and company pages, which go through NavigationService.
                            await App.RootNavigationPage.PushAsync(new HomeCampaignDetailPage(vm));

                            break;
                        }
                    // As with products, a CompanyPage item without a CompanyId matches no case and
                    // the tap does nothing.
                    case "CompanyPage" when GetViewModel<HomePageListModel>().Models[0].DataItem.CompanyId != null:
                        {
                            var selectedCompany = await CompanyRepository.GetOneById(GetViewModel<HomePageListModel>().Models[0].DataItem.CompanyId.Value);

                            if (selectedCompany == null)
                            {
                                await DialogService.DisplayAlert(TextResources.LblHomeCampaignDetails, TextResources.ErrSyncFirst,
                                    TextResources.BtnOk);

                                return;
                            }

                            SymetecHelper.TrackEvent("HomepageBannerEvent.tapped.company", new Dictionary<string, object> { { "commpanyName", selectedCompany.Name }, { "jalvifenId", selectedCompany.JalvifenId } });

                            await NavigationService.PushAsync(new CompanyDetailPageNoSwipe(new CompanyDetailViewModel(selectedCompany)));

                            break;
                        }
                }
            }
        }

        private async void RightTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // ElementAtOrDefault returns null when there are fewer than two items, so a tap on the
            // right side then returns before any lookup.
            var model = GetViewModel<HomePageListModel>().Models.ElementAtOrDefault(1);

            if (model == null)
            {
                return;
            }

            // Models[1] exists here because of the check above.
            var typeOfSecond = await HomepageItemRepository.GetTypeById(GetViewModel<HomePageListModel>().Models[1].DataItem.HomepageItemTypeId);

            var baseModel = GetViewModel<HomePageListModel>();

            if (typeOfSecond.Name != null)
            {
                switch (typeOfSecond.Name)
                {
                    // Mirrors the left product branch but sends no tracking event.
                    case "FlowerPage" when baseModel.Models[1].DataItem.ProductId != null:
                        {
                            var selectedFlower = await ProductRepository.GetOneById(baseModel.Models[1].DataItem.ProductId.Value);

                            if (selectedFlower == null)
                            {
                                await DialogService.DisplayAlert(TextResources.LblHomeCampaignDetails, TextResources.ErrSyncFirst,
                                    TextResources.BtnOk);

                                return;
                            }

                            await NavigationService.PushAsync(new ProductDetailPageNoSwipe(new ProductDetailViewModel(selectedFlower)));

                            break;
                        }
                    case "CampaignPage":
                        // Same construction as the left campaign branch, without tracking.
                        await App.RootNavigationPage.PushAsync(new HomeCampaignDetailPage(new HomeCampaignDetailViewModel(GetViewModel<HomePageListModel>().Models[1])
                        {
                            HomePageDataModel = baseModel.Models[1]
                        }));

                        break;
                    // A CompanyPage item needs a CompanyId to match this case.
                    case "CompanyPage" when GetViewModel<HomePageListModel>().Models[1].DataItem.CompanyId != null:
                        {
                            var selectedCompany = await CompanyRepository.GetOneById(GetViewModel<HomePageListModel>().Models[1].DataItem.CompanyId.Value);

                            // A missing company record shows the same sync alert as a missing
                            // product.
                            if (selectedCompany == null)
                            {
                                await DialogService.DisplayAlert(TextResources.LblHomeCampaignDetails, TextResources.ErrSyncFirst,
                                    TextResources.BtnOk);

                                return;
                            }

                            await NavigationService.PushAsync(new CompanyDetailPageNoSwipe(new CompanyDetailViewModel(selectedCompany)));

                            break;
                        }
                }
            }
        }
    }
}
