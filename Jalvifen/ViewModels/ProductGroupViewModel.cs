using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvifen.Database;
using Jalvifen.Model.Sync;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    /// <summary>
    /// Popup to tick product groups. The groups are read once; the search text only narrows the
    /// shown list, so ticks on hidden groups are kept.
    /// </summary>
    public class ProductGroupViewModel : BasePopupViewModel
    {
        readonly List<ProductGroupModel> _allProductGroups;

        public ObservableCollection<ProductGroupModel> ProductGroups
        {
            get => GetValue<ObservableCollection<ProductGroupModel>>();
            set => SetValue(value);
        }

        /// <summary>
        /// The ticked groups as of the last OK.
        /// </summary>
        public List<ProductGroupModel> selectedProductGroups = new List<ProductGroupModel>();

        public string Query
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public int SelectedSort
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public bool SelectAllChecked
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public ICommand RefreshCommand => new Command(() =>
        {
            // Cancel may have put copies in place, so their ticks are carried over first.
            foreach (var group in _allProductGroups)
                group.IsSelected = ProductGroups.FirstOrDefault(p => p.Id == group.Id)?.IsSelected ?? group.IsSelected;
            ProductGroups = new ObservableCollection<ProductGroupModel>(string.IsNullOrEmpty(Query)
                ? _allProductGroups
                : _allProductGroups.Where(p => p.Name?.ToLower().Contains(Query.ToLower()) ?? false));
            Sort();
        });

        public ICommand ToggleSelectAllCheckedCommand => new Command(() =>
        {
            SelectAllChecked = !SelectAllChecked;
            foreach (var item in ProductGroups)
                item.IsSelected = SelectAllChecked;
        });

        public ProductGroupViewModel()
        {
            Title = TextResources.LblProductGroups;
            _allProductGroups = Task.Run(() => ProductGroupRepository.Get()).Result;
            ProductGroups = new ObservableCollection<ProductGroupModel>(_allProductGroups);
        }

        public string GetSelectedProductGroups() => string.Format(TextResources.LblGroupsSelected, selectedProductGroups.Count);

        /// <summary>
        /// SelectedSort 0 sorts A-Z, 1 sorts Z-A.
        /// </summary>
        public void Sort()
        {
            ProductGroups = new ObservableCollection<ProductGroupModel>(SelectedSort == 1
                ? ProductGroups.OrderByDescending(p => p.Name)
                : ProductGroups.OrderBy(p => p.Name));
        }
    }
}
