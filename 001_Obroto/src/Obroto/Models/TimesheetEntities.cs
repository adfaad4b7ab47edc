using System;
using Xamarin.Forms;

namespace Obroto.Models
{
    /// <summary>
    /// Week to choose in the week pickers.
    /// </summary>
    public class TimesheetWeekSelectInfoEntity
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string DisplayDate { get; set; }
    }

    /// <summary>
    /// Row of the invoice report.
    /// </summary>
    public class TimesheetListInfoEntity
    {
        public int TimesheetId { get; set; }
        public string WeekDateText { get; set; }
        public string TotalVisitsText { get; set; }
    }

    /// <summary>
    /// Day of a timesheet with the patients visited.
    /// </summary>
    public class TimesheetVisitInfoEntity
    {
        public string VisitedDate { get; set; }
        public string PatientName { get; set; }
    }

    /// <summary>
    /// Confirmed signature of the weekly list.
    /// </summary>
    public class SignatureListInfoEntity : SignatureInfoEntity
    {
        public string PatientName { get; set; }
    }

    /// <summary>
    /// Confirmed signature of the calendar.
    /// </summary>
    public class SignatureListInfoCalEntity
    {
        public long PatientId { get; set; }
        public string PatientName { get; set; }
        public DateTime SignatureDateCal { get; set; }
        public string PatientNameWithVisitType { get; set; }
    }

    /// <summary>
    /// Calendar appointment: a confirmed signature of a patient on a day.
    /// </summary>
    public class EventData : Telerik.XamarinForms.Input.IAppointment
    {
        public EventData(long patientId, string patientName, DateTime start, string title, Color leadBorderColor, Color itemBackgroundColor, bool isAllDay)
        {
            PatientId = patientId;
            PatientName = patientName;
            StartDate = start;
            Title = title;
            LeadBorderColor = leadBorderColor;
            ItemBackgroundColor = itemBackgroundColor;
            IsAllDay = isAllDay;
        }

        public long PatientId { get; set; }
        public string PatientName { get; set; }
        public DateTime StartDate { get; set; }
        public string Title { get; set; }
        public bool IsAllDay { get; set; }
        public Color LeadBorderColor { get; set; }
        public Color ItemBackgroundColor { get; set; }
        public bool IsEventAllDay => IsAllDay;
        public string AllDayString => IsAllDay ? "all day" : "";
    }

    /// <summary>
    /// Inverts a bool (DemoCalendar resource).
    /// </summary>
    public class InvertedBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
