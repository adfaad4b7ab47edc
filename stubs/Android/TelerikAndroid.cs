// Stand-in for Telerik UI for Android's calendar (Com.Telerik.Widget.Calendar): a calendar view that keeps its
// colours, text sizes and day-view style as set.
using Android.Content;

namespace Com.Telerik.Widget.Calendar
{
    public class CalendarCell { }

    public class CalendarAdapter
    {
        public int TodayCellBorderColor { get; set; }
        public int TodayCellBackgroundColor { get; set; }
        public int SelectedCellBackgroundColor { get; set; }
        public int DayNameBackgroundColor { get; set; }
        public int SelectedCellTextColor { get; set; }
        public int TodayCellSelectedTextColor { get; set; }
        public int DateCellBackgroundColor { get; private set; }
        public int DateTextColor { get; private set; }
        public int DisabledDateTextColor { get; private set; }
        public float DateTextSize { get; set; }
        public int DateTextPosition { get; set; }
        public int DayNameTextPosition { get; set; }
        public bool CapitalizeDayNames { get; set; }

        /// <summary>
        /// The disabled colour is dropped here, while the real adapter uses it for the background
        /// of disabled date cells.
        /// </summary>
        public void SetDateCellBackgroundColor(int enabledColor, int disabledColor) => DateCellBackgroundColor = enabledColor;

        public void SetDateTextColor(int enabledColor, int disabledColor)
        {
            DateTextColor = enabledColor;
            DisabledDateTextColor = disabledColor;
        }
    }

    public class RadCalendarView : Android.Views.View
    {
        public RadCalendarView(Context context) : base(context) { DayView = new Dayview.CalendarDayView(); }
        public Dayview.CalendarDayView DayView { get; }
        public bool ShowGridLines { get; set; } = true;
        public bool ShowTitle { get; set; } = true;
        public CalendarAdapter Adapter { get; set; } = new CalendarAdapter();
    }
}

namespace Com.Telerik.Widget.Calendar.Events
{
    public class Event
    {
        public bool AllDay { get; set; }
    }
}

namespace Com.Telerik.Widget.Calendar.Dayview
{
    public class DayEventsViewStyle
    {
        public long StartTime { get; set; }
        public long EndTime { get; set; }
        public int TimeLinesColor { get; set; }
    }

    public class AllDayEventsViewStyle
    {
        public bool AllDayTextIsVisible { get; set; } = true;
    }

    public class CalendarDayView
    {
        public EventDayViewAdapter EventDayViewAdapter { get; set; }
        public DayEventsViewStyle DayEventsViewStyle { get; } = new DayEventsViewStyle();
        public AllDayEventsViewStyle AllDayEventsViewStyle { get; } = new AllDayEventsViewStyle();
    }

    public class EventDayViewAdapter
    {
        readonly Context context;
        public EventDayViewAdapter(Context context) { this.context = context; }

        // An all-day event gets the all-day view, any other the plain event view.
        public virtual Android.Views.View GetView(Events.Event e, long date) => e.AllDay ? new AllDayEventView(context) : new Android.Views.View(context);
    }

    public class AllDayEventView : Android.Views.View
    {
        public AllDayEventView(Context context) : base(context) { }
        public int TextColor { get; set; }
    }
}

namespace Com.Telerik.Widget.Calendar.Decorations
{
    public class CircularCellDecorator
    {
        /// <summary>
        /// The owner calendar is not kept in this stub.
        /// </summary>
        public CircularCellDecorator(RadCalendarView owner) { }
        public Android.Graphics.Paint Paint { get; } = new Android.Graphics.Paint();
        /// <summary>
        /// Draws nothing in this stub, where the real decorator paints a circle on the cell with
        /// its Paint.
        /// </summary>
        protected virtual void RenderDecorationForCell(Android.Graphics.Canvas canvas, CalendarCell cell) { }
    }
}
