/*
 * Restyles the Telerik calendar's native Android view after the Forms calendar switches view mode.
 * The base switch runs first. Only when it succeeds, the new mode is Week or Month, and the native
 * day view exists does the renderer apply its styling. That styling installs the all-day event
 * adapter, limits the day's event area to 8:00–22:00, and hides grid lines, title and time lines.
 * It then paints date, today, selected and day-name cells white with black text. In every case the
 * base result is passed back unchanged, so callers still learn whether the mode actually changed.
 */
using System;
using Android.Graphics;
using Com.Telerik.Widget.Calendar;
using Obroto.Droid.ExtensionMethods;
using Telerik.XamarinForms.InputRenderer.Android;
using Telerik.XamarinForms.Input;
using Xamarin.Forms.Platform.Android;
[assembly: Xamarin.Forms.ExportRenderer(typeof(Obroto.ExtensionMethods.CustomAppointmentCalendar), typeof(Obroto.Droid.ExtensionMethods.CustomAppointmentCalendarRenderer))]

namespace Obroto.Droid.ExtensionMethods
{
    public class CustomAppointmentCalendarRenderer : CalendarRenderer
    {
        public override bool TrySetViewMode(CalendarViewMode view, bool isAnimated)
        {
            // The base call must come first: its result gates the styling, and the day view it
            // checks may not be usable before the switch.
            var result = base.TrySetViewMode(view, isAnimated);
            var calendarColor = Color.White;

            if ((view == CalendarViewMode.Week || view == CalendarViewMode.Month) && result && this.Control.DayView != null)
            {
                this.Control.DayView.EventDayViewAdapter = new MyDayViewEventCustomAdapter();

                // Times are milliseconds from midnight: 8 h gives 28,800,000 and 22 h gives
                // 79,200,000, cast to long for the native style.
                this.Control.DayView.DayEventsViewStyle.StartTime = (long)TimeSpan.FromHours(8).TotalMilliseconds;
                this.Control.DayView.DayEventsViewStyle.EndTime = (long)TimeSpan.FromHours(22).TotalMilliseconds;
                this.Control.DayView.DayEventsViewStyle.TimeLinesColor = (int)Color.Transparent;

                this.Control.DayView.AllDayEventsViewStyle.AllDayTextIsVisible = false;

                this.Control.ShowGridLines = false;
                this.Control.ShowTitle = false;

                var control = this.Control.Adapter;


                control.TodayCellBorderColor = (int)Color.Transparent;

                // Both arguments get the same white, so date cells look the same whichever state
                // the two arguments cover.
                control.SetDateCellBackgroundColor((int)calendarColor, (int)calendarColor);

                control.TodayCellBackgroundColor = (int)calendarColor;

                control.SelectedCellBackgroundColor = (int)calendarColor;
                control.DayNameBackgroundColor = (int)calendarColor;

                control.SelectedCellTextColor = (int)Color.Black;
                control.TodayCellSelectedTextColor = (int)Color.Black;

                // Date text uses two colors, black and dark gray, passed in that order.
                control.SetDateTextColor((int)Color.Black, (int)Color.DarkGray);

                // The 14 goes through the activity's ToPixels extension and is then truncated to
                // int for the native property.
                control.DateTextSize = (int)MainApplication.CurrentContextActivity.ToPixels(14);
                control.DateTextPosition = 48;
                control.DayNameTextPosition = 48;

                control.CapitalizeDayNames = true;

            }

            return result;
        }
    }


}
