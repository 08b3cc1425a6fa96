/*
 * Drives a popup menu of four ways to pick a color: an on-screen picker, the camera, the gallery
 * and trending colors. Each option closes popups, opens a page and subscribes ColorEvent to that
 * page's confirm event. A confirmed color is therefore passed on through this view model's
 * ColorSelected, with the view model as sender. Camera and gallery photos are read fully into
 * bytes before the picker page is built from them.
 */
using System;
using Xamarin.Forms;
using Jalvifen;
using Jalvifen.Services;
using Jalvifen.Utils;
using Jalvifen.Utils.Enums;
using Jalvifen.Model;
using Jalvifen.Views.DetailPages;
using Jalvifen.Model.Sync;
using System.Collections.ObjectModel;
using Plugin.Permissions.Abstractions;

using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using MenuItem = Jalvifen.Utils.MenuItem;

namespace Jalvifen.ViewModels
{
    public class ColorsViewModel : BasePopupViewModel
    {
        /// <summary>
        /// Bound menu entries; each MenuItem pairs a label and icon with the method it runs when
        /// chosen.
        /// </summary>
        public ObservableCollection<IMenuItem> Items { get; }
        public EventHandler<ColorPickedEventsArgs> ColorSelected;

        public ColorsViewModel()
        {
            Title = TextResources.LblColorPicker;
            Items = new ObservableCollection<IMenuItem>
            {
                new MenuItem(TextResources.LblColorPicker, OpenPicker) { Icon = "icon_picker.png" },
                new MenuItem(TextResources.LblCameraPicker, OpenCamera) { Icon = "icon_camera.png" },
                new MenuItem(TextResources.LblGallery, OpenGallery) { Icon = "icon_gallery.png" },
                new MenuItem(TextResources.LblTrending, OpenTrendingColors) { Icon = "icon_trending.png" }
            };
        }

        /// <summary>
        /// Only the top popup is closed here, whereas the other options close all popups.
        /// </summary>
        async void OpenPicker()
        {
            await NavigationService.PopPopupAsync();
            var pickerPage = new ColorPickerPage(ColorPickerVariant.Picker);
            pickerPage.ColorConfirmEvent += ColorEvent;
            await NavigationService.PushAsync(pickerPage);

        }

        void ColorEvent(object sender, ColorPickedEventsArgs colorPickedEventsArgs)
        {
            ColorSelected?.Invoke(this, colorPickedEventsArgs);
        }

        /// <summary>
        /// Initialize must run before IsPickPhotoSupported is read. Popups close only once picking
        /// is known to be supported, and a null file means no photo was picked, so no page opens.
        /// </summary>
        async void OpenGallery()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DialogService.DisplayAlert(TextResources.LblError, TextResources.ErrNoGallery, TextResources.BtnOk);
                return;
            }
            await NavigationService.PopAllPopupAsync();

            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());
            if (file == null)
                return;



            var stream = file.GetStream();
            var imageBytes = ColorPickerViewModel.ReadImageStreamFully(stream);
            var pickerPage = new ColorPickerPage(ColorPickerVariant.Gallery, imageBytes);
            pickerPage.ColorConfirmEvent += ColorEvent;
            await NavigationService.PushAsync(pickerPage);
        }

        /// <summary>
        /// On iOS this goes straight to OpenCameraNative without the permission plugin. Elsewhere
        /// the camera permission is requested when not yet granted. If it is still not granted, or
        /// the result has no camera entry, the method ends without any message.
        /// </summary>
        async void OpenCamera()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                OpenCameraNative();
                return;
            }

            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (status != PermissionStatus.Granted)
            {
                var permissionResults = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                if (permissionResults.ContainsKey(Permission.Camera))
                {
                    status = permissionResults[Permission.Camera];
                }

                if (status == PermissionStatus.Granted)
                {
                    OpenCameraNative();
                }
            }
            else
            {
                OpenCameraNative();
            }
        }

        /// <summary>
        /// Checks for a camera before closing popups, so the error alert appears over the menu.
        /// Photos are taken at medium size and compression quality 64, and saved to the album
        /// according to the user setting. A MediaPermissionException offers to open the app
        /// settings.
        /// </summary>
        async void OpenCameraNative()
        {

            if (!CrossMedia.Current.IsCameraAvailable)
            {
                await DialogService.DisplayAlert(TextResources.LblError, TextResources.ErrNoCamera, TextResources.BtnOk);
                return;
            }
            await NavigationService.PopAllPopupAsync();
            try
            {
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    SaveToAlbum = Settings.User.AppSettings.SaveImages,
                    CompressionQuality = 64,
                    PhotoSize = PhotoSize.Medium
                });
                if (file == null)
                    return;


                var stream = file.GetStream();
                var imageBytes = ColorPickerViewModel.ReadImageStreamFully(stream);
                var pickerPage = new ColorPickerPage(ColorPickerVariant.Camera, imageBytes);
                pickerPage.ColorConfirmEvent += ColorEvent;
                await NavigationService.PushAsync(pickerPage);
            }
            catch (MediaPermissionException)
            {
                var confirm = await DialogService.DisplayAlert(TextResources.LblError, TextResources.ErrCameraPermission, TextResources.BtnOk, TextResources.BtnCancel);
                if (confirm)
                    CrossPermissions.Current.OpenAppSettings();
            }
        }

        /// <summary>
        /// Same hand-off as the other options, but the trending page raises its own confirm event.
        /// </summary>
        async void OpenTrendingColors()
        {
            await NavigationService.PopAllPopupAsync();

            var trendPage = new TrendingColorsPage();
            trendPage.TrendingColorConfirmEvent += ColorEvent;
            await NavigationService.PushAsync(trendPage);
        }
    }
}
