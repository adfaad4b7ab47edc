using System;

using Obroto.Helpers;

namespace Obroto.Models
{
    /// <summary>
    /// Patient Entity for listing offline signature in app
    /// </summary>
    public class PatientListOfflineSignatureEntity : ObservableObject
    {
        /// <summary>
        /// Patient ID
        /// </summary>
        int patientId;
        /// <summary>
        /// Patient ID
        /// </summary>
        public int PatientId           
        {
            // Zero until assigned; no validation of the id happens in this class.
            get { return patientId; }
            set { SetProperty(ref patientId, value); }
        }
        /// <summary>
        /// Patient's Name
        /// </summary>
        string patientName = string.Empty;
        /// <summary>
        /// Patient's Name
        /// </summary>
        public string PatientName
        {
            // Empty string rather than null before assignment.
            get { return patientName; }
            set { SetProperty(ref patientName, value); }
        }
        /// <summary>
        /// Therapist ID
        /// </summary>
        int therapistId;
        /// <summary>
        /// Therapist ID
        /// </summary>

        public int TherapistId
        {
            get { return therapistId; }
            set { SetProperty(ref therapistId, value); }
        }
        /// <summary>
        /// Patient Status
        /// </summary>
        int patientStatus;
        /// <summary>
        /// Patient Status
        /// </summary>
        public int PatientStatus
        {
            // Kept as a raw integer; this class defines no meaning or range for the values.
            get { return patientStatus; }
            set { SetProperty(ref patientStatus, value); }
        }
        /// <summary>
        /// Date of care start
        /// </summary>
        DateTime careStartDate;
        /// <summary>
        /// Date of Care Start
        /// </summary>
        public DateTime CareStartDate
        {
            // The field has no initializer, so this reads DateTime.MinValue until a date is
            // assigned.
            get { return careStartDate; }
            set { SetProperty(ref careStartDate, value); }
        }
    }
}
