using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvifen.Utils.Converters
{
    /// <summary>
    /// Only user-made lists (not the favourites list) can be deleted.
    /// </summary>
    public class ContextActionsEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
