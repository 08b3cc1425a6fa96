/*
 * Shows the account screen: it fills the occupation picker from the shared list, preselects the
 * stored user's occupation, records a view event and copies each picker choice into the bound view
 * model.
 */
using Xamarin.Forms.Internals;

namespace Jalvifen.Views.DetailPages {
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class AccountPage : global::Xamarin.Forms.ContentPage {

		public ViewModels.AccountViewModel ViewModel => BindingContext as ViewModels.AccountViewModel;

		public AccountPage() {
			InitializeComponent();

			occupationpicker.ItemsSource = Utils.OccupationHelper.Occupations;
			// An occupation missing from the list gives -1, which leaves the picker with nothing
			// selected.
			occupationpicker.SelectedIndex = Utils.OccupationHelper.Occupations.IndexOf(Services.Settings.User.Occupation);

			Utils.SymetecHelper.TrackEvent("screenViewed.accountPage", null);
		}

		void Occupationpicker_SelectedIndexChanged(object sender, System.EventArgs e) {
			ViewModel.Occupation = ((Xamarin.Forms.Picker) sender).SelectedItem.ToString();
		}
	}
}
