/*
 * Draws the calendar's circular cell decoration in a color fixed at construction, by setting the
 * inherited Paint's color just before each base render.
 */
using Com.Telerik.Widget.Calendar.Decorations;
using Com.Telerik.Widget.Calendar;
using Android.Graphics;

namespace Obroto.Droid.ExtensionMethods
{
    public class CustomCircularCellDecorator : CircularCellDecorator
    {
        Color color;

        public CustomCircularCellDecorator(RadCalendarView owner, Color color) : base(owner)
        {
            this.color = color;
        }

        protected override void RenderDecorationForCell(Canvas canvas, CalendarCell cell)
        {
            // The color is set on every call, right before the base draws with this Paint.
            this.Paint.Color = color;
            base.RenderDecorationForCell(canvas, cell);
        }

    }
}
