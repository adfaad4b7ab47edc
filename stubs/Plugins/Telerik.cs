// Stand-in for Telerik UI for Xamarin (Forms side): RadCalendar, RadShapeRating, RadListView. Styles are stored, not drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Common
{
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T newValue) => NewValue = newValue;
        public T NewValue { get; }
    }
}

namespace Telerik.XamarinForms.Input
{
    public enum CalendarViewMode { Week, Month }

    public enum DisplayMode { Show, Hide }

    public interface IAppointment
    {
        DateTime StartDate { get; }
    }

    public class CalendarCellStyle
    {
        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }
        public Thickness BorderThickness { get; set; }
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public Color TextColor { get; set; }
        public Thickness Padding { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
    }

    public class RadCalendar : View
    {
        public static readonly BindableProperty AppointmentsSourceProperty = BindableProperty.Create(nameof(AppointmentsSource), typeof(IEnumerable), typeof(RadCalendar), null);
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(RadCalendar), null, BindingMode.TwoWay);
        public static readonly BindableProperty DisplayDateProperty = BindableProperty.Create(nameof(DisplayDate), typeof(DateTime), typeof(RadCalendar), default(DateTime),
            propertyChanged: (b, o, n) => ((RadCalendar)b).DisplayDateChanged?.Invoke(b, new ValueChangedEventArgs<object>(n)));
        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create(nameof(ViewMode), typeof(CalendarViewMode), typeof(RadCalendar), CalendarViewMode.Month);
        public static readonly BindableProperty WeekNumbersDisplayModeProperty = BindableProperty.Create(nameof(WeekNumbersDisplayMode), typeof(DisplayMode), typeof(RadCalendar), DisplayMode.Show);
        public static readonly BindableProperty DayNamesDisplayModeProperty = BindableProperty.Create(nameof(DayNamesDisplayMode), typeof(DisplayMode), typeof(RadCalendar), DisplayMode.Show);

        bool loaded;
        Page page;
        readonly HashSet<Element> watched = new HashSet<Element>();

        public RadCalendar()
        {
            DisplayDate = DateTime.Today;
        }

        public IEnumerable AppointmentsSource { get => (IEnumerable)GetValue(AppointmentsSourceProperty); set => SetValue(AppointmentsSourceProperty, value); }
        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        // The date whose month (or week) is on screen; changing it raises DisplayDateChanged.
        public DateTime DisplayDate { get => (DateTime)GetValue(DisplayDateProperty); set => SetValue(DisplayDateProperty, value); }
        public CalendarViewMode ViewMode { get => (CalendarViewMode)GetValue(ViewModeProperty); private set => SetValue(ViewModeProperty, value); }
        public DisplayMode WeekNumbersDisplayMode { get => (DisplayMode)GetValue(WeekNumbersDisplayModeProperty); set => SetValue(WeekNumbersDisplayModeProperty, value); }
        public DisplayMode DayNamesDisplayMode { get => (DisplayMode)GetValue(DayNamesDisplayModeProperty); set => SetValue(DayNamesDisplayModeProperty, value); }
        public CalendarCellStyle DayNameCellStyle { get; set; }
        public CalendarCellStyle WeekNumberCellStyle { get; set; }
        public CalendarCellStyle DayCellStyle { get; set; }
        public CalendarCellStyle TodayCellStyle { get; set; }
        public CalendarCellStyle OtherMonthCellStyle { get; set; }
        public CalendarCellStyle SelectedCellStyle { get; set; }

        // Raised once, after the page holding the calendar first appears (when the native calendar would be ready).
        public event EventHandler NativeControlLoaded;
        public event EventHandler<ValueChangedEventArgs<object>> DisplayDateChanged;

        // Called by the phone (`pick calendar DATE`): a date outside the shown week or month is swiped to (DisplayDate changes);
        // a shown one is tapped (SelectedDate).
        public void PickDate(DateTime date)
        {
            DateTime WeekStart(DateTime d) => d.Date.AddDays(-(int)d.DayOfWeek);
            bool shown = ViewMode == CalendarViewMode.Week ? WeekStart(date) == WeekStart(DisplayDate)
                : date.Year == DisplayDate.Year && date.Month == DisplayDate.Month;
            if (shown)
                SelectedDate = date.Date;
            else
                DisplayDate = date.Date;
        }

        /// <summary>
        /// This always returns true and ignores isAnimationEnabled, while in Telerik the result
        /// reports whether the view mode could be set, so false is possible there.
        /// </summary>
        public bool TrySetViewMode(CalendarViewMode view, bool isAnimationEnabled = true)
        {
            ViewMode = view;
            return true;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            FindPage();
        }

        // Follows the chain of parents up to the page; the tree may still be growing upwards while the XAML loads.
        void FindPage()
        {
            Element top = this;
            while (top.Parent != null)
                top = top.Parent;
            if (top is Page p)
            {
                if (page == p || loaded)
                    return;
                if (page != null)
                    page.Appearing -= OnPageAppearing;
                page = p;
                page.Appearing += OnPageAppearing;
                if (page.HasAppeared)
                    OnPageAppearing(page, EventArgs.Empty);
            }
            else if (top != this && watched.Add(top))
                top.PropertyChanged += (s, e) => { if (e.PropertyName == "Parent") FindPage(); };
        }

