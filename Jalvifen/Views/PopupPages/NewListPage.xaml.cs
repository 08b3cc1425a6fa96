/*
 * Popup page that collects a description for a new list. Cancel pops the popup. OK rejects an
 * empty description with an alert, and otherwise records a tracking event and passes the text to
 * ListItemEvent subscribers.
 */
using System;
using Jalvifen.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace Jalvifen.Views.PopupPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewListPage : PopupPage
	{
		public event EventHandler<string> ListItemEvent;

		ViewModels.NewListViewModel ViewModel => BindingContext as ViewModels.NewListViewModel;

		public NewListPage ()
		{
			InitializeComponent ();
        }

		async void OnCancelButtonClicked(object sender, EventArgs e)
		{
            await PopupNavigation.Instance.PopAsync();
        }

		void OnOKButtonClicked(object sender, EventArgs e)
		{
			// Null and empty both count as missing, but whitespace-only text passes.
			if(string.IsNullOrEmpty(ViewModel.Description))
			{
                DisplayAlert(TextResources.LblError, TextResources.LblEmpty, TextResources.BtnOk);
                return;
            }

            SymetecHelper.TrackEvent("userlistEvent.created", null);
			
            // Unlike Cancel, this handler does not pop the popup.
            ListItemEvent?.Invoke(this, ViewModel.Description);
		}
	}
}
