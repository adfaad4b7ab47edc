using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Obroto.Models;
using Obroto.Utility;

namespace Obroto.Services
{
    /// <summary>
    /// Patient signature helpers.
    /// </summary>
    public static class SignatureInfoManager
    {
        /// <summary>
        /// URI: GET /api/PatientWeb/PatientSignatureDelete/?signatureId&amp;clientId (ObrotoServices.PatientSignatureDelete)
        /// </summary>
        public static async Task<bool> Delete(int signatureId)
        {
            // This is true only for 200, and any other status gives false.
            var response = await new ObrotoServices().PatientSignatureDelete(signatureId);
            return response.responseCode == ResponseResultCode.OK;
        }

        /// <summary>
        /// Dates that may still get signatures: from the first day of the oldest open timesheet week to today.
        /// TimesheetSubmitDay answers "SubmitDayName,TodayNumber" (Sunday = 1); until the submit day has passed,
        /// last week is still open. Null when the answer is missing.
        /// </summary>
        public static async Task<TimesheetDateRange> GenerateTimesheetDateRange()
        {
            var response = await TimesheetManager.TimesheetSubmitDay();
            if (response.responseCode != ResponseResultCode.OK)
                return null;

            // The body is a JSON string literal, so it is deserialized to strip the quotes. A null
            // result splits into one element and yields null below.
            string submitDayWithCount = JsonConvert.DeserializeObject<string>(response.responseData);
            var dataArray = (submitDayWithCount ?? "").Split(',');
            DayOfWeek submitDayOfWeek;
            int today;
            if (dataArray.Length < 2 || !Enum.TryParse(dataArray[0].Trim(), true, out submitDayOfWeek) || !int.TryParse(dataArray[1], out today))
                return null;

            // DayOfWeek counts Sunday as 0. Adding 1 matches the server's numbering, where Sunday
            // is 1, so it can be compared with today.
            int submitDay = (int)submitDayOfWeek + 1;
            // If the submit day has passed, go back to this week's Sunday (Monday=2, today
            // Wednesday=4: 3 days). Otherwise go back to last week's Sunday (today Monday=2: 8
            // days).
            int noOfDays = today > submitDay ? today - 1 : 6 + today;

            return new TimesheetDateRange
            {
                DateRangeFrom = DateTime.Now.Date.AddDays(-noOfDays),
                DateRangeTo = DateTime.Now.Date
            };
        }
    }
}
