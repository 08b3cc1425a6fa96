using System;
using System.Globalization;
using System.IO;
using Jalvifen.Model.Constants;
using Xamarin.Forms;

namespace Jalvifen.Utils.Converters
{
    /// <summary>A hex colour text ("#RRGGBB" or "#AARRGGBB") to its colour.</summary>
    public class ColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value as string) ? Color.Default : Color.FromHex((string)value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A month's availability code to the colour of its calendar cell.</summary>
    public class AvailabilityToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case AvailabilityTypeCode.MonthAvailable: return Color.FromHex("#5AC3E1");
                case AvailabilityTypeCode.MonthLimitedAvailable: return Color.FromHex("#91C7E9");
                default: return Color.FromHex("#E5E5E6");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>Image bytes to an image source read from a stream over them.</summary>
    public class ByteArrayToStreamConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is byte[] bytes ? ImageSource.FromStream(() => new MemoryStream(bytes)) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
