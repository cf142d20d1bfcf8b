// Stand-in for .NET MAUI: Page, ContentPage, INavigation, Application —
// written for this project. Alerts and action sheets become UserRequests (Contract.cs) the console screen answers.
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        void InsertPageBefore(Page page, Page before);
        void RemovePage(Page page);
    }

    /// <summary>A navigation stack and a modal stack over a root page; pages shown get Appearing, pages hidden Disappearing.</summary>
    internal class StackNavigation : INavigation
    {
        readonly Element owner;
        readonly Func<Page> root;
        readonly Func<bool> shown;
        internal readonly List<Page> Stack = new();
        internal readonly List<Page> Modal = new();

        public StackNavigation(Element owner, Func<Page> root, Func<bool> shown) { this.owner = owner; this.root = root; this.shown = shown; }

        /// <summary>The page on top: the last modal page, else the last pushed page, else the root.</summary>
        public Page Top => Modal.Count > 0 ? Modal[^1] : Stack.Count > 0 ? Stack[^1] : root();

        public IReadOnlyList<Page> NavigationStack
        {
            get { var r = root(); var l = new List<Page>(); if (r != null) l.Add(r); l.AddRange(Stack); return l; }
        }

        public IReadOnlyList<Page> ModalStack => Modal.ToList();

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

        public Task PushAsync(Page page) => PushAsync(page, true);
        public Task PushAsync(Page page, bool animated)
        {
            Change(() => { Stack.Add(page); owner.AddLogicalChild(page); });
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated)
        {
            if (Stack.Count == 0) return Task.FromResult<Page>(null);
            var page = Stack[^1];
            Change(() => Stack.RemoveAt(Stack.Count - 1));
            owner.RemoveLogicalChild(page);
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated)
        {
            var popped = Stack.ToList();
            Change(() => Stack.Clear());
            foreach (var p in popped) owner.RemoveLogicalChild(p);
            return Task.CompletedTask;
        }

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        public Task PushModalAsync(Page page, bool animated)
        {
            Change(() => { Modal.Add(page); owner.AddLogicalChild(page); });
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated)
        {
            if (Modal.Count == 0) return Task.FromResult<Page>(null);
            var page = Modal[^1];
            Change(() => Modal.RemoveAt(Modal.Count - 1));
            owner.RemoveLogicalChild(page);
            return Task.FromResult(page);
        }

        public void InsertPageBefore(Page page, Page before)
        {
            int i = Stack.IndexOf(before);
            Stack.Insert(i < 0 ? 0 : i, page);
            owner.AddLogicalChild(page);
        }

        public void RemovePage(Page page) => Change(() => { Stack.Remove(page); Modal.Remove(page); });

        /// <summary>Empties both stacks without events (an absolute Shell route resets them).</summary>
        internal void Reset()
        {
            foreach (var p in Stack.Concat(Modal).ToList()) owner.RemoveLogicalChild(p);
            Stack.Clear(); Modal.Clear();
        }
    }

    /// <summary>A page's Navigation: forwards to the Shell section, NavigationPage or window that holds the page.</summary>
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
                return Application.Current?.WindowNavigation ?? throw new InvalidOperationException("The page is not shown.");
            }
        }

        public IReadOnlyList<Page> NavigationStack => Target.NavigationStack;
        public IReadOnlyList<Page> ModalStack => Target.ModalStack;
        public Task PushAsync(Page p) => Target.PushAsync(p);
        public Task PushAsync(Page p, bool animated) => Target.PushAsync(p, animated);
        public Task<Page> PopAsync() => Target.PopAsync();
        public Task<Page> PopAsync(bool animated) => Target.PopAsync(animated);
        public Task PopToRootAsync() => Target.PopToRootAsync();
        public Task PopToRootAsync(bool animated) => Target.PopToRootAsync(animated);
        public Task PushModalAsync(Page p) => Target.PushModalAsync(p);
        public Task PushModalAsync(Page p, bool animated) => Target.PushModalAsync(p, animated);
        public Task<Page> PopModalAsync() => Target.PopModalAsync();
        public Task<Page> PopModalAsync(bool animated) => Target.PopModalAsync(animated);
        public void InsertPageBefore(Page p, Page before) => Target.InsertPageBefore(p, before);
        public void RemovePage(Page p) => Target.RemovePage(p);
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));

        bool hasAppeared;

        public Page() { Navigation = new NavigationProxy(this); }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource IconImageSource { get; set; }
        public ImageSource BackgroundImageSource { get; set; }
        public Thickness Padding { get; set; }
        public bool IsBusy { get; set; }
        public INavigation Navigation { get; }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;

        /// <summary>The page is now shown: OnAppearing, then Appearing (once until it disappears).</summary>
        public virtual void SendAppearing()
        {
            if (hasAppeared) return;
            hasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The page is no longer shown.</summary>
        public virtual void SendDisappearing()
        {
            if (!hasAppeared) return;
            hasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The phone's back button: true when the page handled it.</summary>
        public bool SendBackButtonPressed() => OnBackButtonPressed();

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

    public class TemplatedPage : Page { }

    [ContentProperty(nameof(Content))]
    public class ContentPage : TemplatedPage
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
        internal StackNavigation WindowNavigation { get; }

        public Application()
        {
            current = this;
            Device.MainContext ??= SynchronizationContext.Current;
            WindowNavigation = new StackNavigation(this, () => mainPage, () => mainPage?.HasAppeared == true);
        }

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

        public IDispatcher Dispatcher => Microsoft.Maui.Dispatching.Dispatcher.GetForCurrentThread();
        public AppTheme UserAppTheme { get; set; }
        public AppTheme RequestedTheme => AppTheme.Light;

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }

        protected override IEnumerable<Element> VisualChildren { get { if (mainPage != null) yield return mainPage; } }
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public enum AppTheme { Unspecified, Light, Dark }
}
