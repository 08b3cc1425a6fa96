/*
 * Gives popup view models a close command that pops the current popup unless CanClosePopup has
 * been set to false.
 */
using System.Windows.Input;
using Jalvifen.Utils;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public abstract class BasePopupViewModel : BaseViewModel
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

        /// <summary>
        /// Closing is allowed by default; a derived model can clear the flag to keep the popup
        /// open.
        /// </summary>
        protected BasePopupViewModel() => CanClosePopup = true;
    }
}
