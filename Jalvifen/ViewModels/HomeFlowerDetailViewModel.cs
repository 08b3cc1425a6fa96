/*
 * Shows a home-page flower entry along with the URIs of its four story assets. The constructor
 * resolves each slot's asset id into StoryAssetUri1 to StoryAssetUri4. It does this one slot after
 * another and blocks until all four lookups have finished. The parameterless constructor sets only
 * the title.
 */
using Jalvifen.Database.Repository;
using Jalvifen.ViewModels.Home;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvifen.ViewModels
{
    public class HomeFlowerDetailViewModel : BaseViewModel
    {
        public HomePageDataModel HomePageDataModel
        {
            get => GetValue<HomePageDataModel>();
            set => SetValue(value);
        }

        /// <summary>
        /// Holds the URI returned for slot 1's asset (StoryAssetId1 of the item). Slots 2 to 4 work
        /// the same way.
        /// </summary>
        public string StoryAssetUri1
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string StoryAssetUri2
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string StoryAssetUri3
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string StoryAssetUri4
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public HomeFlowerDetailViewModel() : base()
        {
            Title = TextResources.LblHomeFlowerDetails;
        }

        public HomeFlowerDetailViewModel(HomePageDataModel homePageDataModel) : base()
        {
            HomePageDataModel = homePageDataModel;
            Title = TextResources.LblHomeFlowerDetails;

            // Each WaitAll holds the constructor until that slot's lookup completes before the
            // next one starts, so the four lookups run one after another, not side by side.
            Task.WaitAll(Task.Run(async () =>
            {
                // GetValueOrDefault turns a missing id into 0, so a lookup still runs for an empty
                // slot, using id 0.
                StoryAssetUri1 = await AssetRepository.GetHomePageUriById(HomePageDataModel.DataItem.StoryAssetId1.GetValueOrDefault());
            }));

            Task.WaitAll(Task.Run(async () =>
            {
                StoryAssetUri2 = await AssetRepository.GetHomePageUriById(HomePageDataModel.DataItem.StoryAssetId2.GetValueOrDefault());
            }));

            Task.WaitAll(Task.Run(async () =>
            {
                StoryAssetUri3 = await AssetRepository.GetHomePageUriById(HomePageDataModel.DataItem.StoryAssetId3.GetValueOrDefault());
            }));

            Task.WaitAll(Task.Run(async () =>
            {
                StoryAssetUri4 = await AssetRepository.GetHomePageUriById(HomePageDataModel.DataItem.StoryAssetId4.GetValueOrDefault());
            }));
        }
    }
}
