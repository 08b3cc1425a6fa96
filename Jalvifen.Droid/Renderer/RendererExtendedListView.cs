/*
 * Replaces the Android renderer for every Xamarin.Forms ListView so that changes to IsRefreshing
 * reach the pull-to-refresh spinner. When the element changes, the renderer keeps the native
 * list's parent as a SwipeRefreshLayout. When IsRefreshing changes, it posts the new value to that
 * layout instead of passing the change to the base renderer.
 */
using Android.Content;
using Android.Support.V4.Widget;
using Jalvifen.Controls;
using System;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.ListView), typeof(Jalvifen.Droid.Renderer.RendererExtendedListView))]

namespace Jalvifen.Droid.Renderer
{
    public class RendererExtendedListView : ListViewRenderer
    {
        private SwipeRefreshLayout _refreshLayout;

        public RendererExtendedListView(Context context) : base(context)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _refreshLayout = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnElementChanged(global::Xamarin.Forms.Platform.Android.ElementChangedEventArgs<global::Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);
            // This cast assumes the list's parent is a SwipeRefreshLayout, and any other parent
            // type throws.
            _refreshLayout = (SwipeRefreshLayout)Control.Parent;

        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this branch handles IsRefreshing changes, so the base renderer never sees them.
            if (e.PropertyName == global::Xamarin.Forms.ListView.IsRefreshingProperty.PropertyName)
            {
                UpdateIsRefreshing();
            }
            else
            {
                base.OnElementPropertyChanged(sender, e);
            }
        }
        protected void UpdateIsRefreshing()
        {
            // The layout is copied to a local, so the posted action still holds it even if Dispose
            // clears the field.
            var refreshLayoutInstance = _refreshLayout;
            if (refreshLayoutInstance == null)
            {
                return;
            }
            // The value is read now and applied later, when the layout runs the posted action.
            var isRefreshing = this.Element.IsRefreshing;
            refreshLayoutInstance.Post(new Action(() => {
                refreshLayoutInstance.Refreshing = isRefreshing;
            }));
        }
    }
}
