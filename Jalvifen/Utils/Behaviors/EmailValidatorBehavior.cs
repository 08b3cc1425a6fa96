/*
 * Marks an entry red while its text is not an email address; the same check is public for code
 * that validates before submitting.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Jalvifen.Utils.Behaviors
{
    /// <summary>
    /// Colours the entry's text red while it is not a valid email address.
    /// </summary>
    public class EmailValidatorBehavior : Behavior<Entry>
    {
        static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static bool ValidateEmailAddress(string emailAddress) =>
            emailAddress != null && EmailRegex.IsMatch(emailAddress);

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        /// <summary>
        /// Empty and null text also fail, so an entry the user clears is set red.
        /// </summary>
        static void OnTextChanged(object sender, TextChangedEventArgs e) =>
            ((Entry)sender).TextColor = ValidateEmailAddress(e.NewTextValue) ? Color.Black : Color.Red;
    }
}
