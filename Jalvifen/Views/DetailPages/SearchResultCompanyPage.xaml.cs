/*
 * Shows company search results, building its view model from a SearchViewModel, optionally with a
 * ready company list, and registering itself as that view model's page. Each time it appears it
 * logs a tracking event, named after the filter's company type when one is set. Confirming the
 * filter popup refreshes the view model, and the picker stores a sort index before sorting.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Jalvifen.Views.PopupPages;

namespace Jalvifen.Views.DetailPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchResultCompanyPage : ContentPage
	{
		public SearchResultCompanyViewModel ViewModel => BindingContext as SearchResultCompanyViewModel;

		/// <summary>
		/// The parameterless constructor keeps this empty filter; the others replace it with the
		/// search view model's filter object.
		/// </summary>
		private SearchFilter _searchFilter = new SearchFilter();

		public SearchResultCompanyPage()
		{
			InitializeComponent();
		}

		async void ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				(e.Item as ITypedMenuItem).Navigate();
			}
			catch (Exception ex)
			{
				App.HandleException(ex, true);
			}
		}

		public SearchResultCompanyPage(SearchViewModel searchViewModel, List<CompanyModel> companies)
		{
			InitializeComponent();

			BindingContext = new SearchResultCompanyViewModel(searchViewModel, companies);
			_searchFilter = searchViewModel.SearchFilter;
			// ViewModel reads BindingContext, so this must follow the assignment above.
			ViewModel.Page = this;
		}

		public SearchResultCompanyPage(SearchViewModel searchViewModel)
		{
			InitializeComponent();

			BindingContext = new SearchResultCompanyViewModel(searchViewModel);
			_searchFilter = searchViewModel.SearchFilter;
			ViewModel.Page = this;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			if (_searchFilter?.CompanyType != null)
			{
				// For a type whose ToString gives "Bank", the event is
				// "screenViewed.showMore.bank".
				SymetecHelper.TrackEvent("screenViewed.showMore." + _searchFilter?.CompanyType.ToString().ToLower());
			}
			else
			{
				SymetecHelper.TrackEvent("screenViewed.showMoreCompanies");
			}
		}

		async void Filter_Tapped(object sender, EventArgs e)
		{
			FilterCompanyPage pagina = new FilterCompanyPage(ViewModel, _searchFilter);
			await NavigationService.PushPopupAsync(pagina);
			// After the popup is pushed, its confirmation is routed to ConfirmFilter, which
			// refreshes the results.
			pagina.ConfirmFilterEvent += ConfirmFilter;
		}

		async void ConfirmFilter(object sender, EventArgs e)
		{
			await ViewModel.Refresh(true);
		}

		void SortCollection(object sender, EventArgs e)
		{
			ViewModel.SelectedSort = ((Picker)sender).SelectedIndex;
			ViewModel.Sort();
		}

	}
}
