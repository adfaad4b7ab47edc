using System;

namespace Obroto.Models
{
    /// <summary>
    /// Dates that may still receive signatures (SignatureInfoManager.GenerateTimesheetDateRange)
    /// </summary>
    public class TimesheetDateRange
    {
        public DateTime DateRangeFrom { get; set; }
        public DateTime DateRangeTo { get; set; }
    }
}
