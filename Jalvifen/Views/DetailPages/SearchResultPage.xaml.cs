/*
 * Shows search results through a SearchResultViewModel built from a SearchViewModel, and shares
 * that search's filter with the filter popup. Tapped items navigate themselves, confirming the
 * popup refreshes the view model, and the sort picker's index drives the view model's sorting.
 */
using System;
using Jalvifen.Model;
using Jalvifen.Services;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Jalvifen.Views.PopupPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchResultPage : ContentPage
    {
        public SearchResultViewModel ViewModel => BindingContext as SearchResultViewModel;

        private SearchFilter _searchFilter = new SearchFilter();

        public SearchResultPage()
        {
            InitializeComponent();
        }

        private async void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // An item that is not an ITypedMenuItem becomes null here, so the resulting
            // NullReferenceException goes to App.HandleException.
            try
            {
                (e.Item as ITypedMenuItem).Navigate();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        public SearchResultPage(SearchViewModel searchViewModel)
        {
            InitializeComponent();
            BindingContext = new SearchResultViewModel(searchViewModel);
            _searchFilter = searchViewModel.SearchFilter;

            // ViewModel reads BindingContext, so this only works after the binding context is set
            // above.
            ViewModel.Page = this;
            if (searchViewModel.SearchFilter.ColorSearch != null)
            {
                // Relevance is added only for color searches, so each other option's index is one
                // higher than in a plain search.
                pickerSort.Items.Insert(0, TextResources.LblSortRelevance);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SymetecHelper.TrackEvent("screenViewed.productSearchResult", null);
        }

        private async void Filter_Tapped(object sender, EventArgs e)
        {
            var pagina = new FilterProductPage(ViewModel,_searchFilter);
            await NavigationService.PushPopupAsync(pagina);
            pagina.ConfirmFilterEvent += ConfirmFilter;
        }

        private async void ConfirmFilter(object sender, EventArgs e)
        {
            await ViewModel.Refresh(true);
        }

        private void SortCollection(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            // The raw index is passed on, including -1 when nothing is selected.
            ViewModel.SelectedSort = picker.SelectedIndex;

            ViewModel.Sort();
        }
    }
}
