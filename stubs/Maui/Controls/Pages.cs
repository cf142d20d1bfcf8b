// Stand-in for .NET MAUI: Page, ContentPage, INavigation, Application —
// written for this project. Alerts and action sheets become UserRequests (Contract.cs) the console screen answers.

namespace Microsoft.Maui.Controls
{
    /// <summary>
    /// Only the stack, push and pop; MAUI's INavigation also has modal navigation,
    /// InsertPageBefore, RemovePage and PopToRootAsync.
    /// </summary>
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task<Page> PopAsync();
    }

    /// <summary>A navigation stack over a root page; pages shown get Appearing, pages hidden Disappearing.</summary>
    internal class StackNavigation : INavigation
    {
        readonly Element owner;
        readonly Func<Page> root;
        readonly Func<bool> shown;
        internal readonly List<Page> Stack = new();

        public StackNavigation(Element owner, Func<Page> root, Func<bool> shown) { this.owner = owner; this.root = root; this.shown = shown; }

        /// <summary>The page on top: the last pushed page, else the root.</summary>
        public Page Top => Stack.Count > 0 ? Stack[^1] : root();

        public IReadOnlyList<Page> NavigationStack
        {
            get { var r = root(); var l = new List<Page>(); if (r != null) l.Add(r); l.AddRange(Stack); return l; }
        }

        void Change(Action action)
        {
            var before = Top;
            action();
            var after = Top;
            if (before != after && shown())
            {
                before?.SendDisappearing();
                after?.SendAppearing();
            }
        }

        public Task PushAsync(Page page)
        {
            Change(() => { Stack.Add(page); owner.AddLogicalChild(page); });
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            if (Stack.Count == 0) return Task.FromResult<Page>(null);
            var page = Stack[^1];
            Change(() => Stack.RemoveAt(Stack.Count - 1));
            owner.RemoveLogicalChild(page);
            return Task.FromResult(page);
        }

        /// <summary>Empties the stack without events (an absolute Shell route resets it).</summary>
        internal void Reset()
        {
            foreach (var p in Stack.ToList()) owner.RemoveLogicalChild(p);
            Stack.Clear();
        }
    }

    /// <summary>A page's Navigation: forwards to the Shell section that holds the page.</summary>
    sealed class NavigationProxy : INavigation
    {
        readonly Page page;
        public NavigationProxy(Page page) { this.page = page; }

        INavigation Target
        {
            get
            {
                for (Element e = page.Parent; e != null; e = e.Parent)
                {
                    if (e is ShellSection s) return s.StackNav;
                    if (e is Shell sh) return sh.CurrentSectionNavigation;
                }
                if (page is Shell shell) return shell.CurrentSectionNavigation;
                throw new InvalidOperationException("The page is not shown.");
            }
        }

        public IReadOnlyList<Page> NavigationStack => Target.NavigationStack;
        public Task PushAsync(Page p) => Target.PushAsync(p);
        public Task<Page> PopAsync() => Target.PopAsync();
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));

        bool hasAppeared;

        public Page() { Navigation = new NavigationProxy(this); }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public INavigation Navigation { get; }

        protected virtual void OnAppearing() { }

        /// <summary>The page is now shown: OnAppearing (once until it disappears).</summary>
        public virtual void SendAppearing()
        {
            if (hasAppeared) return;
            hasAppeared = true;
            OnAppearing();
        }

        /// <summary>The page is no longer shown.</summary>
        public virtual void SendDisappearing() => hasAppeared = false;

        internal bool HasAppeared => hasAppeared;

        public Task DisplayAlert(string title, string message, string cancel) =>
            UserRequest.Ask(new UserRequest { Kind = "alert", Title = title, Message = message, Buttons = new[] { cancel } });

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var answer = await UserRequest.Ask(new UserRequest { Kind = "alert", Title = title, Message = message, Buttons = new[] { accept, cancel } });
            return answer != null && answer == accept;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var list = new List<string>();
            if (destruction != null) list.Add(destruction);
            list.AddRange(buttons.Where(b => b != null));
            if (cancel != null) list.Add(cancel);
            return UserRequest.Ask(new UserRequest { Kind = "sheet", Title = title, Buttons = list });
        }
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => { ((Element)b).RemoveLogicalChild(o as Element); ((Element)b).AddLogicalChild(n as Element); });

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        protected override IEnumerable<Element> VisualChildren { get { if (Content != null) yield return Content; } }
    }

    public class Application : Element
    {
        static Application current;
        Page mainPage;
        ResourceDictionary resources;

        public Application() { current = this; }

        public static Application Current { get => current; set => current = value; }

        /// <summary>The window's page. Setting it shows the new page (Appearing) and hides the old one.</summary>
        public Page MainPage
        {
            get => mainPage;
            set
            {
                if (mainPage == value) return;
                var old = mainPage;
                old?.SendDisappearing();
                RemoveLogicalChild(old);
                mainPage = value;
                AddLogicalChild(value);
                value?.SendAppearing();
            }
        }

        public ResourceDictionary Resources { get => resources ??= new ResourceDictionary(); set => resources = value; }
        internal override ResourceDictionary LocalResources => resources;

        protected override IEnumerable<Element> VisualChildren { get { if (mainPage != null) yield return mainPage; } }
    }
}
