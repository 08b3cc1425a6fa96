using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvifen.Utils.Converters
{
    /// <summary>
    /// A hex colour text ("#RRGGBB" or "#AARRGGBB") to its colour.
    /// </summary>
    public class ColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value as string) ? Color.Default : Color.FromHex((string)value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
