/*
 * Shortens bound text for display; it works one way only, because ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvifen.Utils.Converters
{
    /// <summary>
    /// Shortens a long text to its first 150 characters.
    /// </summary>
    public class TruncateTextConverter : IValueConverter
    {
        const int MaxLength = 150;

        /// <summary>
        /// Text of exactly 150 characters stays whole; longer text is cut, its trailing spaces are
        /// trimmed and "..." is added, so a 200-character text yields at most 153 characters.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is string text && text.Length > MaxLength ? text.Substring(0, MaxLength).TrimEnd() + "..." : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
