/*
 * Android list renderer that hides the native list's vertical scroll bar when the element changes
 * and the native control exists.
 */
using Xamarin.Forms.Platform.Android;
using Android.Content;
namespace Jalvifen.Droid.Renderer
{
    public class WrapListRenderer : ListViewRenderer
    {

        public WrapListRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                Control.VerticalScrollBarEnabled = false;
            }
        }
    }
}
