/*
 * Popup page for choosing product groups, bound to a ProductGroupViewModel. The constructor
 * snapshots each group's selection state. Cancel restores that snapshot into the view model. OK
 * rebuilds the view model's selected list. Each path raises its own callback event before closing
 * the popup. Tapping a row toggles one group, the header checkbox sets every group, and the picker
 * re-sorts the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Jalvifen.Model.Sync;
using Jalvifen.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductGroupPage
    {
        public ProductGroupViewModel _productGroupViewModel;

        public List<ProductGroupModel> saveProductGroupModels;

        public event EventHandler<ProductGroupViewModel> CancelCallBackEvent;

        public event EventHandler ConfirmCallBackEvent;

        public ProductGroupPage()
        {
            InitializeComponent();
        }

        public ProductGroupPage(ProductGroupViewModel productGroupViewModel) : this()
        {
            _productGroupViewModel = productGroupViewModel;
            BindingContext = productGroupViewModel;
            // The snapshot holds new objects copied field by field, so toggling items in the popup
            // cannot alter it.
            saveProductGroupModels = new List<ProductGroupModel>();

            foreach (var item in productGroupViewModel.ProductGroups)
            {
                saveProductGroupModels.Add(new ProductGroupModel
                {
                    Id = item.Id,
                    Name = item.Name,
                    IsSelected = item.IsSelected
                });
            }

            BindingContext = productGroupViewModel;
        }

        public ProductGroupViewModel ViewModel => BindingContext as ProductGroupViewModel;

        private async void OnCancelButtonClicked(object sender, EventArgs e)
        {
            // Fresh copies are built again rather than reusing the snapshot objects, which keeps
            // the snapshot unchanged if this cancel path runs more than once. The view model
            // receives a new collection instance.
            _productGroupViewModel.ProductGroups = new ObservableCollection<ProductGroupModel>(
                saveProductGroupModels.Select(item => new ProductGroupModel
                {
                    Id = item.Id,
                    Name = item.Name,
                    IsSelected = item.IsSelected
                }));

            CancelCallBackEvent?.Invoke(this, _productGroupViewModel);
            await PopupNavigation.Instance.PopAsync();
        }

        private async void OnOKButtonClicked(object sender, EventArgs e)
        {
            // Cleared first so confirming again does not add the same groups twice.
            ViewModel.selectedProductGroups.Clear();
            for (int i = 0; i < ViewModel.ProductGroups.Count; i++)
            {
                if (ViewModel.ProductGroups[i].IsSelected)
                {
                    ViewModel.selectedProductGroups.Add(ViewModel.ProductGroups[i]);
                    _productGroupViewModel.ProductGroups[i].IsSelected = true;
                }
            }

            ConfirmCallBackEvent?.Invoke(this, EventArgs.Empty);
            await PopupNavigation.Instance.PopAsync();
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var selectedItem = e.Item as ProductGroupModel;
                // If the tapped item is not a ProductGroupModel, the cast yields null and the
                // resulting exception goes to App.HandleException.
                selectedItem.IsSelected = !selectedItem.IsSelected;
            }
            catch (System.Exception err)
            {
                App.HandleException(err, true);
            }
        }

        private void SortCollection(object sender, EventArgs e)
        {
            Picker pickerSort = (Picker) sender;
            // The picker index is stored before Sort so the sort uses the newly chosen order.
            ViewModel.SelectedSort = pickerSort.SelectedIndex;
            ViewModel.Sort();
        }

        private void AwesomeCheckbox_IsCheckedChanged(object sender, TappedEventArgs e)
        {
            // The tap parameter's text is parsed as a boolean; for example, "True" selects every
            // group and "False" clears them all.
            var newState = bool.Parse(e.Parameter.ToString());

            foreach (var item in ViewModel.ProductGroups)
            {
                item.IsSelected = newState;
            }
        }
    }
}
