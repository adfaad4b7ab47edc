/*
 * Supplies event views for the calendar's day view, built on the current activity. All-day events
 * get a light blue background and dark blue text. Other events keep the base adapter's view.
 */
using Android.Views;


namespace Obroto.Droid.ExtensionMethods
{
    public class MyDayViewEventCustomAdapter : Com.Telerik.Widget.Calendar.Dayview.EventDayViewAdapter
    {
        public MyDayViewEventCustomAdapter() : base(MainApplication.CurrentContextActivity)
        {
        }

        public override View GetView(Com.Telerik.Widget.Calendar.Events.Event e, long date)
        {
            var v = base.GetView(e, date);

            // Only all-day events are cast to AllDayEventView before being recolored.
            if (e.AllDay)
            {
                (v as Com.Telerik.Widget.Calendar.Dayview.AllDayEventView).SetBackgroundColor(new Android.Graphics.Color(218, 238, 251));
                (v as Com.Telerik.Widget.Calendar.Dayview.AllDayEventView).TextColor = (int)new Android.Graphics.Color(66, 77, 130);
            }
            return v;
        }
    }
}
