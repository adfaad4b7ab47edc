/*
 * Holds the fixed integer codes for menu and dashboard pages, patient status, patient updates and
 * frequency state, along with the screen and function names used when reporting exceptions.
 */
namespace Obroto.Utility
{
    /// <summary>
    /// Page ids of the menu and dashboard (App.PatientListPageId), patient status and update types.
    /// </summary>
    public class PageEnumeration
    {
        /// <summary>
        /// Every value is explicit and the sequence has gaps (no 4, 11–14, 16 or 17); a new member
        /// left without a value takes one more than the member before it, e.g. 19 after
        /// AskQuestion.
        /// </summary>
        public enum ListPageId
        {
            NewPatientRequested = 0,
            PendingEvaluation = 1,
            PatientActive = 2,
            PatientHospitalized = 3,
            PatientFrequencyEnding = 5,
            PatientThirtyDayReEval = 6,
            WeeklyInvoiceCompleted = 7,
            SignatureListByWeek = 8,
            PatientMissedVisitLastWeek = 9,
            PendingApproval = 10,
            TimesheetList = 15,
            AskQuestion = 18
        }

        /// <summary>
        /// These codes differ from ListPageId for the same names, e.g. PatientActive is 1 here but
        /// 2 there, so one enum cannot be cast to the other.
        /// </summary>
        public enum PatientStatus
        {
            PendingEvaluation = 0,
            PatientActive = 1,
            PatientHospitalized = 3
        }

        public enum PatientUpdateType
        {
            Discharge = 1,
            Recertification = 2,
            NonAdmit = 3
        }

        public enum FrequencyStatus
        {
            TaskCompleteState = 1
        }
    }

    /// <summary>
    /// Screen and function names that label exception mails.
    /// </summary>
    public static class EnumManager
    {
        /// <summary>
        /// No explicit values are set, so members count from 0 in declaration order, and ToString
        /// gives the member name.
        /// </summary>
        public enum ScreenName
        {
            PatientDetailViewModel,
            PatientInsuranceApprovalViewModel,
            PatientManualSignatureListViewModel,
            PatientViewModel
        }

        public enum FuncitonName
        {
            LoadData,
            ExecuteLoadItemsCommand,
            DeletePatientTherapistDOcument,
            TapGestureonPatientGroupPhone,
            TaskCompletedCommand,
            TapGestureonName
        }
    }
}
