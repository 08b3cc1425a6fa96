/*
 * A popup where the user toggles months on the caller's availability view model, which is bound
 * directly. The constructor copies each month's selection into a separate view model; Cancel
 * builds a fresh model from that copy and passes it through CancelCallBackEvent, while OK raises
 * ConfirmCallBackEvent with no data because edits were already made in place.
 */
using Jalvifen.Model;
using Jalvifen.Services;
using Jalvifen.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace Jalvifen.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityPage : PopupPage
    {
        public AvailabilityViewModel _availabilityViewModel;
        public AvailabilityViewModel saveAvailabilityViewModel;

        public event EventHandler<AvailabilityViewModel> CancelCallBackEvent;
        public event EventHandler ConfirmCallBackEvent;

        public AvailabilityPage()
        {
            InitializeComponent();
        }

        public AvailabilityPage(AvailabilityViewModel availabilityViewModel) : this()
        {
			saveAvailabilityViewModel = new AvailabilityViewModel();
			foreach (var selectedMonth in availabilityViewModel.Months)
			{
				// Single throws unless exactly one month in the new model has this description.
				var result = saveAvailabilityViewModel.Months.Single(m => m.Description == selectedMonth.Description);
				result.IsSelected = selectedMonth.IsSelected;
			}
			this.BindingContext = availabilityViewModel;
		}

		void ListView_ItemTapped(object sender, ItemTappedEventArgs args)
        {
            try
            {
				Month month = args.Item as Month;
				// A tapped item that is not a Month gives null here, so the exception goes to
				// App.HandleException.
				month.IsSelected = !month.IsSelected;

			}
			catch (Exception e)
			{
				App.HandleException(e, true);
			}
		}

		private async void OnCancelButtonClicked(object sender, EventArgs e)
		{
			AvailabilityViewModel backup = new AvailabilityViewModel();
            for (int i =0; i < saveAvailabilityViewModel.Months.Count; i++)
            {
                if(saveAvailabilityViewModel.Months[i].IsSelected == true)
                {
					// Copying by index relies on every new AvailabilityViewModel listing months in
					// the same order; unselected months keep the new model's defaults.
					backup.Months[i].IsSelected = true;
                }
            }
			CancelCallBackEvent?.Invoke(this, backup);
			await PopupNavigation.Instance.PopAsync(true);
		}

		private async void OnOKButtonClicked(object sender, EventArgs e)
		{
			ConfirmCallBackEvent?.Invoke(this, EventArgs.Empty);
			await PopupNavigation.Instance.PopAsync(true);
		}
    }
}
