using Xamarin.Forms;

namespace Jalvifen.Controls
{
    /// <summary>
    /// A cell that builds its views once (Setup) and fills them in code on each new item
    /// (BindCell).
    /// </summary>
    public class HighPerformanceViewCell : ViewCell
    {
        public HighPerformanceViewCell() => Setup();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindCell();
        }

        protected virtual void Setup() { }

        public virtual void BindCell() { }

        protected T GetViewModel<T>() where T : class => BindingContext as T;
    }
}
