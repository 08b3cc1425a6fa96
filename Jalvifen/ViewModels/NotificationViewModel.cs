using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Utils;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
	/// <summary>
	/// Notification list that reloads from the local database on a timer while the page is open.
	/// </summary>
	public class NotificationViewModel : BaseViewModel
	{
		/// <summary>
		/// Loads once right away, then polls every intervalMilliseconds until StopOpenClosedTimer
		/// is called.
		/// </summary>
		public void StartOpenClosedTimer()
		{

			LoadItemsCommand.Execute(null);

			_timerEnabled = true;
			// Each start numbers its timer, so the timer of an earlier start ends at its next tick
			// even when the page stopped and started again within one interval.
			var timerStart = ++_timerStarts;
			Device.StartTimer(TimeSpan.FromMilliseconds(intervalMilliseconds),
							  () =>
							  {
								  // Each tick starts the load on the main thread, which is not
								  // blocked while it runs and is where the bound list changes; a
								  // tick while another load runs (busy) skips it.
								  Device.BeginInvokeOnMainThread(async () =>
								  {
									  if (IsBusy)
										  return;

									  await LoadItems();
								  });

								  // Returning false ends the timer at the next tick after
								  // stopping or after a newer start.
								  return _timerEnabled && timerStart == _timerStarts;
							  });
		}

		public void StopOpenClosedTimer()
		{
			_timerEnabled = false;
		}

		public ObservableCollection<NotificationModel> Items
		{
			get => GetValue<ObservableCollection<NotificationModel>>();
			set => SetValue(value);
		}

		public Command LoadItemsCommand { get; set; }

		protected double intervalMilliseconds = 1000.0;

		private bool _timerEnabled;

		private int _timerStarts;

		public NotificationViewModel()
		{
			Items = new ObservableCollection<NotificationModel>();
			LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
		}

		/// <summary>
		/// Sets IsBusy itself; LoadItems clears it in its finally block.
		/// </summary>
		public async Task ExecuteLoadItemsCommand()
		{
			if (IsBusy)
				return;

			IsBusy = true;

			await LoadItems();
		}

		public async Task LoadItems()
		{
			try
			{
				var notificationCampaigns  = await NotificationRepository.GetAll();
				
				// Ids in storage that the shown list lacks.
				var notificationDifference = notificationCampaigns.Select(s => s.Id).Except(Items.Select(s => s.Id).ToList());

				// Items is replaced only when the count or the id set changes, which keeps the
				// current collection in place between polls.
				if (notificationCampaigns.Count != Items.Count || notificationDifference.Any())
				{
					Items = new
					ObservableCollection<NotificationModel>(notificationCampaigns);
				}

				foreach (var notification in notificationCampaigns)
				{
					// Copies only the read state onto the items already shown.
					var orig = Items.SingleOrDefault(g => g.Id == notification.Id);
					if (orig != null)
					{
						orig.IsRead = notification.IsRead;
					}
				}
			}
			catch (Exception ex)
			{
				Device.BeginInvokeOnMainThread(() => { App.HandleException(ex,true); });
			}
			finally
			{
				IsBusy = false;
			}
		}

		public ICommand DeleteRow => new Command<object>(async e =>
		{
			var notificationModel = e as NotificationModel;
			if (notificationModel == null)
				return;

			ConfirmConfig config = new ConfirmConfig()
			{
				Title = TextResources.LblDeleteConfirmTitle,
				Message = TextResources.LblDeleteConfirmMessage + " \"" + notificationModel.Title + "\"",
				OkText = TextResources.BtnOk,
				CancelText = TextResources.BtnCancel,
			};

			var userResult = await UserDialogs.Instance.ConfirmAsync(config);

			if (!userResult)
				return;

			// Runs on the main thread, which is not blocked while it runs and is where the bound
			// list changes.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					await NotificationRepository.Delete(notificationModel);
					// Clearing first makes the reload see a count change and replace Items.
					Items.Clear();
					await ExecuteLoadItemsCommand();
				}
				catch (Exception ex)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						App.HandleException(ex,true);
					});
				}
			});
		});
	}
}
