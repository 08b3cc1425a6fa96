/*
 * Gives a bound flag a highlight colour when it is set and no colour otherwise; it works one way
 * only, because ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvifen.Utils.Converters
{
    /// <summary>
    /// Highlights a set flag (e.g. an active filter).
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        /// <summary>
        /// Only a boxed true highlights; false, null and non-bool values give Transparent.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b && b ? Color.FromHex("#5AC3E1") : Color.Transparent;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
