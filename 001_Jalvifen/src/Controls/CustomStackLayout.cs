using Xamarin.Forms;

namespace Jalvifen.Controls
{
    public class CustomStackLayout : StackLayout
    {
        public static readonly BindableProperty TagProperty = BindableProperty.Create(nameof(Tag), typeof(object), typeof(CustomStackLayout));

        public object Tag
        {
            get => GetValue(TagProperty);
            set => SetValue(TagProperty, value);
        }
    }
}
