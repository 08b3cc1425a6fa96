/*
 * Holds an image's bytes in a popup view model, shows a preview built from them, and on save
 * writes them to a timestamped PNG file through the platform file manager before closing all
 * popups. Assigning the bytes also replaces the preview source, so the two stay in step. Save
 * shows a loading dialog around the write, reports the file name in a short toast and passes any
 * failure to the app's exception handler.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Jalvifen.Services.Service;
using Jalvifen.Utils;
using Jalvifen.Utils.Interfaces;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class SaveImageViewModel : BasePopupViewModel
    {
        public byte[] ImageBytes
        {
            get => GetValue<byte[]>();
            set { 
                SetValue(value);
                // Source is rebuilt on every assignment, so set ImageBytes rather than Source to
                // keep the preview matching the bytes that get saved.
                Source = BaseService.GetImageSource(value);
            }
        }

        public ImageSource Source
        {
            get => GetValue<ImageSource>();
            set => SetValue(value);
        }

        ICommand _saveCommand;
        /// <summary>
        /// Created on first read; later reads return the same command instance.
        /// </summary>
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new Command(async () => await Save()));

        ICommand _cancelCommand;
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new Command(async () =>
        {
            await NavigationService.PopAllPopupAsync();
        }));

        public SaveImageViewModel()
        {
            Title = TextResources.LblSaveImage;
        }

        private async Task Save()
        {
            try
            {
                // Disposing the handle at the end of the using block hides the loading dialog,
                // including when SaveImage throws.
                using (UserDialogs.Instance.Loading(TextResources.LblSavingImage))
                {
                    // Local time to the second on the 24-hour clock, with dashes as file names
                    // take no colons, so only two saves within one second produce the same name.
                    var filename = DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss") + $"_jalvifen.png";

                    await SaveImage(filename);

                    UserDialogs.Instance.Toast(filename + " " + TextResources.LblImageSaved, TimeSpan.FromSeconds(2));
                    // Popups close only after a successful write; an exception skips this line and
                    // leaves the popup open.
                    await NavigationService.PopAllPopupAsync();
                }
            }
            catch (Exception ex)
            {
                App.HandleException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task SaveImage(string filename)
        {
            // The file manager is resolved at call time and writes ImageBytes as they are at that
            // moment.
            await DependencyService.Get<IFileManager>().SaveImage(ImageBytes, filename);
        }
    }
}
