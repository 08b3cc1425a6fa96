// Stand-in for the DLToolkit FlowListView: a ListView whose rows hold FlowColumnCount items of
// FlowItemsSource, each shown by FlowColumnTemplate; FlowItemAppearing fires for the items of each
// row that appears.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null, propertyChanged: FlowItemsSourceChanged);
        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null, propertyChanged: Changed);
        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1, propertyChanged: Changed);

        public static void Init() { }

        public event EventHandler<ItemVisibilityEventArgs> FlowItemAppearing;

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
            ItemAppearing += (s, e) =>
            {
                foreach (var item in (IList<object>)e.Item)
                    FlowItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(item, FlowItemsSource.IndexOf(item)));
            };
        }

        public IList FlowItemsSource { get => (IList)GetValue(FlowItemsSourceProperty); set => SetValue(FlowItemsSourceProperty, value); }
        public DataTemplate FlowColumnTemplate { get => (DataTemplate)GetValue(FlowColumnTemplateProperty); set => SetValue(FlowColumnTemplateProperty, value); }
        public int FlowColumnCount { get => (int)GetValue(FlowColumnCountProperty); set => SetValue(FlowColumnCountProperty, value); }

        static void FlowItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (FlowListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= list.ItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += list.ItemsChanged;
            list.MakeRows();
        }

        static void Changed(BindableObject bindable, object oldValue, object newValue) => ((FlowListView)bindable).MakeRows();

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => MakeRows();

        // Each row is the list of the items in its columns.
        void MakeRows()
        {
            var items = FlowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var columns = Math.Max(1, FlowColumnCount);
            ItemsSource = Enumerable.Range(0, (items.Count + columns - 1) / columns)
                .Select(row => (IList<object>)items.Skip(row * columns).Take(columns).ToList()).ToList();
        }

        class FlowRowCell : ViewCell
        {
            readonly FlowListView _list;

            public FlowRowCell(FlowListView list) => _list = list;

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var grid = new Grid { ColumnSpacing = 0 };
                for (var i = 0; i < _list.FlowColumnCount; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                var column = 0;
                foreach (var item in (IList<object>)BindingContext ?? new List<object>())
                {
                    var content = _list.FlowColumnTemplate?.CreateContent();
                    var view = content as View ?? (content as ViewCell)?.View;
                    if (view == null)
                        continue;
                    view.BindingContext = item;
                    grid.Children.Add(view, column++, 0);
                }
                View = grid;
            }
        }
    }
}
