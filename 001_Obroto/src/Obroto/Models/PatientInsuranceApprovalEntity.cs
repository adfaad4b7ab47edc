/*
 * Holds one patient's frequency-approval row: names, episode and frequency dates, authorization,
 * notes and an integer FrequencyStatus, with every string starting as empty text. Text properties
 * wrap stored values in labels for display. Several flags depend on FrequencyStatus, where 2 and 3
 * are the only values tested, and the button flag also reads the shared App.UserType.
 */
using System;
using Obroto.Helpers;

namespace Obroto.Models
{
    public class PatientInsuranceApprovalEntity : ObservableObject
    {
        #region Private
        private int patientId;
        private string patientDisplayName = string.Empty;
        private string certificateDate = string.Empty;
        private string insuranceAuthorization = string.Empty;
        private string therapistNote = string.Empty;
        private string therapistDisplayName = string.Empty;
        private string agencyName = string.Empty;
        private string frequencyCodeAll = string.Empty;
        private string frequencyEndDate = string.Empty;
        private string lastEvaluationDate = string.Empty;
        /// <summary>
        /// Integer status code; the properties below treat 2 and 3 specially and handle all other
        /// values alike.
        /// </summary>
        private int frequencyStatus;
        private string lastComment = string.Empty;
        private string frequencyStatusDisplay = string.Empty;
        private string patientTherapistNotes = string.Empty;
        #endregion

        public int PatientId
        {
            get { return patientId; }
            set { SetProperty(ref patientId, value); }
        }

        public string PatientDisplayName
        {
            get { return patientDisplayName; }
            set { SetProperty(ref patientDisplayName, value); }
        }

        public string CertificateDate
        {
            get { return certificateDate; }
            set { SetProperty(ref certificateDate, value); }
        }

        public string InsuranceAuthorization
        {
            get { return insuranceAuthorization; }
            set { SetProperty(ref insuranceAuthorization, value); }
        }

        public string TherapistNote
        {
            get { return therapistNote; }
            set { SetProperty(ref therapistNote, value); }
        }

        public string TherapistDisplayName
        {
            get { return therapistDisplayName; }
            set { SetProperty(ref therapistDisplayName, value); }
        }

        public string AgencyName
        {
            get { return agencyName; }
            set { SetProperty(ref agencyName, value); }
        }

        /// <summary>
        /// Shown as-is after the 'Frequency Info: ' label by FrequencyInfoText.
        /// </summary>
        public string FrequencyCodeAll
        {
            get { return frequencyCodeAll; }
            set { SetProperty(ref frequencyCodeAll, value); }
        }

        public string FrequencyEndDate
        {
            get { return frequencyEndDate; }
            set { SetProperty(ref frequencyEndDate, value); }
        }

        public string LastEvaluationDate
        {
            get { return lastEvaluationDate; }
            set { SetProperty(ref lastEvaluationDate, value); }
        }

        public int FrequencyStatus
        {
            get { return frequencyStatus; }
            set { SetProperty(ref frequencyStatus, value); }
        }

        public string LastComment
        {
            get { return lastComment; }
            set { SetProperty(ref lastComment, value); }
        }

        /// <summary>
        /// Stored as given; FrequencyStatusDisplayText derives its own text from FrequencyStatus
        /// and does not read this value.
        /// </summary>
        public string FrequencyStatusDisplay
        {
            get { return frequencyStatusDisplay; }
            set { SetProperty(ref frequencyStatusDisplay, value); }
        }

        /// <summary>
        /// The Text properties only add a label in front, e.g. a FrequencyEndDate of 'E' gives
        /// 'Frequency End Date: E'; with the empty default the label stands alone.
        /// </summary>
        public string CertificateDateText
        {
            get
            {
                return String.Format("Episode Date: {0}", CertificateDate);
            }
        }

        public string FrequencyEndDateText
        {
            get
            {
                return String.Format("Frequency End Date: {0}", FrequencyEndDate);
            }
        }

        public string LastEvaluationDateText
        {
            get
            {
                return String.Format("Last Evaluation Date: {0}", LastEvaluationDate);
            }
        }

        public string FrequencyInfoText
        {
            get
            {
                return String.Format("Frequency Info: {0}", FrequencyCodeAll);
            }
        }

        /// <summary>
        /// Status 2 reads 'Modification Requested'; every other value, 0 and 3 included, reads
        /// 'Pending Approval'.
        /// </summary>
        public string FrequencyStatusDisplayText
        {
            get
            {
                string status = FrequencyStatus == 2 ? "Modification Requested" : "Pending Approval";
                return String.Format("Status: {0}", status);
            }
        }

        /// <summary>
        /// When App.UserType is true the button stays hidden whatever the status; otherwise it
        /// appears only for status 2.
        /// </summary>
        public bool DisplayFrequencyButton
        {
            get
            {
                if (App.UserType)
                {
                    return false;
                }
                else
                {
                    if (FrequencyStatus == 2)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Shows the last comment only for status 2 with a non-empty comment; unlike the button
        /// flag, it does not read App.UserType.
        /// </summary>
        public bool DisplayLastComment
        {
            get
            {
                return FrequencyStatus == 2 && !string.IsNullOrEmpty(LastComment);
            }
        }

        public string PatientTherapistNotes
        {
            get { return patientTherapistNotes; }
            set { SetProperty(ref patientTherapistNotes, value); }
        }

        /// <summary>
        /// The notes become visible only for status 3 with non-empty PatientTherapistNotes;
        /// TherapistNote is a separate value and plays no part here.
        /// </summary>
        public bool PatientTherapistNotesVisible
        {
            get
            {
                return FrequencyStatus == 3 && !string.IsNullOrEmpty(PatientTherapistNotes);
            }
        }
    }
}
