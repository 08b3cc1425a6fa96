using Xamarin.Forms;

namespace Jalvifen.Controls
{
    /// <summary>
    /// An image carrying a value (an id or url) for its tap handler.
    /// </summary>
    public class CustomImage : Image
    {
        public static readonly BindableProperty TagProperty = BindableProperty.Create(nameof(Tag), typeof(object), typeof(CustomImage));

        public object Tag
        {
            get => GetValue(TagProperty);
            set => SetValue(TagProperty, value);
        }
    }
}
