/*
 * Builds the detail view of a home-page campaign: a header image plus up to four story components.
 * Either a ready HomePageDataModel or a raw HomepageItemModel is accepted. The first uses the
 * model's Image as the header as it stands. The second wraps the item in a new data model and
 * resolves the header image from an asset id asynchronously. In both cases the four story slots
 * are passed through AddComponent in order 1 to 4. Each component created there loads its own
 * asset while it is being constructed.
 */
using Acr.UserDialogs;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.ViewModels.Home;
using System;
using System.Collections.ObjectModel;

namespace Jalvifen.ViewModels
{
    public class HomeCampaignDetailViewModel : BaseViewModel
    {
        public HomePageDataModel HomePageDataModel
        {
            get => GetValue<HomePageDataModel>();
            set => SetValue(value);
        }

        public string HeaderImage
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public ObservableCollection<HomePageItemDetailViewModel> Components
        {
            get => GetValue<ObservableCollection<HomePageItemDetailViewModel>>();
            set => SetValue(value);
        }

        public HomeCampaignDetailViewModel() : base()
        {
            Title = TextResources.LblHomeCampaignDetails;
            Components = new ObservableCollection<HomePageItemDetailViewModel>();
        }

        /// <summary>
        /// Here the header comes straight from the model's Image, so no repository lookup or
        /// loading dialog takes place.
        /// </summary>
        public HomeCampaignDetailViewModel(HomePageDataModel homePageDataModel) : base()
        {
            Title = TextResources.LblHomeCampaignDetails;
            Components = new ObservableCollection<HomePageItemDetailViewModel>();
            HomePageDataModel = homePageDataModel;
            HeaderImage = homePageDataModel.Image;

            AddComponent(HomePageDataModel.DataItem.StoryTitle1, HomePageDataModel.DataItem.Story1, HomePageDataModel.DataItem.StoryAssetId1);
            AddComponent(HomePageDataModel.DataItem.StoryTitle2, HomePageDataModel.DataItem.Story2, HomePageDataModel.DataItem.StoryAssetId2);
            AddComponent(HomePageDataModel.DataItem.StoryTitle3, HomePageDataModel.DataItem.Story3, HomePageDataModel.DataItem.StoryAssetId3);
            AddComponent(HomePageDataModel.DataItem.StoryTitle4, HomePageDataModel.DataItem.Story4, HomePageDataModel.DataItem.StoryAssetId4);
        }

        public HomeCampaignDetailViewModel(HomepageItemModel item) : base()
        {
            Title = TextResources.LblHomeCampaignDetails;
            Components = new ObservableCollection<HomePageItemDetailViewModel>();
            // The campaign's HeaderTitle serves as the Id of the wrapping data model.
            HomePageDataModel = new HomePageDataModel
            {
                Id = item.HeaderTitle,
                DataItem = item
            };

            // The horizontal asset is preferred and the vertical one is used only when it is null.
            // Because the method is async void, the constructor continues at its first await, so
            // the components below are added before the header image has resolved.
            LoadHeaderAsset(item?.HorizontalAssetId ?? item?.VerticalAssetId);

            AddComponent(HomePageDataModel.DataItem.StoryTitle1, HomePageDataModel.DataItem.Story1, HomePageDataModel.DataItem.StoryAssetId1);
            AddComponent(HomePageDataModel.DataItem.StoryTitle2, HomePageDataModel.DataItem.Story2, HomePageDataModel.DataItem.StoryAssetId2);
            AddComponent(HomePageDataModel.DataItem.StoryTitle3, HomePageDataModel.DataItem.Story3, HomePageDataModel.DataItem.StoryAssetId3);
            AddComponent(HomePageDataModel.DataItem.StoryTitle4, HomePageDataModel.DataItem.Story4, HomePageDataModel.DataItem.StoryAssetId4);
        }

        private async void LoadHeaderAsset(int? assetId)
        {
            // Starts empty so that, without an asset id, Image becomes an empty string rather than
            // null.
            string asset = string.Empty;

            try
            {
                using (UserDialogs.Instance.Loading(TextResources.LblLoading))
                {
                    if (assetId.HasValue)
                    {
                        asset = await AssetRepository.GetHomePageUriById(assetId.Value);
                    }

                    // Turns the plain image name into its ".S" variant, for example "banner.jpg"
                    // becomes "banner.S.jpg".
                    HomePageDataModel.Image = asset.Replace(".jpg", ".S.jpg");
                }
            }
            catch (Exception)
            {
            }

            // Runs even after an exception. HeaderImage then takes whatever Image held before,
            // which for a newly wrapped item is its initial value.
            HeaderImage = HomePageDataModel.Image;
        }

        private void AddComponent(string title, string story, int? assetId)
        {
            // A slot is kept if any one of the three parts is present. For example, a null title
            // and null story with asset id 7 still adds a component, while a slot with all three
            // missing is skipped.
            if (!string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(story) || assetId != null)
            {
                Components.Add(new HomePageItemDetailViewModel(HomePageDataModel, title, story, assetId));
            }
        }
    }
}
