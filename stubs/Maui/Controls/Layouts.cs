// Stand-in for .NET MAUI: the layouts and content views the app uses (StackLayout, Vertical/HorizontalStackLayout,
// Grid, AbsoluteLayout, ContentView, ScrollView, Frame) — written for this project. Nothing is measured:
// the console screen only needs the tree, in order.
using System.Collections.ObjectModel;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace Microsoft.Maui.Controls
{
    /// <summary>A layout's children: adding one makes the layout its parent.</summary>
    sealed class ChildCollection : Collection<IView>
    {
        readonly Element owner;
        public ChildCollection(Element owner) { this.owner = owner; }

        protected override void InsertItem(int index, IView item) { base.InsertItem(index, item); owner.AddLogicalChild(item as Element); }
        protected override void SetItem(int index, IView item) { owner.RemoveLogicalChild(this[index] as Element); base.SetItem(index, item); owner.AddLogicalChild(item as Element); }
        protected override void RemoveItem(int index) { owner.RemoveLogicalChild(this[index] as Element); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (var c in this.ToList()) owner.RemoveLogicalChild(c as Element); base.ClearItems(); }
    }

    [ContentProperty(nameof(Children))]
    public abstract class Layout : View
    {
        readonly ChildCollection children;

        protected Layout() { children = new ChildCollection(this); }

        public IList<IView> Children => children;
        /// <summary>
        /// A plain property here, so it cannot take a binding or a style setter; in MAUI, Padding,
        /// Spacing, RowSpacing, ColumnSpacing and Orientation are bindable properties.
        /// </summary>
        public Thickness Padding { get; set; }

        protected override IEnumerable<Element> VisualChildren => children.OfType<Element>();
    }

    public abstract class StackBase : Layout
    {
        public double Spacing { get; set; }
    }

    public class StackLayout : StackBase
    {
        public StackOrientation Orientation { get; set; }
    }

    public class VerticalStackLayout : StackBase { }

    public class HorizontalStackLayout : StackBase { }

    public abstract class DefinitionBase : BindableObject { }

    public sealed class RowDefinition : DefinitionBase
    {
        /// <summary>
        /// Only the empty constructor exists here; MAUI's RowDefinition also has one that takes a
        /// GridLength height.
        /// </summary>
        public RowDefinition() { }
        public GridLength Height { get; set; } = GridLength.Star;
    }

    public sealed class ColumnDefinition : DefinitionBase
    {
        public ColumnDefinition() { }
        public ColumnDefinition(GridLength width) { Width = width; }
        public GridLength Width { get; set; } = GridLength.Star;
    }

    public class DefinitionCollection<T> : Collection<T> where T : DefinitionBase
    {
        protected DefinitionCollection() { }
        protected DefinitionCollection(params T[] definitions) : base(definitions.ToList()) { }
    }

    public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition>
    {
        public RowDefinitionCollection() { }
    }

    public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition>
    {
        public ColumnDefinitionCollection() { }
        public ColumnDefinitionCollection(params ColumnDefinition[] definitions) : base(definitions) { }

        /// <summary>"0.2*,0.8*".</summary>
        public static ColumnDefinitionCollection Parse(string s) =>
            new(s.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(p => new ColumnDefinition(GridLength.Parse(p))).ToArray());
    }

    public class Grid : Layout
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);

        public RowDefinitionCollection RowDefinitions { get; set; } = new();
        public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new();
        public double RowSpacing { get; set; }
        public double ColumnSpacing { get; set; }

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);

        public void Add(IView view, int column = 0, int row = 0)
        {
            if (view is BindableObject b) { SetColumn(b, column); SetRow(b, row); }
            Children.Add(view);
        }
    }

    public class AbsoluteLayout : Layout
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rect), typeof(AbsoluteLayout), new Rect(0, 0, -1, -1));
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);

        public static void SetLayoutBounds(BindableObject bindable, Rect bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
    }

    [ContentProperty(nameof(Content))]
    public class ContentView : View
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) => { ((Element)b).RemoveLogicalChild(o as Element); ((Element)b).AddLogicalChild(n as Element); });

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public Thickness Padding { get; set; }

        protected override IEnumerable<Element> VisualChildren { get { if (Content != null) yield return Content; } }
    }

    public class Frame : ContentView
    {
        public Color BorderColor { get; set; }
        public float CornerRadius { get; set; } = -1;
        public bool HasShadow { get; set; } = true;
    }

    /// <summary>
    /// ScrollView derives from ContentView here, while MAUI's ScrollView derives from a
    /// compatibility Layout and is not a ContentView.
    /// </summary>
    public class ScrollView : ContentView
    {
        public ScrollOrientation Orientation { get; set; }
    }
}
