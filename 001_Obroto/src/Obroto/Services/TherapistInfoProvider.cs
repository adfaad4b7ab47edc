using System;
using Obroto.Helpers;
using Obroto.Models;

namespace Obroto.Services
{
    /// <summary>
    /// Week pickers built from today (weeks run Sunday to Saturday).
    /// </summary>
    public static class TherapistInfoProvider
    {
        /// <summary>
        /// This week and the three following.
        /// </summary>
        public static ObservableRangeCollection<TimesheetWeekSelectInfoEntity> CurrentWeekToNextThreeWeek()
        {
            return WeekList(1);
        }

        /// <summary>
        /// This week and the three before, latest first.
        /// </summary>
        public static ObservableRangeCollection<TimesheetWeekSelectInfoEntity> TimesheetLastThreeWeek()
        {
            return WeekList(-1);
        }

        /// <summary>
        /// A direction of 1 walks forward and -1 walks backward. There are always four entries, and
        /// index 0 is the current week.
        /// </summary>
        static ObservableRangeCollection<TimesheetWeekSelectInfoEntity> WeekList(int direction)
        {
            var weekList = new ObservableRangeCollection<TimesheetWeekSelectInfoEntity>();
            // DayOfWeek counts Sunday as 0, so a Wednesday (3) steps back 3 days to Sunday.
            DateTime sunday = DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek);
            for (int week = 0; week < 4; week++)
            {
                // For example, direction -1 with week 2 starts 14 days before this Sunday.
                DateTime dateFrom = sunday.AddDays(7 * week * direction);
                // DateTo is the Saturday at midnight, so callers must treat it as a whole day.
                DateTime dateTo = dateFrom.AddDays(6);
                weekList.Add(new TimesheetWeekSelectInfoEntity
                {
                    DateFrom = dateFrom,
                    DateTo = dateTo,
                    DisplayDate = dateFrom.ToString("MM/dd/yyyy") + " - " + dateTo.ToString("MM/dd/yyyy")
                });
            }
            return weekList;
        }
    }
}
