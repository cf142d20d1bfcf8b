// Stand-in for .NET MAUI: DataTemplate and CollectionView (items made from the template, header, selection)
// — written for this project.
using System.Collections;
using System.Collections.Specialized;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Maui.Controls
{
    public class DataTemplate
    {
        public DataTemplate() { }

        /// <summary>A page or view made from its type, through the app's services when there are any.</summary>
        public DataTemplate(Type type)
        {
            LoadTemplate = () =>
            {
                var services = IPlatformApplication.Current?.Services;
                return services != null ? ActivatorUtilities.GetServiceOrCreateInstance(services, type) : Activator.CreateInstance(type);
            };
        }

        public DataTemplate(Func<object> loadTemplate) { LoadTemplate = loadTemplate; }

        public Func<object> LoadTemplate { get; set; }

        public object CreateContent() => LoadTemplate?.Invoke();
    }

    /// <summary>
    /// Only the current selection is carried here; MAUI's SelectionChangedEventArgs also has
    /// PreviousSelection and takes it as the first constructor argument.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> currentSelection) { CurrentSelection = currentSelection; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).SourceChanged(o as IEnumerable, n as IEnumerable));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Rebuild());

        readonly List<View> itemViews = new();

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        void SourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged o) o.CollectionChanged -= OnCollectionChanged;
            if (newSource is INotifyCollectionChanged n) n.CollectionChanged += OnCollectionChanged;
            Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        void Rebuild()
        {
            foreach (var v in itemViews) RemoveLogicalChild(v);
            itemViews.Clear();
            if (ItemsSource == null) return;
            foreach (var item in ItemsSource)
            {
                var view = ItemTemplate?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                itemViews.Add(view);
                AddLogicalChild(view);
            }
        }

        protected override IEnumerable<Element> VisualChildren => itemViews;
    }

    /// <summary>
    /// Only Header exists here; MAUI's StructuredItemsView also has HeaderTemplate, Footer,
    /// FooterTemplate and ItemsLayout.
    /// </summary>
    public class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((StructuredItemsView)b).HeaderChanged(o, n));

        View headerView;

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

        void HeaderChanged(object oldValue, object newValue)
        {
            if (headerView != null && headerView == oldValue) RemoveLogicalChild(headerView);
            headerView = newValue as View ?? (newValue == null ? null : new Label { Text = newValue.ToString() });
            if (newValue is View v) AddLogicalChild(v);
        }

        /// <summary>Header first (a View, or a Label showing a non-view header), then the items.</summary>
        protected override IEnumerable<Element> VisualChildren
        {
            get
            {
                if (headerView != null) yield return headerView;
                foreach (var v in base.VisualChildren) yield return v;
            }
        }
    }

    public class SelectableItemsView : StructuredItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).SelectedItemChanged(n));

        readonly List<object> selectedItems = new();

        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        /// <summary>Multiple selection. Setting it replaces the selection and raises SelectionChanged once.</summary>
        public IList<object> SelectedItems
        {
            get => selectedItems;
            set
            {
                var items = (value ?? Array.Empty<object>()).ToList();
                selectedItems.Clear();
                selectedItems.AddRange(items);
                Raise(items);
            }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void SelectedItemChanged(object newValue) => Raise(newValue == null ? Array.Empty<object>() : new[] { newValue });

        void Raise(IReadOnlyList<object> current) => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(current));
    }

    public class CollectionView : SelectableItemsView { }
}