        void OnPageAppearing(object sender, EventArgs e)
        {
            if (loaded)
                return;
            loaded = true;
            page.Appearing -= OnPageAppearing;
            Device.BeginInvokeOnMainThread(() => NativeControlLoaded?.Invoke(this, EventArgs.Empty));
        }
    }

    public class RadShapeRating : View
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(RadShapeRating), 0d, BindingMode.TwoWay);

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    }
}

namespace Telerik.XamarinForms.DataControls
{
    public class RadListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadListView), null,
            propertyChanged: (b, o, n) => ((RadListView)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RadListView), null,
            propertyChanged: (b, o, n) => ((RadListView)b).BuildCells());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadListView), null, BindingMode.TwoWay);
        public static readonly BindableProperty LayoutDefinitionProperty = BindableProperty.Create(nameof(LayoutDefinition), typeof(ListViewLayoutBase), typeof(RadListView), null);
        public static readonly BindableProperty ItemStyleProperty = BindableProperty.Create(nameof(ItemStyle), typeof(ListViewItemStyle), typeof(RadListView), null);
        public static readonly BindableProperty SelectedItemStyleProperty = BindableProperty.Create(nameof(SelectedItemStyle), typeof(ListViewItemStyle), typeof(RadListView), null);
        public static readonly BindableProperty PressedItemStyleProperty = BindableProperty.Create(nameof(PressedItemStyle), typeof(ListViewItemStyle), typeof(RadListView), null);

        readonly List<Cell> cells = new List<Cell>();

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ListViewLayoutBase LayoutDefinition { get => (ListViewLayoutBase)GetValue(LayoutDefinitionProperty); set => SetValue(LayoutDefinitionProperty, value); }
        public ListViewItemStyle ItemStyle { get => (ListViewItemStyle)GetValue(ItemStyleProperty); set => SetValue(ItemStyleProperty, value); }
        public ListViewItemStyle SelectedItemStyle { get => (ListViewItemStyle)GetValue(SelectedItemStyleProperty); set => SetValue(SelectedItemStyleProperty, value); }
        public ListViewItemStyle PressedItemStyle { get => (ListViewItemStyle)GetValue(PressedItemStyleProperty); set => SetValue(PressedItemStyleProperty, value); }

        // One cell per item, built from ItemTemplate with the item as BindingContext.
        public IReadOnlyList<Cell> TemplatedItems => cells;
        public override IReadOnlyList<Element> LogicalChildren => cells.OfType<ViewCell>().Select(c => c.View).Where(v => v != null).ToList<Element>();

        // Called by the phone (`item N`): the person taps the N-th item (0-based).
        public void NotifyRowTapped(int index)
        {
            // Only SelectedItem changes here, and an index outside the cells throws
            // ArgumentOutOfRangeException from the list; the Telerik list also raises its
            // ItemTapped event for a tap.
            SelectedItem = cells[index].BindingContext;
        }

        void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged o)
                o.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged n)
                n.CollectionChanged += OnCollectionChanged;
            BuildCells();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildCells();

        /// <summary>
        /// Every source or template change, and every collection change notice, rebuilds a cell for
        /// each item at once, so all cells are new objects afterwards; Telerik's RadListView
        /// virtualizes instead, realizing and reusing cells only for the items in view.
        /// </summary>
        void BuildCells()
        {
            foreach (var c in cells)
                c.Parent = null;
            cells.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var content = ItemTemplate.CreateContent();
                var cell = content as Cell ?? new ViewCell { View = (View)content };
                cell.Parent = this;
                cell.BindingContext = item;
                cells.Add(cell);
            }
        }
    }
}

namespace Telerik.XamarinForms.DataControls.ListView
{
    public abstract class ListViewLayoutBase : BindableObject
    {
    }

    public class ListViewLinearLayout : ListViewLayoutBase
    {
        public static readonly BindableProperty ItemLengthProperty = BindableProperty.Create(nameof(ItemLength), typeof(double), typeof(ListViewLinearLayout), -1d);
        public static readonly BindableProperty VerticalItemSpacingProperty = BindableProperty.Create(nameof(VerticalItemSpacing), typeof(double), typeof(ListViewLinearLayout), 0d);

        public double ItemLength { get => (double)GetValue(ItemLengthProperty); set => SetValue(ItemLengthProperty, value); }
        public double VerticalItemSpacing { get => (double)GetValue(VerticalItemSpacingProperty); set => SetValue(VerticalItemSpacingProperty, value); }
    }

    public class ListViewItemStyle : BindableObject
    {
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ListViewItemStyle), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(ListViewItemStyle), 0d);

        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
    }

    // A template cell whose View is the item's content (as with ViewCell).
    public class ListViewTemplateCell : ViewCell
    {
    }
}
