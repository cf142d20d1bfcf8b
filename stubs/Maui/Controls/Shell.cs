// Stand-in for .NET MAUI: Shell and its items (ShellItem/FlyoutItem → ShellSection → ShellContent), Routing and
// GoToAsync ("//route" absolute, the only kind the app uses) — written for this project.
using System.Collections.ObjectModel;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls
{
    public static class Routing
    {
        static readonly Dictionary<string, Type> routes = new();

        /// <summary>
        /// Routes are stored but never read, because GoToAsync below matches only "//" routes
        /// against the Route values of items, sections and contents; MAUI's GoToAsync would also
        /// push a page registered here for a relative route.
        /// </summary>
        public static void RegisterRoute(string route, Type type) => routes[route] = type;
    }

    /// <summary>A collection whose items become logical children of its owner.</summary>
    sealed class OwnedCollection<T> : ObservableCollection<T> where T : Element
    {
        readonly Element owner;
        public OwnedCollection(Element owner) { this.owner = owner; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); owner.AddLogicalChild(item); }
        protected override void RemoveItem(int index) { owner.RemoveLogicalChild(this[index]); base.RemoveItem(index); }
    }

    public class BaseShellItem : Element
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BaseShellItem));
        public static readonly BindableProperty FlyoutIconProperty = BindableProperty.Create(nameof(FlyoutIcon), typeof(ImageSource), typeof(BaseShellItem));
        public static readonly BindableProperty FlyoutItemIsVisibleProperty = BindableProperty.Create(nameof(FlyoutItemIsVisible), typeof(bool), typeof(BaseShellItem), true);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource FlyoutIcon { get => (ImageSource)GetValue(FlyoutIconProperty); set => SetValue(FlyoutIconProperty, value); }
        public bool FlyoutItemIsVisible { get => (bool)GetValue(FlyoutItemIsVisibleProperty); set => SetValue(FlyoutItemIsVisibleProperty, value); }
        public string Route { get; set; }

        internal Shell Shell
        {
            get { for (Element e = Parent; e != null; e = e.Parent) if (e is Shell s) return s; return null; }
        }

        /// <summary>Runs a change of the shown item, with Appearing/Disappearing when the shell is shown.</summary>
        internal void Change(Action action)
        {
            var shell = Shell;
            if (shell == null) action(); else shell.Switch(action);
        }
    }

    public class ShellGroupItem : BaseShellItem
    {
        public FlyoutDisplayOptions FlyoutDisplayOptions { get; set; }
    }

    public class ShellContent : BaseShellItem
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(ShellContent));
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(ShellContent));

        bool creating;

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }

        /// <summary>The page: Content, or made once from ContentTemplate.</summary>
        internal Page GetOrCreatePage()
        {
            if (Content is Page p) { if (p.Parent != this) AddLogicalChild(p); return p; }
            if (ContentTemplate == null || creating) return null;
            creating = true;
            try
            {
                var page = ContentTemplate.CreateContent() as Page;
                if (Content is Page other) return other;
                Content = page;
                AddLogicalChild(page);
                return page;
            }
            finally { creating = false; }
        }
    }

    public class ShellSection : ShellGroupItem
    {
        internal ShellContent currentItem;

        public ShellSection()
        {
            Items = new OwnedCollection<ShellContent>(this);
            StackNav = new StackNavigation(this, () => CurrentItem?.GetOrCreatePage(), () => Shell is Shell s && s.HasAppeared && s.CurrentItem?.CurrentItem == this);
        }

        internal StackNavigation StackNav { get; }

        public IList<ShellContent> Items { get; }

        public ShellContent CurrentItem
        {
            get => currentItem ?? Items.FirstOrDefault();
            set => Change(() => currentItem = value);
        }

        public static implicit operator ShellSection(ShellContent shellContent)
        {
            var s = new ShellSection { Title = shellContent.Title, Route = shellContent.Route + "_section", FlyoutItemIsVisible = shellContent.FlyoutItemIsVisible };
            s.Items.Add(shellContent);
            return s;
        }
    }

    [ContentProperty(nameof(Items))]
    public class ShellItem : ShellGroupItem
    {
        internal ShellSection currentItem;

        public ShellItem() { Items = new OwnedCollection<ShellSection>(this); }

        public IList<ShellSection> Items { get; }

        public ShellSection CurrentItem
        {
            get => currentItem ?? Items.FirstOrDefault();
            set => Change(() => currentItem = value);
        }

        public static implicit operator ShellItem(ShellSection shellSection)
        {
            var i = new ShellItem { Title = shellSection.Title, Route = shellSection.Route + "_item", FlyoutItemIsVisible = shellSection.FlyoutItemIsVisible };
            i.Items.Add(shellSection);
            return i;
        }

        public static implicit operator ShellItem(ShellContent shellContent) => (ShellSection)shellContent;
    }

    public class FlyoutItem : ShellItem { }

    public class ShellNavigationState
    {
        public ShellNavigationState(string location) { Location = new Uri(location, UriKind.RelativeOrAbsolute); }
        public Uri Location { get; }
        public static implicit operator ShellNavigationState(string location) => new(location);
    }

    [ContentProperty(nameof(Items))]
    public class Shell : Page
    {
        public static readonly BindableProperty FlyoutBehaviorProperty = BindableProperty.CreateAttached("FlyoutBehavior", typeof(FlyoutBehavior), typeof(Shell), FlyoutBehavior.Flyout);
        public static readonly BindableProperty TabBarIsVisibleProperty = BindableProperty.CreateAttached("TabBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty NavBarIsVisibleProperty = BindableProperty.CreateAttached("NavBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty ShellBackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(Shell), null);
        public static readonly BindableProperty FlyoutHeaderProperty = BindableProperty.Create(nameof(FlyoutHeader), typeof(object), typeof(Shell), null,
            propertyChanged: (b, o, n) => ((Shell)b).Own(o, n));
        public static readonly BindableProperty FlyoutFooterProperty = BindableProperty.Create(nameof(FlyoutFooter), typeof(object), typeof(Shell), null,
            propertyChanged: (b, o, n) => ((Shell)b).Own(o, n));

        ShellItem currentItem;

        public Shell() { Items = new OwnedCollection<ShellItem>(this); }

        /// <summary>The application's Shell, if its MainPage is one.</summary>
        public static Shell Current => Application.Current?.MainPage as Shell;

        public IList<ShellItem> Items { get; }
        public object FlyoutHeader { get => GetValue(FlyoutHeaderProperty); set => SetValue(FlyoutHeaderProperty, value); }
        public object FlyoutFooter { get => GetValue(FlyoutFooterProperty); set => SetValue(FlyoutFooterProperty, value); }
        /// <summary>
        /// These are plain properties here, so bindings and styles can't set them; in MAUI,
        /// FlyoutBackgroundColor and ItemTemplate are bindable.
        /// </summary>
        public Color FlyoutBackgroundColor { get; set; }
        public DataTemplate ItemTemplate { get; set; }

        public ShellItem CurrentItem
        {
            get => currentItem ?? Items.FirstOrDefault();
            set => Switch(() => currentItem = value);
        }

        /// <summary>The page shown: the top of the current section's navigation stack,
        /// else the current ShellContent's page (made once from its ContentTemplate).</summary>
        public Page CurrentPage => CurrentItem?.CurrentItem?.StackNav.Top;

        internal StackNavigation CurrentSectionNavigation => CurrentItem?.CurrentItem?.StackNav;

        public static void SetFlyoutBehavior(BindableObject obj, FlyoutBehavior value) => obj.SetValue(FlyoutBehaviorProperty, value);
        public static void SetTabBarIsVisible(BindableObject obj, bool value) => obj.SetValue(TabBarIsVisibleProperty, value);
        public static void SetNavBarIsVisible(BindableObject obj, bool value) => obj.SetValue(NavBarIsVisibleProperty, value);
        public static void SetBackgroundColor(BindableObject obj, Color value) => obj.SetValue(ShellBackgroundColorProperty, value);

        void Own(object oldValue, object newValue)
        {
            RemoveLogicalChild(oldValue as Element);
            AddLogicalChild(newValue as Element);
        }

        /// <summary>Applies a change of the shown item; the page that goes gets Disappearing, the new one Appearing.</summary>
        internal void Switch(Action change)
        {
            var before = HasAppeared ? CurrentPage : null;
            change();
            if (!HasAppeared) return;
            var after = CurrentPage;
            if (after == before) return;
            before?.SendDisappearing();
            after?.SendAppearing();
        }

        public override void SendAppearing()
        {
            base.SendAppearing();
            var page = CurrentPage;
            while (page != CurrentPage) page = CurrentPage;   // making the page may have navigated elsewhere
            page?.SendAppearing();
        }

        public override void SendDisappearing()
        {
            CurrentPage?.SendDisappearing();
            base.SendDisappearing();
        }

        /// <summary>Goes to "//route" (the only kind of route the app uses).</summary>
        public Task GoToAsync(ShellNavigationState state)
        {
            // Relative routes and ".." throw here; MAUI resolves them and passes query values on
            // to the target page.
            string location = state.Location.OriginalString;
            if (!location.StartsWith("//") || !NavigateAbsolute(location.Substring(2)))
                throw new ArgumentException($"unable to figure out route for: {location}", nameof(state));
            return Task.CompletedTask;
        }

        /// <summary>Goes to the item, section or content with this route, emptying that section's stacks.</summary>
        bool NavigateAbsolute(string route)
        {
            foreach (var item in Items)
            {
                ShellSection section = null; ShellContent content = null;
                if (item.Route == route) section = item.Items.FirstOrDefault();
                else
                    foreach (var s in item.Items)
                    {
                        if (s.Route == route) { section = s; break; }
                        content = s.Items.FirstOrDefault(c => c.Route == route);
                        if (content != null) { section = s; break; }
                    }
                if (section == null) continue;
                var target = content ?? section.Items.FirstOrDefault();
                Switch(() =>
                {
                    foreach (var s in item.Items) s.StackNav.Reset();
                    currentItem = item;
                    item.currentItem = section;
                    section.currentItem = target;
                });
                return true;
            }
            return false;
        }

        protected override IEnumerable<Element> VisualChildren { get { var p = CurrentPage; if (p != null) yield return p; } }
    }
}
