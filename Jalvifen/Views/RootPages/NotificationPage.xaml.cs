/*
 * Runs the notifications tab. When the tab appears it loads the items and starts the view model's
 * open/closed timer, which is stopped when the page disappears. Tapping an item records the tap
 * and marks the item read, then refreshes the badge. Expired items are turned away with a toast.
 * On the first read, when online, it syncs data chosen by the notification type, then opens the
 * home page for that notification.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.ViewModels;
using Jalvifen.Views.Interfaces;
using System.Linq;
using Acr.UserDialogs;
using Jalvifen.Utils;
using System.Collections.Generic;

namespace Jalvifen.Views.RootPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage, IDataPage
    {
        private Timer _timer;

        public NotificationPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when the BindingContext is not a NotificationViewModel, so the calls below would
        /// throw in that case.
        /// </summary>
        private NotificationViewModel ViewModel => BindingContext as NotificationViewModel;

        public void OnTabAppeared()
        {
            if (App.RootNavigationPage != null)
                App.Mainpage.Title = TextResources.LblNotifications;

            // Fetch Notification
            ViewModel.ExecuteLoadItemsCommand();
            ViewModel.StartOpenClosedTimer();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with StartOpenClosedTimer in OnTabAppeared, so the timer runs only while the
            // page is shown.
            ViewModel.StopOpenClosedTimer();
        }

        public Task Reload()
        {
            // Nothing to reload here; a completed task meets the IDataPage contract.
            return Task.CompletedTask;
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                using (UserDialogs.Instance.Loading())
                {
                    var notification = (NotificationModel)e.Item;
                    // Track Notification Tapped
                    SymetecHelper.TrackEvent("notificationPageEvent.notificationTapped", new Dictionary<string, object>
                    {
                        { "title", notification.Title },
                        { "message", notification.Message },
                        { "campaignId", notification.CampaignId},
                        { "readBefore", notification.IsRead }
                    });

                    // Captured before the flag is set below, so the sync step further down runs
                    // only on the first tap of an unread item.
                    var readBefore = notification.IsRead;
                    if (!notification.IsRead)
                    {
                        notification.IsRead = true;
                        await NotificationRepository.Save(notification);
                        await Utils.Push.CampaignPushNotification.SetBadge();
                    }

                    // Check if a notification has been invalidated
                    if (notification.ValidUntilDateTime.HasValue && notification.ValidUntilDateTime.Value.Date < DateTime.Today)
                    {
                        UserDialogs.Instance.Toast(TextResources.LblInactiveCampaign, TimeSpan.FromSeconds(1.0));
                        return;
                    }

                    if (Connections.InternetAvailable && !readBefore)
                    {
                        using (UserDialogs.Instance.Loading())
                        {
                            // Info items need no sync. Any type not listed falls to a full sync.
                            switch (notification.NotificationType)
                            {
                                case NotificationType.Info:
                                    break;
                                case NotificationType.Product:
                                    await new RefreshViewModel().Sync(SyncMode.Product);
                                    break;
                                case NotificationType.Campaign:
                                    await new RefreshViewModel().Sync(SyncMode.Campaign);
                                    break;
                                case NotificationType.Company:
                                    await new RefreshViewModel().Sync(SyncMode.Company);
                                    break;
                                default:
                                    await new RefreshViewModel().Sync(SyncMode.All);
                                    break;
                            }
                        }
                    }

                    BaseViewModel.OpenHomePage(notification);
                }
            }
            catch (Exception exception)
            {
                // The error is handled on the main thread, and finally still runs afterwards.
                Device.BeginInvokeOnMainThread(() => App.HandleException(exception, true));
            }
            finally
            {
                // Runs on success, on expiry and on error alike. Clearing the selection lets the
                // same row be tapped again.
                await Utils.Push.CampaignPushNotification.SetBadge();
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
