// Stand-in for the renderer base classes of Xamarin.Forms.Platform.Android that the Droid head's renderers derive from:
// a renderer gets its element, a stand-in native control (created before the element is handed on, as the
// real renderers do), OnElementChanged and the element's property changes; an image view gets the image's pixels.
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Android.Graphics;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Views;
using AImageView = Android.Widget.ImageView;
using AListView = Android.Widget.ListView;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IDisposable
    {
        void SetElement(VisualElement element);
    }

    public abstract class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
                old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        /// <summary>
        /// This stub leaves the method empty, while the Forms base method raises the renderer's
        /// ElementChanged event, which this class does not have.
        /// </summary>
        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        /// <summary>
        /// This stub leaves the method empty, while the Forms renderer updates native properties
        /// such as visibility and opacity here.
        /// </summary>
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
                Element.PropertyChanged -= OnElementPropertyChanged;
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            if (control.Parent == null)
                AddView(control);
        }
    }

    public class ListViewRenderer : ViewRenderer<ListView, AListView>
    {
        public ListViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            // No adapter is set, so the native list holds no rows, unlike the Forms renderer,
            // which fills it from the element's items.
            if (Control == null && e.NewElement != null)
            {
                // The native list sits in a pull-to-refresh layout.
                var list = new AListView(Context);
                var refresh = new SwipeRefreshLayout(Context);
                refresh.AddView(list);
                AddView(refresh);
                SetNativeControl(list);
            }
            base.OnElementChanged(e);
        }
    }

    public class TableViewRenderer : ViewRenderer<TableView, AListView>
    {
        public TableViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
        {
            if (Control == null && e.NewElement != null)
                SetNativeControl(new AListView(Context));
            base.OnElementChanged(e);
        }
    }

    public class ImageRenderer : ViewRenderer<Image, AImageView>
    {
        public ImageRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            if (Control == null && e.NewElement != null)
                SetNativeControl(new AImageView(Context));
            base.OnElementChanged(e);
            UpdateBitmap();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Image.SourceProperty.PropertyName)
                UpdateBitmap();
        }

        // The view shows the source's pixels: a stream source is read, a file names a drawable of the app.
        void UpdateBitmap()
        {
            // Only stream and file sources give a bitmap here, and they are read synchronously;
            // Forms loads other sources, such as URIs, through its image source handlers.
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", "drawable", (Element?.Source as FileImageSource)?.File ?? "");
            using var stream = Element?.Source is StreamImageSource source ? source.Stream(CancellationToken.None).Result
                : File.Exists(file) ? File.OpenRead(file) : null;
            Control?.SetImageBitmap(stream == null ? null : BitmapFactory.DecodeStream(stream));
        }
    }
}

namespace Xamarin.Forms
{
    // [assembly: ExportRenderer(typeof(element), typeof(renderer))]
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}
