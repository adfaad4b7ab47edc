/*
 * Holds fixed prompt, button, placeholder and outcome texts for confirmation dialogs, SMS on/off
 * toggling, patient status changes, search boxes and password changes. Several confirmation
 * questions have a matching outcome text further down; for example, QuestionPatientDischarge pairs
 * with PatientDischargedSuccess and QuestionRemoveFrequency with FrequencyRemoveSuccess. All
 * members are const strings, so callers receive the literal at compile time and must be rebuilt
 * after a change.
 */
namespace Obroto.Utility
{
    public static class MessageText
    {
		public const string QuestionTitle = "Question?";
        public const string QuestionCancel = "Cancel";
		/// <summary>
		/// TurnOnText and TurnOffText, QuestionMessageOn and QuestionMessageOff, and
		/// QuestionSuccessOn and QuestionSuccessOff come in On/Off pairs, so a change to one side
		/// usually calls for the matching change on the other.
		/// </summary>
		public const string TurnOnText = "Turn On SMS";
		public const string TurnOffText = "Turn Off SMS";
		public const string QuestionMessageOn = "Are you sure you want to turn ON SMS?";
		public const string QuestionMessageOff = "Are you sure you want to turn OFF SMS?";
		public const string QuestionYes = "Yes";
		public const string QuestionNo = "No";
		public const string QuestionSuccessOn = "Messsage notification successfully turn on";
		public const string QuestionSuccessOff = "Messsage notification successfully turn off";

        /// <summary>
        /// The patient questions from here to QuestionActiveDischargePatient ask the user to
        /// confirm a status change, and PatientAcceptSuccess, PatientDeclinedSuccess,
        /// PatientHospitalizedSuccess and PatientDeleteSuccess give the matching results.
        /// </summary>
        public const string QuestionPatientAccept = "Are you sure you want to accept patient request?";
        public const string QuestionPatientDecline = "Are you sure you want to decline patient request?";
        public const string QuestionPatientNonAdmit = "Are you sure you want to non-admint this patient?";
        public const string QuestionPatientDischarge = "Are you sure you want to discharge patient?";
        public const string QuestionPatientExtendCertificate = "Are you sure you want to extend the certificate date?";
        public const string QuestionPatientHospitalized = "Are you sure you want to update the patient status to hospitalized?";
        public const string QuestionPatientDeleteFromSystem = "Are you sure you want to delete patient from the system?";
        public const string QuestionRemoveFrequency = "are you sure you want to delete frequency?";
        public const string QuestionActivePatient = "Are you sure you want to update the patient status to active?";
        /// <summary>
        /// Holds the same text as QuestionPatientDischarge but is a separate constant, so editing
        /// one leaves the other unchanged.
        /// </summary>
        public const string QuestionActiveDischargePatient = "Are you sure you want to discharge patient?";
        public const string QuestionRemove = "are you sure you want to remove this record?";
        public const string QuestionRemoveOfflineSignature = "are you sure you want to delete signature?";
        public const string NoRecordFound = "No Record Found.";
        public const string PasswordChangeSuccess = "Password has been changed successfully.";
        public const string PasswordNotChange = "Password does not change.";
        public const string PatientAcceptSuccess = "You have been accepted patient successfully.";
        public const string PatientDeclinedSuccess = "You have been declined patient successfully.";
        /// <summary>
        /// The run of trailing spaces is part of the value, and trimming it changes the string
        /// every caller receives.
        /// </summary>
        public const string SearchPatientText = "Search for patients             ";
        public const string PatientDischargedSuccess = "Patient has been discharged successfully.";
        public const string PatientCertificateSuccess = "Certificate period date has been extended successfully.";
        public const string PatientHospitalizedSuccess = "Patient Status has been successfully updated to hospitalized.";
        public const string PatientDeleteSuccess = "Patient has been deleted successfully.";
        public const string FrequencyRemoveSuccess = "Frequency has been removed successfully.";
        public const string PatientMovedSuccess = "Patient has been successfully moved from Hospitalized.";
        /// <summary>
        /// MessageInsert, Saved and MessageUpdate are close in wording to MessageSuccess.Save and
        /// MessageSuccess.Update, but they are distinct constants with a different word order.
        /// </summary>
        public const string MessageInsert = "Record has been inserted successfully.";
        public const string Saved = "Record has been saved successfully.";
        public const string FrequencySendForApproval = "Frequency info sent for approval.";
        public const string MessageSelect = "Please Select Data.";
        public const string NoLocation = "There are no location";
        /// <summary>
        /// The leading :( is literal text inside the message, not formatting.
        /// </summary>
        public const string NoPermissionGranted = ":( Permission not granted to photos.";
        public const string MessageUpdate = "Record has been updated successfully.";
        public const string Refresh = "Refresh";
        public const string SearchWeekText = "Search for week (from - to)";
        public const string SearchSignatureText = "Search for signature date";
        public const string PatientTaskCompleted = "Frequency info status has been successfully updated to Task Completed.";
        public const string TherapistSignatureUpdate = "Please update your signature to proceed.";
        public const string TimesheetCommentSave = "Comment has been updated successfully";
        public const string SearchFAQText = "Search for faq's";
        public const string QuestionRemovePatientTherapistDocument = "are you sure you want to delete document?";
        public const string PinSet = "Pin has been set successfully.";
    }
}
