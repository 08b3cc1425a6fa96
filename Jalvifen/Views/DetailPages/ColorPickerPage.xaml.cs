/*
 * Shows a color picker over an image and passes each picked color on to the page's own listeners.
 * The view model in BindingContext does the picking: image interactions go to it, and its
 * ColorSelected event comes back out as ColorConfirmEvent. Each time the page appears it locks
 * portrait, resets the layout and sets Alpha to 1. The lock is released when the page disappears.
 */
using System;
using Jalvifen.Controls;
using Jalvifen.ViewModels;
using Jalvifen.Utils;
using Jalvifen.Utils.Interfaces;
using Jalvifen.Utils.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.DetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorPickerPage : ContentPage
    {
        public ColorPickerVariant ColorPickerVariant { get; }
        /// <summary>
        /// Read from BindingContext on every access, so it follows any replacement and is null for
        /// other context types.
        /// </summary>
        public ColorPickerViewModel ViewModel { get => BindingContext as ColorPickerViewModel; }
        public Image Cursor { get => cursor; }
        public Frame ColorBox { get => colorBox; }
        public event EventHandler<ColorPickedEventsArgs> ColorConfirmEvent;

        public ColorPickerPage()
        {
            InitializeComponent();
            // Expects InitializeComponent to leave a ColorPickerViewModel in BindingContext.
            ViewModel.Page = this;
            ViewModel.ColorSelected += ColorSelectCallBack;
        }

        private void ColorSelectCallBack(object sender, ColorPickedEventsArgs colorPickedEventsArgs)
        {
            // The page becomes the sender, so listeners only need the page.
            ColorConfirmEvent?.Invoke(this, colorPickedEventsArgs);
        }

        public ColorPickerPage(ColorPickerVariant colorPickerVariant) : this()
        {
            this.ColorPickerVariant = colorPickerVariant;
            SymetecHelper.TrackEvent("screenViewed.colorPickerPage." + colorPickerVariant.ToString().ToLower(), null);
        }

        public ColorPickerPage(ColorPickerVariant colorPickerVariant, byte[] backgroundImageBytes) : this(colorPickerVariant)
        {
            // The chained constructors already wired the earlier view model, so this new one needs
            // its own subscription and Page link.
            BindingContext = new ColorPickerViewModel(backgroundImageBytes);
            ViewModel.ColorSelected += ColorSelectCallBack;
            BindingContext = ViewModel;
            ViewModel.Page = this;
        }

        private void ColorPickerImage_Interacted(object sender, EventArgs e)
        {
            ViewModel.HandleImageInteracted((ColorPickerImage)sender);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<IOrientationHelper>().Unlock();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IOrientationHelper>().ForcePortrait();
            // With screen width 400 and box width 60, x is 340, so the box's right edge touches
            // the screen edge.
            RelativeLayout.SetXConstraint(ColorBox, Constraint.Constant(App.ScreenWidth - ColorBox.Width));
            RelativeLayout.SetYConstraint(Cursor, Constraint.Constant(0));
            RelativeLayout.SetXConstraint(Cursor, Constraint.Constant(0));
            this.ViewModel.Alpha = 1;
        }
    }
}
