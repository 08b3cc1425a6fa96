/*
 * Drives the popup that adds a product to one of the user's lists, reusing the list loading
 * inherited from ListsViewModel. The product id is given either through the constructor or through
 * Init(int), and only Init(int) also starts loading the lists.
 */
using System.Windows.Input;
using Jalvifen.Utils;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class AddProductToListViewModel : ListsViewModel
    {
        private ICommand _closeCommand;

        public bool CanClosePopup
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new Command(async () =>
        {
            if (CanClosePopup)
                await NavigationService.PopPopupAsync();
        }));

        public int ProductId { get; private set; }

        /// <summary>
        /// Chains to the parameterless constructor so the title and close flag are set before
        /// ProductId is stored.
        /// </summary>
        public AddProductToListViewModel(int productId) : this() => ProductId = productId;

        public AddProductToListViewModel()
        {
            Title = TextResources.LblAddProductToList;
            CanClosePopup = true;
        }

        /// <summary>
        /// ProductId is set before loading starts; being async void, callers cannot await the load
        /// or observe its exceptions.
        /// </summary>
        public async void Init(int productId)
        {
            ProductId = productId;
            Init();
        }

        private async void Init() => await ExecuteLoadItemsCommand();
    }
}
