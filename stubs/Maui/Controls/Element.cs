// Stand-in for .NET MAUI: Element (parent, name scopes, visual tree), NameScope, ResourceDictionary,
// Style / Setter / VisualStateManager objects (kept, not applied) — written for this project.
using System.Collections;
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui
{
    /// <summary>MAUI's visual tree: what the console screen walks.</summary>
    public interface IVisualTreeElement
    {
        /// <summary>
        /// MAUI's IVisualTreeElement also has GetVisualParent, which this interface does not
        /// declare.
        /// </summary>
        IReadOnlyList<IVisualTreeElement> GetVisualChildren();
    }

    /// <summary>
    /// Empty here, while MAUI's IView declares the many members that a platform view reads, such as
    /// size, margin and visibility.
    /// </summary>
    public interface IView { }
}

namespace Microsoft.Maui.Controls.Internals
{
    /// <summary>
    /// MAUI's INameScope also has UnregisterName; here a registered name cannot be removed.
    /// </summary>
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }

    public sealed class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);

        readonly Dictionary<string, object> names = new();

        public object FindByName(string name) => names.TryGetValue(name, out var o) ? o : null;

        void INameScope.RegisterName(string name, object scopedElement)
        {
            if (names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            names[name] = scopedElement;
        }

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);

        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            if (bindable.GetValue(NameScopeProperty) == null) bindable.SetValue(NameScopeProperty, value);
        }
    }
}

namespace Microsoft.Maui.Controls
{
    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    /// <summary>The base of everything in the tree: parent, logical children, BindingContext inheritance, names.</summary>
    public abstract class Element : BindableObject, IVisualTreeElement
    {
        Element parent;
        readonly List<Element> logicalChildren = new();

        public string StyleId { get; set; }
        public string ClassId { get; set; }

        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value) return;
                parent?.logicalChildren.Remove(this);
                parent = value;
                if (parent != null)
                {
                    if (!parent.logicalChildren.Contains(this)) parent.logicalChildren.Add(this);
                    SetInheritedBindingContext(parent.BindingContext);
                }
                OnParentSet();
            }
        }

        protected virtual void OnParentSet() { }

        /// <summary>Makes <paramref name="child"/> a logical child (its parent and BindingContext follow this element).</summary>
        internal void AddLogicalChild(Element child)
        {
            if (child == null) return;
            child.Parent = this;
        }

        internal void RemoveLogicalChild(Element child)
        {
            if (child != null && child.parent == this) child.Parent = null;
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var c in logicalChildren.ToList()) c.SetInheritedBindingContext(BindingContext);
            base.OnBindingContextChanged();
        }

        /// <summary>Finds a named element in the nearest name scope up the tree.</summary>
        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null) return scope.FindByName(name);
            }
            return null;
        }

        /// <summary>This element's resources, if it can hold any.</summary>
        internal virtual ResourceDictionary LocalResources => null;

        /// <summary>A StaticResource lookup: up the tree, then the application's resources.</summary>
        internal bool TryFindResource(string key, out object value)
        {
            for (Element e = this; e != null; e = e.parent)
                if (e.LocalResources != null && e.LocalResources.TryGetValue(key, out value)) return true;
            value = null;
            return Application.Current?.Resources.TryGetValue(key, out value) == true;
        }

        /// <summary>The children shown on screen, in order (MAUI's visual tree).</summary>
        protected virtual IEnumerable<Element> VisualChildren => Enumerable.Empty<Element>();

        IReadOnlyList<IVisualTreeElement> IVisualTreeElement.GetVisualChildren() => VisualChildren.Where(c => c != null).Cast<IVisualTreeElement>().ToList();
    }

    public class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> inner = new();

        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new Collection<ResourceDictionary>();

        /// <summary>The XAML file these resources were loaded from (set by the XAML loader).</summary>
        public Uri Source { get; set; }

        public object this[string key]
        {
            get
            {
                if (TryGetValue(key, out var v)) return v;
                throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            }
            set => inner[key] = value;
        }

        public bool TryGetValue(string key, out object value)
        {
            if (inner.TryGetValue(key, out value)) return true;
            foreach (var m in MergedDictionaries.Reverse())
                if (m.TryGetValue(key, out value)) return true;
            return false;
        }

        /// <summary>An implicit style (no key): kept under its target type's name.</summary>
        public void Add(Style style) => inner[style.TargetType?.FullName ?? Guid.NewGuid().ToString()] = style;

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => inner.GetEnumerator();
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    [ContentProperty(nameof(Value))]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public static class VisualStateManager
    {
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement), null);
    }

    public sealed class VisualStateGroupList : Collection<VisualStateGroup> { }

    [ContentProperty(nameof(States))]
    public sealed class VisualStateGroup
    {
        public IList<VisualState> States { get; } = new List<VisualState>();
    }

    [ContentProperty(nameof(Setters))]
    public sealed class VisualState
    {
        public IList<Setter> Setters { get; } = new List<Setter>();
    }
}
