/*
 * Binds settings switches to the AppSettings of the stored User and writes each change straight
 * into that object. The update, image and location switches each send an enabled or disabled
 * tracking event. Turning location on from off runs OnLocationSettingChanged, which on platforms
 * other than iOS asks for consent and the location permission, then starts the platform location
 * service or turns the switch back off. Turning location off stops the service and also clears
 * ServiceAlwaysRunning.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Jalvifen.Model;
using Jalvifen.Services;
using Jalvifen.Utils;
using Acr.UserDialogs;
using Jalvifen.Utils.Interfaces;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Read from Settings once, when the view model is built, so every setter below changes the
        /// AppSettings of that same instance.
        /// </summary>
        public override User User { get; } = Settings.User;
        public bool AutomaticallyUpdate
        {
            get => User.AppSettings.CheckForUpdates;
            set
            {
                User.AppSettings.CheckForUpdates = value;
                if (value)
                {
                    SymetecHelper.TrackEvent("settings.automaticallyUpdate.enabled",null);
                }
                else
                {
                    SymetecHelper.TrackEvent("settings.automaticallyUpdate.disabled",null);
                }
            }
        }

        public bool SaveImages
        {
            get => User.AppSettings.SaveImages;
            set
            {
                User.AppSettings.SaveImages = value;
                if (value)
                {
                    SymetecHelper.TrackEvent("settings.saveCapturedImages.enabled",null);
                }
                else
                {
                    SymetecHelper.TrackEvent("settings.saveCapturedImages.disabled",null);
                }
            }
        }

        public bool LocationActive
        {
            get => User.AppSettings.LocationActive;
            set
            {
                // The consent flow runs only on an off-to-on change. It is async void and returns
                // at its first await, so this setter goes on to store true before the user
                // answers, and the check on LocationActive there sees the new value.
                if (value && User.AppSettings.LocationActive == false)
                {
                    OnLocationSettingChanged();
                }

                if (value == false)
                {
                    DependencyService.Get<ILocationServiceHelper>().StopService();
                }

                // Always-running service mode is only kept while location is on.
                if (value == false)
                {
                    ServiceAlwaysRunning = false;
                }
                User.AppSettings.LocationActive = value;
                if (value)
                {
                    SymetecHelper.TrackEvent("settings.locationSettingChanged.enabled",null);
                }
                else
                {
                    SymetecHelper.TrackEvent("settings.locationSettingChanged.disabled",null);
                }
                // Raised by hand because the value lives in AppSettings, not in SetValue storage;
                // this also updates the switch when the consent flow sets it back to false.
                OnPropertyChanged(nameof(LocationActive));
            }
        }
        
        public bool ServiceAlwaysRunning
        {
            get => User.AppSettings.ServiceAlwaysRunning;
            set
            {
                User.AppSettings.ServiceAlwaysRunning = value;
                OnPropertyChanged(nameof(ServiceAlwaysRunning));
            }
        }

        public ICommand PromptInfo => new Command(async () =>
        {
            await DialogService.DisplayAlert(
                TextResources.LblLocation,
                TextResources.LblLocationServicesDescription,
                TextResources.BtnOk
                );
        });

        public ICommand OpenLocationSettingsCommand => new Command(() =>
        {
            try
            {
                DependencyService.Get<IOSFunctionsHelper>().OpenLocationSettings();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        });

        public SettingsViewModel()
        {
            Title = TextResources.LblSettings;
        }

        public async void OnLocationSettingChanged()
        {
            // On iOS nothing is shown or started from here; the switch just stays on.
            if (Device.RuntimePlatform == Device.iOS) { return; }
            if (await DialogService.DisplayAlert(
                TextResources.LblSendLocation,
                TextResources.LblExplanationLocation,
                TextResources.BtnOk,
                TextResources.BtnCancel
                )== false)
            {
                // Resetting through the property stops the service, clears ServiceAlwaysRunning
                // and sends the disabled event.
                LocationActive = false;
                return;
            }

            ILocationServiceHelper locationHelper = DependencyService.Get<ILocationServiceHelper>();
            // False only if the switch was turned off while the consent dialog was open, in which
            // case the service is stopped.
            if (LocationActive)
            {
                var statusLocation = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                if (statusLocation != PermissionStatus.Granted)
                {
                    Dictionary<Permission, PermissionStatus> resultsLocation =
                        await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                    // If the result has no Location entry, the status from the earlier check,
                    // which is not granted, is kept and treated as refused.
                    if (resultsLocation.ContainsKey(Permission.Location))
                        statusLocation = resultsLocation[Permission.Location];
                    if (statusLocation != PermissionStatus.Granted)
                    {
                        LocationActive = false;
                        UserDialogs.Instance.Toast(TextResources.ErrLocationNotAccepted, TimeSpan.FromSeconds(1));
                        return;
                    }
                    locationHelper.StartService();
                    return;
                }
                // Permission was already granted, so the service starts without asking again.
                locationHelper.StartService();
                return;
            }
            locationHelper.StopService();
        }
    }
}
