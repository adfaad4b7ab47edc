using System.Threading.Tasks;

namespace Obroto.Services
{
    /// <summary>
    /// Timesheet calls of the web API that ObrotoServices does not have.
    /// </summary>
    public static class TimesheetManager
    {
        /// <summary>
        /// JSON string "SubmitDayName,TodayNumber" (e.g. "Monday,3"; Sunday = 1).
        /// URI: GET /api/TherapistWeb/TimesheetSubmitDay/?therapistId={therapistId}&amp;clientId={clientId}
        /// </summary>
        public static Task<WebServiceResponseResult> TimesheetSubmitDay()
        {
            // This builds the same query as TherapistManager.TherapistQuery inline.
            // GenerateTimesheetDateRange parses this answer, so a change to its format breaks that
            // parsing.
            return ManagerWebRequest.Get(ObrotoServices.therapistControllerName + "/TimesheetSubmitDay/?therapistId=" + App.TherapistId + "&clientId=" + App.ClientId);
        }
    }
}
