/*
 * Chains entries so that pressing the keyboard's return key on one moves the focus to the next.
 */
using Xamarin.Forms;

namespace Jalvifen.Utils.Behaviors
{
    /// <summary>
    /// Moves the focus to NextEntry when the entry is completed.
    /// </summary>
    public class NextEntryBehavior : Behavior<Entry>
    {
        public Entry NextEntry { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.Completed += OnCompleted;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.Completed -= OnCompleted;
            base.OnDetachingFrom(entry);
        }

        /// <summary>
        /// With no NextEntry set, completing the entry does nothing.
        /// </summary>
        void OnCompleted(object sender, System.EventArgs e) => NextEntry?.Focus();
    }
}
