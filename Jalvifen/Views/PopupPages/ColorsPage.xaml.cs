/*
 * Popup page that re-raises its view model's color choices through ColorSelect and runs navigation
 * for tapped list items, reporting failures to App.HandleException.
 */
using Rg.Plugins.Popup.Enums;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Jalvifen.Utils;
using Jalvifen.Views.ContentViews;
using Jalvifen.ViewModels;
using Rg.Plugins.Popup.Animations;

namespace Jalvifen.Views.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorsPage : PopupPage
    {
        public EventHandler<ColorPickedEventsArgs> ColorSelect;

        public ColorsViewModel ViewModel { get => BindingContext as ColorsViewModel; }

        public ColorsPage()
        {
            InitializeComponent();
            // Needs BindingContext to be a ColorsViewModel once InitializeComponent returns, or
            // ViewModel is null and this throws.
            ViewModel.ColorSelected += ColorSelected;
        }

        void ColorSelected(object sender, ColorPickedEventsArgs e)
        {
            // The page is the sender here, not the view model.
            ColorSelect?.Invoke(this, e);
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Tapped items that are not ITypedMenuItem are ignored.
            try
            {
                (e.Item as ITypedMenuItem)?.Navigate();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }
    }
}
