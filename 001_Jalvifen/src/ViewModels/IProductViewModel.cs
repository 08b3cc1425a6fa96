using System.Collections.ObjectModel;

namespace Jalvifen.ViewModels
{
    /// <summary>
    /// A view model that lists products and keeps one detail view model per product.
    /// </summary>
    public interface IProductViewModel
    {
        ObservableCollection<ProductDetailViewModel> DetailViewModels { get; }
        int SelectedIndex { get; set; }
        void LoadDetails(bool clearPassedModels);
        void SetSelectedIndex(int index);
    }
}
