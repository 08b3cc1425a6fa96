// Stand-in for the Sharpnado.Presentation.Forms HorizontalListView: a horizontal ScrollView holding
// one view per item, made from ItemTemplate and sized ItemWidth x ItemHeight.
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Sharpnado.Presentation.Forms.RenderedViews
{
    public enum SnapStyle { Center }

    public class HorizontalListView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HorizontalListView), null, propertyChanged: ItemsSourceChanged);
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(HorizontalListView), null, propertyChanged: Changed);
        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(int), typeof(HorizontalListView), 0, propertyChanged: Changed);
        public static readonly BindableProperty ItemHeightProperty =
            BindableProperty.Create(nameof(ItemHeight), typeof(int), typeof(HorizontalListView), 0, propertyChanged: Changed);
        public static readonly BindableProperty ItemWidthProperty =
            BindableProperty.Create(nameof(ItemWidth), typeof(int), typeof(HorizontalListView), 0, propertyChanged: Changed);
        public static readonly BindableProperty SnapStyleProperty =
            BindableProperty.Create(nameof(SnapStyle), typeof(SnapStyle), typeof(HorizontalListView), SnapStyle.Center);

        readonly StackLayout _items = new StackLayout { Orientation = StackOrientation.Horizontal };

        public HorizontalListView()
        {
            Orientation = ScrollOrientation.Horizontal;
            Content = _items;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int ItemSpacing { get => (int)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public int ItemHeight { get => (int)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        public int ItemWidth { get => (int)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
        /// <summary>
        /// SnapStyle is stored but nothing reads it in this stub, whereas the Sharpnado view snaps
        /// scrolling to an item by it.
        /// </summary>
        public SnapStyle SnapStyle { get => (SnapStyle)GetValue(SnapStyleProperty); set => SetValue(SnapStyleProperty, value); }

        static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (HorizontalListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= list.ItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += list.ItemsChanged;
            list.Fill();
        }

        static void Changed(BindableObject bindable, object oldValue, object newValue) => ((HorizontalListView)bindable).Fill();

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Fill();

        /// <summary>
        /// Every change rebuilds one view for each item, whereas the Sharpnado view recycles views
        /// in an Android RecyclerView.
        /// </summary>
        void Fill()
        {
            _items.Spacing = ItemSpacing;
            _items.Children.Clear();
            // An empty <DataTemplate /> (no LoadTemplate) makes no item views.
            if (ItemsSource == null || ((IDataTemplate)ItemTemplate)?.LoadTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var content = ItemTemplate.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View;
                if (view == null)
                    continue;
                view.BindingContext = item;
                view.WidthRequest = ItemWidth;
                view.HeightRequest = ItemHeight;
                _items.Children.Add(view);
            }
        }
    }
}

namespace Sharpnado.Presentation.Forms.Droid
{
    public static class SharpnadoInitializer
    {
        // The Android half registers the RecyclerView renderers; the headless platform needs none.
        public static void Initialize(bool enableInternalLogger) { }
    }
}
