// Stand-in for Xamarin.Forms pages and navigation: Application, Page (dialogs, appearing), ContentPage, NavigationPage, MasterDetailPage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.StandIn;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PopToRootAsync();
        void RemovePage(Page page);
        void InsertPageBefore(Page page, Page before);
    }

    // Element.Navigation: resolved at each call to the enclosing NavigationPage (from a MasterDetailPage: its Detail's; from a page
    // outside the shown tree, e.g. a popup: the shown one).
    sealed class NavigationProxy : INavigation
    {
        readonly Element owner;
        public NavigationProxy(Element owner) => this.owner = owner;

        NavigationPage Target
        {
            get
            {
                for (var e = owner; e != null; e = e.Parent)
                {
                    if (e is NavigationPage np)
                        return np;
                    if (e is MasterDetailPage md && md.Detail is NavigationPage dnp)
                        return dnp;
                }
                for (var p = Host.CurrentPage; p != null; p = p.Parent as Page)
                    if (p is NavigationPage np)
                        return np;
                return null;
            }
        }

        NavigationPage Required => Target ?? throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");

        public IReadOnlyList<Page> NavigationStack => Target?.Stack.ToList() ?? (IReadOnlyList<Page>)Array.Empty<Page>();
        public Task PushAsync(Page page) => Required.PushAsync(page);
        public Task<Page> PopAsync() => Required.PopAsync();
        public Task<Page> PopAsync(bool animated) => Required.PopAsync();
        public Task PopToRootAsync() => Required.PopToRootAsync();
        public void RemovePage(Page page) => Required.RemovePage(page);
        public void InsertPageBefore(Page page, Page before) => Required.InsertPageBefore(page, before);
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BP.Make<Page, string>(nameof(Title));
        public static readonly BindableProperty IconProperty = BP.Make<Page, FileImageSource>(nameof(Icon));
        public static readonly BindableProperty BackgroundImageProperty = BP.Make<Page, string>(nameof(BackgroundImage));
        public static readonly BindableProperty IsBusyProperty = BP.Make<Page, bool>(nameof(IsBusy));
        bool hasAppeared;

        public Page() => ToolbarItems = new ElementCollection<ToolbarItem>(this);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public FileImageSource Icon { get => (FileImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public string BackgroundImage { get => (string)GetValue(BackgroundImageProperty); set => SetValue(BackgroundImageProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public IList<ToolbarItem> ToolbarItems { get; }
        public bool HasAppeared => hasAppeared;

        public event EventHandler Appearing;

        // Pages shown together with this one (NavigationPage: its current page; MasterDetailPage: master and detail).
        internal virtual IEnumerable<Page> ShownChildren => Enumerable.Empty<Page>();

        public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var dialog = new HostDialog
            {
                Kind = "alert", Title = title, Message = message, Accept = accept,
                Choices = accept == null ? new List<string> { cancel } : new List<string> { accept, cancel },
                AlertResult = new TaskCompletionSource<bool>()
            };
            lock (Host.Dialogs)
                Host.Dialogs.Add(dialog);
            return dialog.AlertResult.Task;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var choices = new List<string>();
            if (destruction != null)
                choices.Add(destruction);
            choices.AddRange(buttons ?? Array.Empty<string>());
            if (cancel != null)
                choices.Add(cancel);
            var dialog = new HostDialog { Kind = "sheet", Title = title, Choices = choices, SheetResult = new TaskCompletionSource<string>() };
            lock (Host.Dialogs)
                Host.Dialogs.Add(dialog);
            return dialog.SheetResult.Task;
        }

        public void SendAppearing()
        {
            if (hasAppeared)
                return;
            hasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            foreach (var child in ShownChildren.ToList())
                child?.SendAppearing();
        }

        public void SendDisappearing()
        {
            if (!hasAppeared)
                return;
            // Forms also calls OnDisappearing and raises Disappearing here; this stub has neither,
            // so only the flag and the shown children change.
            hasAppeared = false;
            foreach (var child in ShownChildren.ToList())
                child?.SendDisappearing();
        }

        // The person presses Back: true when handled (a NavigationPage pops).
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        protected virtual void OnAppearing() { }
        /// <summary>
        /// Always false in this stub; in Forms a page whose parent is the Application but which is
        /// not its MainPage tries to pop the modal stack and returns true unless that is cancelled.
        /// </summary>
        protected virtual bool OnBackButtonPressed() => false;

        // Shows `page` in place of `old` (Detail, MainPage ...) when this container is shown.
        internal void Replace(Page old, Page page)
        {
            Adopt(old, page);
            if (hasAppeared)
            {
                old?.SendDisappearing();
                page?.SendAppearing();
                Host.NotifyShown();
            }
        }

        public PlatformConfiguration.IPlatformElementConfiguration<T, Page> On<T>() where T : PlatformConfiguration.IConfigPlatform
            => new PlatformConfiguration.PlatformElementConfiguration<T, Page>(this);
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = BP.Make<ContentPage, View>(nameof(Content), changed: (p, o, n) => p.Adopt(o, n));
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public override IReadOnlyList<Element> LogicalChildren => Content == null ? Array.Empty<Element>() : new Element[] { Content };
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty BarBackgroundColorProperty = BP.Make<NavigationPage, Color>(nameof(BarBackgroundColor), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BP.Make<NavigationPage, Color>(nameof(BarTextColor), Color.Default);
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage), null);
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        internal readonly List<Page> Stack = new List<Page>();

        public NavigationPage() { }

        public NavigationPage(Page root)
        {
            Stack.Add(root);
            Adopt(null, root);
        }

        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
        public Page CurrentPage => Stack.LastOrDefault();
        public Page RootPage => Stack.FirstOrDefault();
        public IReadOnlyList<Page> NavigationStack => Stack.ToList();
        public override IReadOnlyList<Element> LogicalChildren => CurrentPage == null ? Array.Empty<Element>() : new Element[] { CurrentPage };
        internal override IEnumerable<Page> ShownChildren => Stack.Count == 0 ? Enumerable.Empty<Page>() : new[] { CurrentPage };

        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);

        public Task PushAsync(Page page)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            if (Stack.Contains(page))
                throw new InvalidOperationException("Page must not already belong to a navigation stack.");
            var previous = CurrentPage;
            Stack.Add(page);
            Adopt(null, page);
            OnPropertyChanged(nameof(CurrentPage));
            if (HasAppeared)
            {
                previous?.SendDisappearing();
                page.SendAppearing();
                Host.NotifyShown();
            }
            // Returns a task that is already complete and raises no Pushed event, which Forms
            // raises.
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            if (Stack.Count <= 1)
                return Task.FromResult<Page>(null);
            var page = CurrentPage;
            Stack.RemoveAt(Stack.Count - 1);
            OnPropertyChanged(nameof(CurrentPage));
            if (HasAppeared)
            {
                page.SendDisappearing();
                CurrentPage.SendAppearing();
            }
            Adopt(page, null);
            if (HasAppeared)
                Host.NotifyShown();
            return Task.FromResult(page);
        }

        public Task PopToRootAsync()
        {
            if (Stack.Count <= 1)
                return Task.CompletedTask;
            var top = CurrentPage;
            var removed = Stack.Skip(1).ToList();
            Stack.RemoveRange(1, Stack.Count - 1);
            OnPropertyChanged(nameof(CurrentPage));
            if (HasAppeared)
            {
                top.SendDisappearing();
                RootPage.SendAppearing();
            }
            foreach (var p in removed)
                Adopt(p, null);
            if (HasAppeared)
                Host.NotifyShown();
            return Task.CompletedTask;
        }

        public void RemovePage(Page page)
        {
            if (page == CurrentPage && page == RootPage)
                throw new InvalidOperationException("Cannot remove root page when it is also the currently displayed page.");
            if (page == CurrentPage)
            {
                PopAsync();
                return;
            }
            if (!Stack.Remove(page))
                throw new ArgumentException("Page to remove must be contained on this Navigation Page");
            Adopt(page, null);
        }

        public void InsertPageBefore(Page page, Page before)
        {
            int i = Stack.IndexOf(before);
            if (i < 0)
                throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
            // A null page is not rejected and gets inserted, where Forms throws
            // ArgumentNullException.
            if (Stack.Contains(page))
                throw new ArgumentException("Cannot insert page which is already in the navigation stack");
            Stack.Insert(i, page);
            Adopt(null, page);
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != null && CurrentPage.SendBackButtonPressed())
                return true;
            if (Stack.Count > 1)
            {
                PopAsync();
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }

    public class MasterDetailPage : Page
    {
        /// <summary>
        /// Master and Detail take null or an already parented page here, where Forms throws
        /// ArgumentNullException for null and InvalidOperationException for a page that has a
        /// parent.
        /// </summary>
        public static readonly BindableProperty MasterProperty = BP.Make<MasterDetailPage, Page>(nameof(Master), changed: (m, o, n) => m.Replace(o, n));
        public static readonly BindableProperty DetailProperty = BP.Make<MasterDetailPage, Page>(nameof(Detail), changed: (m, o, n) => m.Replace(o, n));
        public static readonly BindableProperty IsPresentedProperty = BP.Make<MasterDetailPage, bool>(nameof(IsPresented), false, BindingMode.TwoWay);
        public static readonly BindableProperty IsGestureEnabledProperty = BP.Make<MasterDetailPage, bool>(nameof(IsGestureEnabled), true);

        public Page Master { get => (Page)GetValue(MasterProperty); set => SetValue(MasterProperty, value); }
        public Page Detail { get => (Page)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
        public bool IsPresented { get => (bool)GetValue(IsPresentedProperty); set => SetValue(IsPresentedProperty, value); }
        public bool IsGestureEnabled { get => (bool)GetValue(IsGestureEnabledProperty); set => SetValue(IsGestureEnabledProperty, value); }

        public override IReadOnlyList<Element> LogicalChildren => new Element[] { Master, Detail }.Where(p => p != null).ToList();
        internal override IEnumerable<Page> ShownChildren => new[] { Master, Detail }.Where(p => p != null);

        protected override bool OnBackButtonPressed()
        {
            if (IsPresented && Master != null && Master.SendBackButtonPressed())
                return true;
            if (Detail != null && Detail.SendBackButtonPressed())
                return true;
            return base.OnBackButtonPressed();
        }
    }

    public class Application : Element
    {
        static Application current;
        ResourceDictionary resources;
        Page mainPage;

        public Application() => Current = this;

        public static Application Current { get => current; set => current = value; }

        public Page MainPage
        {
            get => mainPage;
            set
            {
                // Null is accepted here, where Forms throws ArgumentNullException; the old page's
                // disappearing and the new page's appearing are sent at once, where in Forms the
                // platform sends them when it shows the page.
                if (mainPage == value)
                    return;
                var old = mainPage;
                mainPage = value;
                old?.SendDisappearing();
                Adopt(old, value);
                OnPropertyChanged();
                value?.SendAppearing();
                Host.NotifyShown();
            }
        }

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set
            {
                resources = value;
                StyleEngine.ApplyDeep(this);
            }
        }

        internal ResourceDictionary ResourcesIfAny => resources;
        public override IReadOnlyList<Element> LogicalChildren => mainPage == null ? Array.Empty<Element>() : new Element[] { mainPage };
    }
}
