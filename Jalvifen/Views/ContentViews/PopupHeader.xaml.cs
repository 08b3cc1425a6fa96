/*
 * Header view for popups that shows its cross element only on iOS.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PopupHeader : ContentView
	{
		public PopupHeader ()
		{
			// Must run first, since it loads the XAML and assigns the named cross field.
			InitializeComponent ();

            cross.IsVisible = Device.RuntimePlatform == Device.iOS;
		}
	}
}
