using Xamarin.Forms;

namespace Jalvifen.Controls
{
    /// <summary>
    /// A stack layout carrying a value (an id) for its tap handler.
    /// </summary>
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
