/*
 * Renders PopupListView on Android as a standard list with its vertical scroll bar hidden.
 */
using Xamarin.Forms.Platform.Android;
using Android.Content;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Jalvifen.Utils.PopupListView), typeof(Jalvifen.Droid.Renderer.PopupListViewRenderer))]

namespace Jalvifen.Droid.Renderer
{
    public class PopupListViewRenderer : ListViewRenderer
    {
        public PopupListViewRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);
            // The scroll bar can only be turned off once the native list exists.
            if (Control != null)
            {
                Control.VerticalScrollBarEnabled = false;
            }
        }
    }
}
