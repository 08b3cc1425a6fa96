/*
 * Popup page whose list taps run the tapped menu item's navigation only when a connection is
 * available; offline taps show an alert instead, and any exception goes to the app-wide handler.
 */
using System;

using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvifen.Views.ViewCells;
using Jalvifen.ViewModels.Authentication;

namespace Jalvifen.Views.PopupPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LinkSocialPage : PopupPage
	{
		/// <summary>
		/// Null when the binding context is not a LinkSocialViewModel.
		/// </summary>
		public LinkSocialViewModel ViewModel => BindingContext as LinkSocialViewModel;

		public LinkSocialPage ()
		{
			InitializeComponent ();
        }

		void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				if (!App.CheckConnection())
				{
					DisplayAlert(TextResources.LblInternet, TextResources.ErrNoInternet, TextResources.BtnOk);
				}
				else
				{
					(e.Item as Utils.ITypedMenuItem)?.Navigate();
				}
			}
			catch (Exception ex)
			{
				App.HandleException(ex, true);
			}
		}
	}
}
