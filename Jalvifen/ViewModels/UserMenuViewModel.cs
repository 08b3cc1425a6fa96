/*
 * Builds the settings popup's menu and the account actions behind it. The constructor loads the
 * profile picture and fills Items with seven entries: about, account, settings, logout, sync, full
 * sync and the privacy statement. Logout and FullSync are static, so they can be called without a
 * menu instance. Both remove the local database after the user confirms. Logout also resets the
 * badge and the stored login, then resets the app.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using Acr.UserDialogs;
using Com.Symetec;
using Jalvifen.Database.Repository;
using Jalvifen.Services;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Jalvifen.Utils.Push;
using Jalvifen.Views;
using Jalvifen.Views.DetailPages;
using Xamarin.Essentials;
using Xamarin.Forms;
using MenuItem = Jalvifen.Utils.MenuItem;

namespace Jalvifen.ViewModels
{
    public class UserMenuViewModel : BasePopupViewModel
    {
        public ImageSource ProfilePicture
        {
            get => GetValue<ImageSource>();
            set => SetValue(value);
        }

        public ObservableCollection<IMenuItem> Items { get; }

        public void ReloadProfilePicture()
        {
            try
            {
                // The placeholder icon is set first, so it stays when there are no picture bytes
                // or when decoding throws.
                ProfilePicture = "icon_user.png";
                if (!string.IsNullOrEmpty(User.PictureBytes))
                {
                    // The stream factory converts the stored picture with GetBytes each time the
                    // image source opens it.
                    ProfilePicture = ImageSource.FromStream(() => new MemoryStream(User.PictureBytes.GetBytes()));
                }
            }
            catch (Exception exception)
            {
                App.HandleException(exception);
            }
        }

        public UserMenuViewModel()
        {
            ReloadProfilePicture();

            Title = TextResources.LblSettings;
            Items = new ObservableCollection<IMenuItem>
            {
                new MenuItem(TextResources.LblAbout, OpenAbout)
                {
                    Icon = "icon_info.png"
                },
                new MenuItem(TextResources.LblAccount, OpenAccount)
                {
                    Icon = "icon_user.png"
                },
                new MenuItem(TextResources.LblSettings, OpenSettings)
                {
                    Icon = "icon_cog.png"
                },
                new MenuItem(TextResources.LblLogout, () =>
                    {
                        Logout();
                    })
                {
                    Icon = "icon_signout.png"
                },
                new MenuItem(TextResources.LblSync, async () => { await CheckForUpdates(); })
                {
                    Icon = "icon_refresh.png"
                },
                new MenuItem(TextResources.LblFullSync, FullSync)
                {
                    Icon = "icon_refresh.png"
                },
                new MenuItem(TextResources.LblPrivacyStatement, () =>
                {
                    PrivacyStatementCommand.Execute(null);
                })
                {
                    Icon = "icon_privacy.png"
                }
            };
        }

        /// <summary>
        /// Each read of this property creates a new Command that pushes the privacy policy page.
        /// </summary>
        public ICommand PrivacyStatementCommand => new Command(async () =>
        {
            await NavigationService.PushAsync(new PrivacyPolicyPage());
        });

        /// <summary>
        /// Callers cannot await this method; it returns as soon as the confirmation dialog is
        /// awaited.
        /// </summary>
        public static async void FullSync()
        {
            var synchronize = await DialogService.DisplayAlert(TextResources.LblFullSync, TextResources.LblFullSyncConfirm,
                TextResources.BtnOk, TextResources.BtnCancel);

            if (synchronize == false) return;
            var updatedUser = Settings.User;
            // Clearing the last sync time before the database is removed means CheckForUpdates
            // starts with no earlier sync point.
            updatedUser.LastSyncDateTime = null;
            Settings.Save(updatedUser);
            await BaseRepository.RemoveDatabase();
            await CheckForUpdates();

        }

        /// <summary>
        /// Passing false skips the confirmation dialog and logs out at once.
        /// </summary>
        public static async void Logout(bool promptLogoutWindow = true)
        {
            if (promptLogoutWindow)
            {
                var logout = await DialogService.DisplayAlert(TextResources.LblLogout, TextResources.LblLogoutConfirm,
                    TextResources.BtnOk, TextResources.BtnCancel);

                if (logout == false) return;
            }

            // Local data and the badge are cleared before the stored login is removed. Popups are
            // closed, and the app is reset last.
            await BaseRepository.RemoveDatabase();
            await CampaignPushNotification.SetBadge(0);
            Settings.Logout();

            await NavigationService.PopAllPopupAsync();
            UserDialogs.Instance.Toast(TextResources.LblLoggedout, TimeSpan.FromSeconds(1));
            App.Instance.Reset();
        }

        private async void OpenAccount()
        {
            await NavigationService.PopAllPopupAsync();
            await NavigationService.PushAsync(new AccountPage());
        }

        private async void OpenAbout()
        {
            await NavigationService.PopAllPopupAsync();
            await NavigationService.PushAsync(new AboutPage());
        }
        private async void OpenSettings()
        {
            await NavigationService.PopAllPopupAsync();
            // iOS gets its own settings page, and every other platform gets the Android page.
            if (Device.RuntimePlatform == Device.iOS)
            {
                await NavigationService.PushAsync(new SettingsPageiOS());
            } else
            {
                await NavigationService.PushAsync(new SettingsPageAndroid());
            }
        }
    }
}
