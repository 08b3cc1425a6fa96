/*
 * Colours a calendar month by its availability code: two codes get their own colours, and every
 * other value, null and non-strings included, gets the fallback.
 */
using System;
using System.Globalization;
using Jalvifen.Model.Constants;
using Xamarin.Forms;

namespace Jalvifen.Utils.Converters
{
    /// <summary>
    /// A month's availability code to the colour of its calendar cell.
    /// </summary>
    public class AvailabilityToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast turns non-strings into null, which falls to default; the case labels
            // need the codes to be constants.
            switch (value as string)
            {
                case AvailabilityTypeCode.MonthAvailable: return Color.FromHex("#5AC3E1");
                case AvailabilityTypeCode.MonthLimitedAvailable: return Color.FromHex("#91C7E9");
                default: return Color.FromHex("#E5E5E6");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
