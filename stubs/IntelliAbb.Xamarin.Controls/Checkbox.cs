// Stand-in for the IntelliAbb.Xamarin.Controls checkbox: a view whose tap toggles IsChecked.
using Xamarin.Forms;

namespace IntelliAbb.Xamarin.Controls
{
    public enum Shape { Rectangle }

    /// <summary>
    /// Unlike the library's control, which draws a box and a check mark, this stub draws nothing.
    /// The colour and Shape values are only stored, and a tap just toggles IsChecked.
    /// </summary>
    public class Checkbox : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay);
        public static readonly BindableProperty OutlineColorProperty =
            BindableProperty.Create(nameof(OutlineColor), typeof(Color), typeof(Checkbox), Color.Default);
        public static readonly BindableProperty CheckColorProperty =
            BindableProperty.Create(nameof(CheckColor), typeof(Color), typeof(Checkbox), Color.Default);
        public static readonly BindableProperty FillColorProperty =
            BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(Checkbox), Color.Default);
        public static readonly BindableProperty ShapeProperty =
            BindableProperty.Create(nameof(Shape), typeof(Shape), typeof(Checkbox), Shape.Rectangle);

        public Checkbox()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => IsChecked = !IsChecked;
            GestureRecognizers.Add(tap);
        }

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color OutlineColor { get => (Color)GetValue(OutlineColorProperty); set => SetValue(OutlineColorProperty, value); }
        public Color CheckColor { get => (Color)GetValue(CheckColorProperty); set => SetValue(CheckColorProperty, value); }
        public Color FillColor { get => (Color)GetValue(FillColorProperty); set => SetValue(FillColorProperty, value); }
        public Shape Shape { get => (Shape)GetValue(ShapeProperty); set => SetValue(ShapeProperty, value); }
    }
}
