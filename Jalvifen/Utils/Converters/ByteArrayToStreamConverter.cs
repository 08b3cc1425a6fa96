using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace Jalvifen.Utils.Converters
{
    /// <summary>
    /// Image bytes to an image source read from a stream over them.
    /// </summary>
    public class ByteArrayToStreamConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is byte[] bytes ? ImageSource.FromStream(() => new MemoryStream(bytes)) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
