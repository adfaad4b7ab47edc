// Stand-in for Xamarin.Forms views, layouts, cells, ListView, gestures and menu items (bindable state and events; nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class NavigableElement : Element
    {
        public static readonly BindableProperty StyleClassProperty = BP.Make<NavigableElement, IList<string>>(nameof(StyleClass));
        INavigation navigation;

        public INavigation Navigation => navigation ??= new NavigationProxy(this);
        public IList<string> StyleClass { get => (IList<string>)GetValue(StyleClassProperty); set => SetValue(StyleClassProperty, value); }
    }

    public class VisualElement : NavigableElement
    {
        public static readonly BindableProperty IsVisibleProperty = BP.Make<VisualElement, bool>(nameof(IsVisible), true);
        public static readonly BindableProperty IsEnabledProperty = BP.Make<VisualElement, bool>(nameof(IsEnabled), true);
        public static readonly BindableProperty BackgroundColorProperty = BP.Make<VisualElement, Color>(nameof(BackgroundColor), Color.Default);
        public static readonly BindableProperty HeightRequestProperty = BP.Make<VisualElement, double>(nameof(HeightRequest), -1d);
        public static readonly BindableProperty WidthRequestProperty = BP.Make<VisualElement, double>(nameof(WidthRequest), -1d);
        ResourceDictionary resources;

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }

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

        public event EventHandler<FocusEventArgs> Unfocused;

        /// <summary>
        /// Always returns true and changes nothing, raising no Focused event, unlike Xamarin.Forms,
        /// where the platform is asked to move focus and the result tells whether it did.
        /// </summary>
        public bool Focus() => true;

        /// <summary>
        /// Raises Unfocused at once, even on an element that never had focus, unlike Xamarin.Forms,
        /// which raises it only when focus actually leaves the element.
        /// </summary>
        public void Unfocus() => Unfocused?.Invoke(this, new FocusEventArgs());
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty HorizontalOptionsProperty = BP.Make<View, LayoutOptions>(nameof(HorizontalOptions), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BP.Make<View, LayoutOptions>(nameof(VerticalOptions), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BP.Make<View, Thickness>(nameof(Margin));

        public View() => GestureRecognizers = new ElementCollection<IGestureRecognizer>(this);

        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers { get; }
    }

    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BP.Make<Layout, Thickness>(nameof(Padding));
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
    }

    [ContentProperty(nameof(Children))]
    public abstract class Layout<T> : Layout where T : View
    {
        ElementCollection<T> children;
        public IList<T> Children => children ??= CreateChildren();
        internal virtual ElementCollection<T> CreateChildren() => new ElementCollection<T>(this);
        public override IReadOnlyList<Element> LogicalChildren => Children.Cast<Element>().ToList();
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BP.Make<StackLayout, StackOrientation>(nameof(Orientation));
        public static readonly BindableProperty SpacingProperty = BP.Make<StackLayout, double>(nameof(Spacing), 6d);
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty RowSpacingProperty = BP.Make<Grid, double>(nameof(RowSpacing), 6d);
        public static readonly BindableProperty ColumnSpacingProperty = BP.Make<Grid, double>(nameof(ColumnSpacing), 6d);

        public new IGridList<View> Children => (IGridList<View>)base.Children;
        internal override ElementCollection<View> CreateChildren() => new GridList(this);
        public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new ColumnDefinitionCollection();
        public RowDefinitionCollection RowDefinitions { get; set; } = new RowDefinitionCollection();
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }
        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }

        public static void SetRow(BindableObject b, int v) => b.SetValue(RowProperty, v);
        public static void SetColumn(BindableObject b, int v) => b.SetValue(ColumnProperty, v);
        public static void SetRowSpan(BindableObject b, int v) => b.SetValue(RowSpanProperty, v);
        public static void SetColumnSpan(BindableObject b, int v) => b.SetValue(ColumnSpanProperty, v);

        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
        }

        sealed class GridList : ElementCollection<View>, IGridList<View>
        {
            public GridList(Element owner) : base(owner) { }

            public void Add(View view, int left, int top)
            {
                SetColumn(view, left);
                SetRow(view, top);
                SetColumnSpan(view, 1);
                SetRowSpan(view, 1);
                Add(view);
            }
        }
    }

    public class ColumnDefinition : BindableObject
    {
        public static readonly BindableProperty WidthProperty = BP.Make<ColumnDefinition, GridLength>(nameof(Width), GridLength.Star);
        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    }

    public class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BP.Make<RowDefinition, GridLength>(nameof(Height), GridLength.Star);
        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    }

    public class ColumnDefinitionCollection : List<ColumnDefinition> { }
    public class RowDefinitionCollection : List<RowDefinition> { }

    [ContentProperty(nameof(Content))]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = BP.Make<ScrollView, View>(nameof(Content), changed: (o, old, n) => o.Adopt(old, n));
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public override IReadOnlyList<Element> LogicalChildren => Content == null ? Array.Empty<Element>() : new Element[] { Content };
    }

    [ContentProperty(nameof(Text))]
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BP.Make<Label, string>(nameof(Text));
        public static readonly BindableProperty TextColorProperty = BP.Make<Label, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BP.Make<Label, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = BP.Make<Label, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty FontFamilyProperty = BP.Make<Label, string>(nameof(FontFamily));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BP.Make<Label, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = BP.Make<Label, TextAlignment>(nameof(VerticalTextAlignment));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BP.Make<Button, string>(nameof(Text));
        public static readonly BindableProperty ImageProperty = BP.Make<Button, FileImageSource>(nameof(Image));
        public static readonly BindableProperty BorderColorProperty = BP.Make<Button, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BP.Make<Button, double>(nameof(BorderWidth), -1d);
        public static readonly BindableProperty BorderRadiusProperty = BP.Make<Button, int>(nameof(BorderRadius), 5);
        public static readonly BindableProperty CommandProperty = BP.Make<Button, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = BP.Make<Button, object>(nameof(CommandParameter));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public FileImageSource Image { get => (FileImageSource)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int BorderRadius { get => (int)GetValue(BorderRadiusProperty); set => SetValue(BorderRadiusProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event EventHandler Clicked;

        // The person taps the button: Clicked, then Command(CommandParameter).
        public void SendClicked()
        {
            // IsEnabled is neither checked here nor tied to Command.CanExecute, unlike
            // Xamarin.Forms, where a button whose command cannot execute is disabled and a
            // disabled button runs neither Clicked nor the command.
            Clicked?.Invoke(this, EventArgs.Empty);
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter))
                cmd.Execute(CommandParameter);
        }
    }

    public class InputView : View
    {
        public static readonly BindableProperty KeyboardProperty = BP.Make<InputView, Keyboard>(nameof(Keyboard), Keyboard.Default);
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty TextProperty = BP.Make<Entry, string>(nameof(Text), null, BindingMode.TwoWay,
            (e, o, n) => e.TextChanged?.Invoke(e, new TextChangedEventArgs()));
        public static readonly BindableProperty PlaceholderProperty = BP.Make<Entry, string>(nameof(Placeholder));
        public static readonly BindableProperty PlaceholderColorProperty = BP.Make<Entry, Color>(nameof(PlaceholderColor), Color.Default);
        public static readonly BindableProperty IsPasswordProperty = BP.Make<Entry, bool>(nameof(IsPassword));
        public static readonly BindableProperty TextColorProperty = BP.Make<Entry, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BP.Make<Entry, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BP.Make<Entry, TextAlignment>(nameof(HorizontalTextAlignment));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Editor : InputView
    {
        public static readonly BindableProperty TextProperty = BP.Make<Editor, string>(nameof(Text), null, BindingMode.TwoWay,
            (e, o, n) => e.TextChanged?.Invoke(e, new TextChangedEventArgs()));
        public static readonly BindableProperty PlaceholderProperty = BP.Make<Editor, string>(nameof(Placeholder));
        public static readonly BindableProperty TextColorProperty = BP.Make<Editor, Color>(nameof(TextColor), Color.Default);
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class SearchBar : InputView
    {
        public static readonly BindableProperty TextProperty = BP.Make<SearchBar, string>(nameof(Text), null, BindingMode.TwoWay,
            (e, o, n) => e.TextChanged?.Invoke(e, new TextChangedEventArgs()));
        public static readonly BindableProperty PlaceholderProperty = BP.Make<SearchBar, string>(nameof(Placeholder));
        public static readonly BindableProperty PlaceholderColorProperty = BP.Make<SearchBar, Color>(nameof(PlaceholderColor), Color.Default);
        public static readonly BindableProperty TextColorProperty = BP.Make<SearchBar, Color>(nameof(TextColor), Color.Default);
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler SearchButtonPressed;

        // The person presses the search key.
        public void OnSearchButtonPressed() => SearchButtonPressed?.Invoke(this, EventArgs.Empty);
    }

    public class Picker : View
    {
        public static readonly BindableProperty TitleProperty = BP.Make<Picker, string>(nameof(Title));
        public static readonly BindableProperty TextColorProperty = BP.Make<Picker, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty ItemsSourceProperty = BP.Make<Picker, IList>(nameof(ItemsSource), changed: (p, o, n) => p.ItemsSourceChanged(o, n));
        public static readonly BindableProperty SelectedIndexProperty = BP.Make<Picker, int>(nameof(SelectedIndex), -1, BindingMode.TwoWay,
            (p, o, n) => { p.UpdateSelectedItem(); p.SelectedIndexChanged?.Invoke(p, EventArgs.Empty); },
            (p, v) => Math.Max(-1, Math.Min(v, p.Items.Count - 1)));
        public static readonly BindableProperty SelectedItemProperty = BP.Make<Picker, object>(nameof(SelectedItem), null, BindingMode.TwoWay,
            (p, o, n) => { if (!p.updating) p.SelectedIndex = p.IndexOf(n); });
        readonly ObservableCollection<string> items = new ObservableCollection<string>();
        bool resetting, updating;

        public Picker() => items.CollectionChanged += (s, e) =>
        {
            if (!resetting)
                ClampAndUpdate();
        };

        public IList<string> Items => items;
        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public BindingBase ItemDisplayBinding { get; set; }
        public event EventHandler SelectedIndexChanged;

        int IndexOf(object item) => item == null ? -1 : ItemsSource != null ? ItemsSource.IndexOf(item) : items.IndexOf(item as string ?? item.ToString());

        string Display(object item)
        {
            if (item != null && ItemDisplayBinding is Binding b && !string.IsNullOrEmpty(b.Path))
                foreach (var part in b.Path.Split('.'))
                    item = item == null ? null : BindingExpression.ReadMember(item, part);
            return item?.ToString();
        }

        void ItemsSourceChanged(IList old, IList list)
        {
            if (old is INotifyCollectionChanged o)
                o.CollectionChanged -= SourceCollectionChanged;
            if (list is INotifyCollectionChanged n)
                n.CollectionChanged += SourceCollectionChanged;
            SourceCollectionChanged(null, null);
        }

        void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            resetting = true;
            items.Clear();
            foreach (var item in ItemsSource ?? Array.Empty<object>())
                items.Add(Display(item));
            resetting = false;
            ClampAndUpdate();
        }

        void ClampAndUpdate()
        {
            SelectedIndex = Math.Max(-1, Math.Min(SelectedIndex, items.Count - 1));
            UpdateSelectedItem();
        }

        void UpdateSelectedItem()
        {
            int i = SelectedIndex;
            updating = true;
            try
            {
                SelectedItem = i < 0 ? null : ItemsSource != null ? (i < ItemsSource.Count ? ItemsSource[i] : null) : items[i];
            }
            finally
            {
                updating = false;
            }
        }
    }

    public class DatePicker : View
    {
        public static readonly BindableProperty DateProperty = BP.Make<DatePicker, DateTime>(nameof(Date), DateTime.Today, BindingMode.TwoWay,
            coerce: (d, v) => v.Date < d.MinimumDate ? d.MinimumDate : v.Date > d.MaximumDate ? d.MaximumDate : v.Date);
        public static readonly BindableProperty MinimumDateProperty = BP.Make<DatePicker, DateTime>(nameof(MinimumDate), new DateTime(1900, 1, 1));
        public static readonly BindableProperty MaximumDateProperty = BP.Make<DatePicker, DateTime>(nameof(MaximumDate), new DateTime(2100, 12, 31));
        public static readonly BindableProperty FormatProperty = BP.Make<DatePicker, string>(nameof(Format), "d");
        public static readonly BindableProperty TextColorProperty = BP.Make<DatePicker, Color>(nameof(TextColor), Color.Default);
        public DateTime Date { get => (DateTime)GetValue(DateProperty); set => SetValue(DateProperty, value); }
        public DateTime MinimumDate { get => (DateTime)GetValue(MinimumDateProperty); set => SetValue(MinimumDateProperty, value); }
        public DateTime MaximumDate { get => (DateTime)GetValue(MaximumDateProperty); set => SetValue(MaximumDateProperty, value); }
        public string Format { get => (string)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = BP.Make<Switch, bool>(nameof(IsToggled), false, BindingMode.TwoWay,
            (s, o, n) => s.Toggled?.Invoke(s, new ToggledEventArgs(n)));
        public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }
        public event EventHandler<ToggledEventArgs> Toggled;
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BP.Make<Image, ImageSource>(nameof(Source));
        public static readonly BindableProperty AspectProperty = BP.Make<Image, Aspect>(nameof(Aspect));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
    }

    public class BoxView : View
    {
    }

    public class WebView : View
    {
        public static readonly BindableProperty SourceProperty = BP.Make<WebView, WebViewSource>(nameof(Source));
        public WebViewSource Source { get => (WebViewSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    }

    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BP.Make<ActivityIndicator, bool>(nameof(IsRunning));
        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
    }

    public abstract class ItemsView<TVisual> : View where TVisual : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BP.Make<ItemsView<TVisual>, IEnumerable>(nameof(ItemsSource),
            changed: (v, o, n) => v.OnItemsSourceChanged(o, n));
        public static readonly BindableProperty ItemTemplateProperty = BP.Make<ItemsView<TVisual>, DataTemplate>(nameof(ItemTemplate),
            changed: (v, o, n) => v.OnItemsSourceChanged(v.ItemsSource, v.ItemsSource));
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        internal virtual void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue) { }
    }

    public class ListView : ItemsView<Cell>
    {
        public static readonly BindableProperty SelectedItemProperty = BP.Make<ListView, object>(nameof(SelectedItem), null, BindingMode.OneWayToSource,
            (l, o, n) => l.ItemSelected?.Invoke(l, new SelectedItemChangedEventArgs(n)));
        public static readonly BindableProperty RowHeightProperty = BP.Make<ListView, int>(nameof(RowHeight), -1);
        public static readonly BindableProperty HasUnevenRowsProperty = BP.Make<ListView, bool>(nameof(HasUnevenRows));
        public static readonly BindableProperty SeparatorVisibilityProperty = BP.Make<ListView, SeparatorVisibility>(nameof(SeparatorVisibility));
        public static readonly BindableProperty SeparatorColorProperty = BP.Make<ListView, Color>(nameof(SeparatorColor), Color.Default);
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BP.Make<ListView, bool>(nameof(IsPullToRefreshEnabled));
        public static readonly BindableProperty IsRefreshingProperty = BP.Make<ListView, bool>(nameof(IsRefreshing), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BP.Make<ListView, ICommand>(nameof(RefreshCommand));
        public static readonly BindableProperty HeaderProperty = BP.Make<ListView, object>(nameof(Header), changed: (l, o, n) => l.Adopt(o as Element, n as Element));
        public static readonly BindableProperty FooterProperty = BP.Make<ListView, object>(nameof(Footer), changed: (l, o, n) => l.Adopt(o as Element, n as Element));
        readonly List<Cell> cells = new List<Cell>();
        readonly List<object> items = new List<object>();

        public ListView() { }
        public ListView(ListViewCachingStrategy cachingStrategy) => CachingStrategy = cachingStrategy;

        /// <summary>
        /// Stored only: every change to ItemsSource builds new cells, unlike Xamarin.Forms, where
        /// RecycleElement makes the list reuse cells and rebind them to other items.
        /// </summary>
        public ListViewCachingStrategy CachingStrategy { get; set; }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
        public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }

        // The cells built from ItemTemplate, one per item of ItemsSource (BindingContext = the item).
        public IReadOnlyList<Cell> TemplatedItems => cells;

        public override IReadOnlyList<Element> LogicalChildren
        {
            get
            {
                var list = new List<Element>();
                if (Header is View h)
                    list.Add(h);
                list.AddRange(cells.Select(c => c is ViewCell vc ? (Element)vc.View : c).Where(e => e != null));
                if (Footer is View f)
                    list.Add(f);
                return list;
            }
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        internal override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged o)
                o.CollectionChanged -= CollectionChanged;
            if (newValue is INotifyCollectionChanged n)
                n.CollectionChanged += CollectionChanged;
            Rebuild();
        }

        void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        /// <summary>
        /// Any change to the source, even one added item, drops and recreates every cell, so cell
        /// instances do not survive a change, unlike Xamarin.Forms, which updates only the rows
        /// that changed.
        /// </summary>
        void Rebuild()
        {
            foreach (var c in cells)
                Adopt(c, null);
            cells.Clear();
            items.Clear();
            foreach (var item in ItemsSource ?? Array.Empty<object>())
            {
                var content = ItemTemplate?.CreateContent();
                var cell = content as Cell ?? (content is View v ? new ViewCell { View = v } : new TextCell { Text = item?.ToString() });
                cell.BindingContext = item;
                Adopt(null, cell);
                cells.Add(cell);
                items.Add(item);
            }
            OnPropertyChanged(nameof(TemplatedItems));
        }

        // The person taps row `index`: SelectedItem (raises ItemSelected when it changes), then ItemTapped.
        public void NotifyRowTapped(int index)
        {
            // The cell is not told of the tap, since Cell here has no Tapped event, unlike
            // Xamarin.Forms, where the tapped cell also raises its own Tapped.
            var item = items[index];
            SelectedItem = item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
        }

        public void EndRefresh() => IsRefreshing = false;
    }

    public abstract class Cell : Element
    {
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        View view;
        public View View
        {
            get => view;
            set
            {
                var old = view;
                view = value;
                Adopt(old, value);
                OnPropertyChanged();
            }
        }
        public override IReadOnlyList<Element> LogicalChildren => view == null ? Array.Empty<Element>() : new Element[] { view };
    }

    public class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BP.Make<TextCell, string>(nameof(Text));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }

    public class DataTemplate
    {
        readonly Func<object> load;
        public DataTemplate() { }
        public DataTemplate(Func<object> loadTemplate) => load = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate));
        /// <summary>
        /// A template made without a load function returns null here, so ListView falls back to a
        /// TextCell, unlike Xamarin.Forms, which throws InvalidOperationException when a template
        /// has nothing to load.
        /// </summary>
        public object CreateContent() => load?.Invoke();
    }

    public interface IGestureRecognizer { }

    public class GestureRecognizer : Element, IGestureRecognizer { }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BP.Make<TapGestureRecognizer, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = BP.Make<TapGestureRecognizer, object>(nameof(CommandParameter));
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BP.Make<TapGestureRecognizer, int>(nameof(NumberOfTapsRequired), 1);
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }
        public event EventHandler Tapped;

        // The person taps `sender` (the view carrying this recognizer): Tapped, then Command(CommandParameter).
        public void SendTapped(View sender)
        {
            // Handlers get EventArgs.Empty and one call counts as a full tap whatever
            // NumberOfTapsRequired says, unlike Xamarin.Forms, which passes TappedEventArgs
            // carrying CommandParameter and runs the command before raising Tapped.
            Tapped?.Invoke(sender, EventArgs.Empty);
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter))
                cmd.Execute(CommandParameter);
        }
    }

    /// <summary>
    /// This MenuItem has no Command or CommandParameter, so activating it only raises Clicked,
    /// unlike Xamarin.Forms, where Activate also runs the item's command.
    /// </summary>
    public class MenuItem : Element
    {
        public static readonly BindableProperty TextProperty = BP.Make<MenuItem, string>(nameof(Text));
        public static readonly BindableProperty IconProperty = BP.Make<MenuItem, FileImageSource>(nameof(Icon));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public FileImageSource Icon { get => (FileImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public event EventHandler Clicked;

        // The person chooses the item.
        public void Activate() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class ToolbarItem : MenuItem
    {
        public ToolbarItem() { }

        /// <summary>
        /// Order and priority are accepted but dropped, unlike Xamarin.Forms, which keeps them in
        /// the Order and Priority properties.
        /// </summary>
        public ToolbarItem(string name, string icon, Action activated, ToolbarItemOrder order = ToolbarItemOrder.Default, int priority = 0)
        {
            Text = name;
            Icon = icon;
            if (activated != null)
                Clicked += (s, e) => activated();
        }
    }
}
