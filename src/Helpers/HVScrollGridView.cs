/*
 * Shows a bindable collection inside a ScrollView by rebuilding one StackLayout of views made from
 * a template. Setting ItemsSource moves the CollectionChanged subscription from the old source to
 * the new one. Any change to the source, the template or the collection calls Fill, which clears
 * every child and recreates them all; no single item is ever updated on its own. ListOrientation
 * sets the scroll direction and the stack direction together.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace VelroMex.Helpers
{
    public enum ListOrientations { Vertical, Horizontal }

    /// <summary>
    /// A scrolling repeater: one view from ItemTemplate per item of ItemsSource, with the item as its
    /// BindingContext, stacked along ListOrientation.
    /// </summary>
    public class HVScrollGridView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HVScrollGridView),
            propertyChanged: (b, o, n) => ((HVScrollGridView)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(HVScrollGridView),
            propertyChanged: (b, o, n) => ((HVScrollGridView)b).Fill());
        /// <summary>
        /// The default Vertical fires no propertyChanged. The ScrollView and the StackLayout
        /// already start out vertical, so they agree until the property is set.
        /// </summary>
        public static readonly BindableProperty ListOrientationProperty = BindableProperty.Create(nameof(ListOrientation), typeof(ListOrientations), typeof(HVScrollGridView), ListOrientations.Vertical,
            propertyChanged: (b, o, n) => ((HVScrollGridView)b).SetOrientation());

        /// <summary>
        /// This stack is the ScrollView's only Content, set once in the constructor. Spacing 0
        /// places the items edge to edge.
        /// </summary>
        readonly StackLayout items = new StackLayout { Spacing = 0 };

        public HVScrollGridView()
        {
            Content = items;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public ListOrientations ListOrientation { get => (ListOrientations)GetValue(ListOrientationProperty); set => SetValue(ListOrientationProperty, value); }

        void SetOrientation()
        {
            var horizontal = ListOrientation == ListOrientations.Horizontal;
            Orientation = horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
            items.Orientation = horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
        }

        void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            // Unhooking the old source stops a replaced collection from still calling Fill. A
            // plain IEnumerable without change notification is read only when Fill runs.
            if (oldItems is INotifyCollectionChanged oldChanges) oldChanges.CollectionChanged -= OnCollectionChanged;
            if (newItems is INotifyCollectionChanged newChanges) newChanges.CollectionChanged += OnCollectionChanged;
            Fill();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Fill();

        void Fill()
        {
            items.Children.Clear();
            // Both values are needed. While either one is null the view stays empty, and setting
            // the missing one later fills it.
            if (ItemsSource == null || ItemTemplate == null) return;
            foreach (var item in ItemsSource)
            {
                // A DataTemplateSelector picks a template for each item. A ViewCell result is
                // unwrapped to its View, because a cell cannot be added to a layout. Content that
                // is neither a ViewCell nor a View throws an InvalidCastException.
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                items.Children.Add(view);
            }
        }
    }
}
