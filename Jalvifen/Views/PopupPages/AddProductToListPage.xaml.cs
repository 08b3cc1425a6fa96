using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Utils.Converters;
using Jalvifen.ViewModels;

namespace Jalvifen.Views.PopupPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddProductToListPage : PopupPage
	{
		public event EventHandler<List<int>> ListItemEvent;
		AddProductToListViewModel ViewModel => BindingContext as AddProductToListViewModel;

		public List<int> SelectedListIds { get; set; } = new List<int>();

		// The lists whose stored tick has been read, once each.
		readonly HashSet<UserListModel> _readLists = new HashSet<UserListModel>();

		public AddProductToListPage(int productId)
		{
			InitializeComponent();
			// The XAML sets the view model as BindingContext, so it exists once
			// InitializeComponent has run.
			ViewModel.Init(productId);
		}

		private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				UserListModel item = e.Item as UserListModel;
				// Flips the same flag the checkbox binds to.
				item.IsSelected = !item.IsSelected;
			}
			catch (Exception ex)
			{
				App.HandleException(ex, true);
			}
		}

		private async void OnCancelButtonClicked(object sender, EventArgs e)
		{
			await PopupNavigation.Instance.PopAsync();
		}

		private async void OnOKButtonClicked(object sender, EventArgs e)
		{
			SelectedListIds = ViewModel.Items
				.Where(s => s.IsSelected)
				.Select(t => t.Id)
				.ToList();
			
			// Subscribers get the ids before the popup closes; an empty list means nothing is
			// ticked.
			ListItemEvent?.Invoke(this, SelectedListIds);
			await PopupNavigation.Instance.PopAsync();
		}

		private async void ViewCell_BindingContextChanged(object sender, EventArgs e)
		{
			var productList = ((ViewCell)sender).BindingContext as UserListModel;
			// Runs each time a cell gets an item, including when a recycled cell is rebound or a
			// cell is cleared; the stored tick is read only the first time a list is shown, so a
			// rebound cell keeps the user's toggle.
			if (productList == null || !_readLists.Add(productList))
				return;
			productList.IsSelected = await UserListProductRepository.IsInList(ViewModel.ProductId, productList.Id);
		}
	}
}
