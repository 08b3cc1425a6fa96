/*
 * Marks a confirmation entry that does not match another entry by checking the two texts each time
 * this entry's own text changes.
 */
using Xamarin.Forms;

namespace Jalvifen.Utils.Behaviors
{
    /// <summary>
    /// Colours the entry's text red while it differs from CompareEntry's text.
    /// </summary>
    public class CompareEntryBehavior : Behavior<Entry>
    {
        public Entry CompareEntry { get; set; }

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
        /// Null and empty count as the same; typing in CompareEntry alone does not recolour this
        /// entry, and with no CompareEntry any non-empty text is red.
        /// </summary>
        void OnTextChanged(object sender, TextChangedEventArgs e) =>
            ((Entry)sender).TextColor = (e.NewTextValue ?? "") == (CompareEntry?.Text ?? "") ? Color.Black : Color.Red;
    }
}
