using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvifen.Utils.Converters
{
    /// <summary>The favourites list is the user list with an empty description.</summary>
    public class FavouritesStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value as string == string.Empty ? "Favourites" : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The icon of a list row: the favourites list gets its own.</summary>
    public class ListImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            ImageSource.FromFile(value as string == string.Empty ? "icon_list_text.png" : "icon_list.png");

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>Only user-made lists (not the favourites list) can be deleted.</summary>
    public class ContextActionsEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
