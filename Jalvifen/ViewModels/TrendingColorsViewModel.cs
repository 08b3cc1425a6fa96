/*
 * Loads all trending color entries from the repository into Items, then sets each entry's Url from
 * an asset URI looked up by its AssetId. IsBusy makes overlapping runs return at once, errors go
 * to App.HandleException, and the finally block resets IsBusy.
 */
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Jalvifen.ViewModels
{
    public class TrendingColorsViewModel : BaseViewModel
    {
        public ObservableCollection<TrendingColorsModel> Items
        {
            get => GetValue<ObservableCollection<TrendingColorsModel>>();
            set => SetValue(value);
        }
        
        public Command LoadItemsCommand { get; set; }

        public TrendingColorsViewModel()
        {
            Title = TextResources.LblTrendingColors;
            Items = new ObservableCollection<TrendingColorsModel>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        public async Task ExecuteLoadItemsCommand()
        {
            // A call made while a load is running does nothing and does not queue another load.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                var collection = await TrendingColorsRepository.GetAll();
                // Items is replaced with a new collection before any Url is filled in; the lookups
                // then run one at a time, so the entries can show before their images have a Url.
                Items = new ObservableCollection<TrendingColorsModel>(collection);
                foreach (var item in Items)
                {
                    item.Url = await AssetRepository.GetTrendingColorUriById(item.AssetId);
                }
            }
            catch (Exception ex)
            {
                App.HandleException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
