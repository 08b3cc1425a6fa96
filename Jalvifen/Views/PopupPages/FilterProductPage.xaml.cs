/*
 * Lets the user filter a product result list by availability months, product groups and colour.
 * The constructor copies the current SearchFilter into two child view models and into the page's
 * view model. Each tap opens a child popup that shares one of those view models. Confirm callbacks
 * write the choice back into the shared SearchFilter and refresh the result count, while cancel
 * callbacks copy selection flags back by position. OK raises ConfirmFilterEvent and closes the
 * popup.
 */
using System;
using System.Linq;
using Jalvifen.Model;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Jalvifen.Model.Sync;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.PopupPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FilterProductPage
	{
		AvailabilityViewModel availabilityViewModel;
		ProductGroupViewModel productGroupViewModel;

		private SearchResultViewModel _searchResultViewModel;

		//QUI SONO CONTENTI I FILTRI SELEZIONATI
		private SearchFilter _searchFilter;

		public event EventHandler ConfirmFilterEvent;

        /// <summary>
        /// Returns null unless BindingContext is a FilterProductViewModel, and every use below
        /// dereferences it without a check, so the XAML must set that context before the
        /// constructor touches it.
        /// </summary>
        private FilterProductViewModel ViewModel => BindingContext as FilterProductViewModel;

		//POPUP PAGE, CHE DA MODELLO HA IL FILTROPRODUCTVIEWMODEL
		public FilterProductPage(SearchResultViewModel searchResultViewModel, SearchFilter searchFilter)
		{
			InitializeComponent();
			Utils.SymetecHelper.TrackEvent("screenViewed.filterProductPopup", null);

			// --------  SET DEI FILTRI DA searchfilter
            availabilityViewModel = new AvailabilityViewModel();
            productGroupViewModel = new ProductGroupViewModel();

            if (searchFilter.AvailabilitySearch != null)
            {
				// The months are replaced rather than merged, so the shared view model reflects
				// the saved filter exactly.
				availabilityViewModel.Months.Clear();
                searchFilter.AvailabilitySearch.ForEach(x => availabilityViewModel.Months.Add(x));

                ViewModel.SelectedMonths = availabilityViewModel.GetSelectedMonths();
            }

            if (searchFilter.ProductGroupSearch != null)
            {
                ViewModel.SelectedProductGroups = searchFilter.GetSelectedProductGroups(TextResources.LblGroupsSelected);
            }

			_searchResultViewModel = searchResultViewModel;

			_searchFilter = searchFilter;

			ViewModel.Page = this;

            ViewModel.ResultCount = searchResultViewModel.ProductModels.Count;

            if (_searchFilter.ColorSearch != null)
			{
				// The colour is formatted as ARGB hex with full alpha; for example R=255, G=128,
				// B=0 gives "#FFFF8000", because each X2 pads to two uppercase digits.
				ViewModel.SelectedColor = $"#FF{_searchFilter.ColorSearch.Red:X2}{_searchFilter.ColorSearch.Green:X2}{_searchFilter.ColorSearch.Blue:X2}";
			}
		}

		void Erase_Clicked(object sender, EventArgs e)
		{
		}

		public async void ProductGroup_Search_Tapped(object sender, EventArgs e)
		{
			if (_searchFilter.ProductGroupSearch != null)
			{
				// The join on Id copies the saved selection flags onto the groups the picker
				// shows; shown groups with no matching Id keep their current flag.
				foreach (var item in _searchFilter.ProductGroupSearch.Join(productGroupViewModel.ProductGroups,
																		  filterGroup => filterGroup.Id,
																		  shownGroup => shownGroup.Id,
																		  (filterGroup, shownGroup) => new { filterGroup, shownGroup }))
				{
					item.shownGroup.IsSelected = item.filterGroup.IsSelected;
				}
			}

			var page = new ProductGroupPage(productGroupViewModel);

			await NavigationService.PushPopupAsync(page);

			// The handlers are attached only after the push has been awaited.
			page.CancelCallBackEvent += CancelProductGroupCallBack;

			page.ConfirmCallBackEvent += ConfirmProductGroupCallBack;
		}

		public async void Availability_Search_Tapped(object sender, EventArgs e)
		{
			try
			{
                var pagina = new AvailabilityPage(availabilityViewModel);

				await NavigationService.PushPopupAsync(pagina);

				pagina.CancelCallBackEvent += CancelCallBack;

				pagina.ConfirmCallBackEvent += ConfirmCallBack;
			}
			catch (Exception ex)
			{
				Device.BeginInvokeOnMainThread(() => App.HandleException(ex, true));
			}
		}

		public async void Color_Search_Tapped(object sender, EventArgs e)
		{
			try
			{
				// On Android this page is only hidden, so it stays on the popup stack. Elsewhere
				// it is removed, and SetSelectedColor later restores it the matching way.
				if (Device.RuntimePlatform == Device.Android)
				{
					IsVisible = false;
				}
				else
				{
					await NavigationService.RemovePopupAsync(this);
				}

				var colorPage = new ColorsPage();

				colorPage.ColorSelect += SetSelectedColor;

				await NavigationService.PushPopupAsync(colorPage);
			}
			catch (Exception ex)
			{
				Device.BeginInvokeOnMainThread(() => App.HandleException(ex, true));
			}
		}

		void CancelCallBack(object sender, AvailabilityViewModel e)
		{
			// The flags are copied by index, so both lists must be in the same order, and e.Months
			// must be no longer than availabilityViewModel.Months.
			for (int i = 0; i < e.Months.Count; i++)
			{
				availabilityViewModel.Months[i].IsSelected = e.Months[i].IsSelected;
			}
		}

		void CancelProductGroupCallBack(object sender, ProductGroupViewModel e)
		{
			for (int i = 0; i < e.ProductGroups.Count; i++)
			{
				// The same index-based copy applies here, with the same ordering and length
				// requirements for ProductGroups.
				productGroupViewModel.ProductGroups[i].IsSelected = e.ProductGroups[i].IsSelected;
			}
		}

		async void ConfirmCallBack(object sender, EventArgs e)
		{
			_searchFilter.AvailabilitySearch = availabilityViewModel.Months.ToList();

            ViewModel.SelectedMonths = availabilityViewModel.GetSelectedMonths();

			// The filter is updated before Refresh runs, so the returned count reflects the new
			// months.
			ViewModel.ResultCount = await _searchResultViewModel.Refresh(false);
		}

		async void ConfirmProductGroupCallBack(object sender, EventArgs e)
		{
			ViewModel.SelectedProductGroups = productGroupViewModel.GetSelectedProductGroups();

			// The saved filter now holds the view model's selectedProductGroups list.
			_searchFilter.ProductGroupSearch = productGroupViewModel.selectedProductGroups;

            ViewModel.ResultCount = await _searchResultViewModel.Refresh(false);
		}

		async void SetSelectedColor(object sender, ColorPickedEventsArgs e)
		{
			_searchFilter.ColorSearch = new ColorSearchRGB
			{
				Red = e.R,
				Green = e.G,
				Blue = e.B
			};

			ViewModel.SelectedColor = $"#FF{_searchFilter.ColorSearch.Red:X2}{_searchFilter.ColorSearch.Green:X2}{_searchFilter.ColorSearch.Blue:X2}";

			await NavigationService.PopAsync();

			// This undoes whichever hiding step Color_Search_Tapped took for the current platform.
			if (Device.RuntimePlatform == Device.Android)
			{
				IsVisible = true;
			}
			else
			{
				await NavigationService.PushPopupAsync(this);
			}

            // The refresh happens after the page is back, so the displayed count reflects the new
            // colour.
            ViewModel.ResultCount = await _searchResultViewModel.Refresh(false);
		}

		// Invoked when the Cancel button is clicked.
		async void OnCancelButtonClicked(object sender, EventArgs e)
		{
			await NavigationService.PopPopupAsync();
		}

		// Invoked when the OK button is clicked.
		async void OnOKButtonClicked(object sender, EventArgs e)
		{
			// Subscribers run before the popup closes; nothing is raised if none are attached.
			ConfirmFilterEvent?.Invoke(this, EventArgs.Empty);
			await NavigationService.PopPopupAsync();
		}
	}
}
