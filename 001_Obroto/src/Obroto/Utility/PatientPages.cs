/*
 * Holds fixed string keys naming patient list and detail pages, with a List entry and a Detail
 * entry for most patient categories.
 */
namespace Obroto.Utility
{
    public static class PatientPages
    {
        /// <summary>
        /// The value NewPageRequest differs from the member name ListNewRequest, so code that
        /// matches on the string must use the value.
        /// </summary>
        public const string ListNewRequest = "NewPageRequest";
        /// <summary>
        /// The values mix single-word keys such as PatientList with spaced phrases such as Pending
        /// Evaluations and one all-lower-case phrase, so ordinary string equality against them is
        /// sensitive to both spacing and case.
        /// </summary>
        public const string ListPendingEvaluation = "Pending Evaluations";
        public const string ListPendingApproval = "Pending Approval";
        public const string ListActive = "Active Patient";
        public const string ListHospitalized = "Hospitalized Patients";
        public const string ListAlert = "PatientAlerts";
        public const string ListFrequencyEnding = "Frequency Ending";
        public const string List30Days = "Patient Last Details";
        public const string List = "PatientList";
        public const string ListPatientSignature = "SignatureList";
        public const string ListPatientManualSignature = "PatientManualSignatureList";
        public const string Detail = "PatientDetailView";
        public const string DetailFrequency = "FrequencyDetail";
        public const string DetailPendingEvaluation = "PendingEvaluationDetail";
        public const string DetailActive = "Active Patient Detail";
        public const string DetailHospitalized = "Hospitalized Patients Detail";
        public const string DetailAlert = "patient alert detail";
        public const string DetailFrequencyEnding = "Frequency Ending Detail";
        public const string Detail30Days = "Patient Last Detail";
    }
}
