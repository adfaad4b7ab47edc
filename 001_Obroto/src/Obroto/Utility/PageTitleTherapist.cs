/*
 * Holds fixed page title texts for therapist screens covering profile, service area, password,
 * documents, signature and exercises.
 */
namespace Obroto.Utility
{
    public static class PageTitleTherapist
    {
        public const string ProfileUpdate = "Update Profile";
        public const string ServiceArea = "Service Area";
        /// <summary>
        /// ServiceAreaUpdate and ServiceArea share one title, as do DocumentCertificateUpdate and
        /// DocumentCertificateList, but they stay separate constants so either can be changed
        /// alone.
        /// </summary>
        public const string ServiceAreaUpdate = "Service Area";
        public const string ChangePassword = "Change Password";
        public const string DocumentCertificateList = "Documents & Certificates";
        public const string DocumentCertificateUpdate = "Documents & Certificates";
        public const string DocumentCertificateView = "View Document";
        public const string Signature = "Update Signature";
        public const string TherapistSignatureView = "Clinician Signature";
        public const string ExerciseAdd = "Add Exercise";
        public const string ExerciseEdit = "Edit Exercise";
        public const string ExerciseAssign = "Assign Exercise";
    }
}
