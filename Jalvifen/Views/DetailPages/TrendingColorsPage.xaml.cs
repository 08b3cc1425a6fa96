/*
 * Lists trending colours from TrendingColorsViewModel and loads them on appearance only while its
 * list is empty. A tapped colour is matched through ColorMatchRepository, and the result goes out
 * in TrendingColorConfirmEvent with the colour's hex string and its channels.
 */
using System;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.DetailPages
{
    /// <summary>
    /// Lists the trending colours; a tapped colour is matched against the products like a picked
    /// one.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrendingColorsPage : ContentPage
    {
        public event EventHandler<ColorPickedEventsArgs> TrendingColorConfirmEvent;

        TrendingColorsViewModel ViewModel => BindingContext as TrendingColorsViewModel;

        public TrendingColorsPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Loading only when the list is empty means that returning to the page keeps the
            // colours already loaded.
            if (ViewModel.Items.Count == 0)
                await ViewModel.ExecuteLoadItemsCommand();
        }

        private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var color = (TrendingColorsModel)e.Item;
                var matches = await ColorMatchRepository.GetMatches(color.RValue, color.GValue, color.BValue, 100);
                // The hex string is "#FF" followed by two upper-case digits per channel, so R 255,
                // G 128, B 0 gives "#FFFF8000".
                TrendingColorConfirmEvent?.Invoke(this, new ColorPickedEventsArgs(matches,
                    $"#FF{color.RValue:X2}{color.GValue:X2}{color.BValue:X2}", color.RValue, color.GValue, color.BValue));
            }
            catch (Exception ex)
            {
                // A failed lookup is reported through App.HandleException and raises no event.
                App.HandleException(ex, true);
            }
        }
    }
}
