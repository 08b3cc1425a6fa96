/*
 * Runs a bound command when the user empties the search box, so a view model can reset its
 * results; the constructor hooks TextChanged once for the bar's whole life.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvifen.Controls
{
    /// <summary>
    /// A search bar that runs ClearCommand when its text is cleared.
    /// </summary>
    public class CustomSearchBar : SearchBar
    {
        public static readonly BindableProperty ClearCommandProperty = BindableProperty.Create(nameof(ClearCommand), typeof(ICommand), typeof(CustomSearchBar));

        public ICommand ClearCommand
        {
            get => (ICommand)GetValue(ClearCommandProperty);
            set => SetValue(ClearCommandProperty, value);
        }

        public CustomSearchBar()
        {
            TextChanged += (s, e) =>
            {
                // Fires only when some text becomes none, e.g. "rose" to "", not "" to null, and
                // only when CanExecute returns true.
                if (string.IsNullOrEmpty(e.NewTextValue) && !string.IsNullOrEmpty(e.OldTextValue) && ClearCommand?.CanExecute(null) == true)
                    ClearCommand.Execute(null);
            };
        }
    }
}
