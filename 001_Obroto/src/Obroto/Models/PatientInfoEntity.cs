/*
 * Defines the patient list row models. PatientInfoEntityDeprecated keeps its values in fields set
 * through SetProperty with empty-string defaults, while PatientInfoEntity uses plain
 * auto-properties and adds a re-evaluation date with its own display and visibility flags. Both
 * build label text on each read and decide a pending-evaluation flag from their own
 * CertificationCount together with the shared App.PatientListPageId and App.UserType, so the same
 * row can answer differently once those statics change. PatientAlertInfoEntity and
 * PatientAlertDisplayInfoEntity extend PatientInfoEntity with a list type and with a header text
 * and its visibility.
 */
using System;
using Obroto.Helpers;
using Obroto.Utility;

namespace Obroto.Models
{
    public class PatientInfoEntityDeprecated : ObservableObject
    {
        #region Private
        /// <summary>
        /// String fields start as empty text rather than null, and the DateTime fields start at
        /// their default value.
        /// </summary>
        private long patientId;
        private string patientDisplayNo = string.Empty;
        private string patientName = string.Empty;
        private string patientLastName = string.Empty;
        private DateTime careStartDate;
        private DateTime careEndDate;
        private bool certificationCount;
        private string therapistName = string.Empty;
        private string assistantName = string.Empty;
        private string certificateDate = string.Empty;
        private string therapistNote = string.Empty;
        #endregion



        #region Public

        public long PatientId
        {
            get { return patientId; }
            set { SetProperty(ref patientId, value); }
        }

        public string PatientDisplayNo
        {
            get { return patientDisplayNo; }
            set { SetProperty(ref patientDisplayNo, value); }
        }

        public string PatientName
        {
            get { return patientName; }
            set { SetProperty(ref patientName, value); }
        }
        public string PatientLastName
        {
            get { return patientLastName; }
            set { SetProperty(ref patientLastName, value); }
        }

        public DateTime CareStartDate
        {
            get { return careStartDate; }
            set { SetProperty(ref careStartDate, value); }
        }
        public DateTime CareEndDate
        {
            get { return careEndDate; }
            set { SetProperty(ref careEndDate, value); }
        }

        public bool CertificationCount
        {
            get { return certificationCount; }
            set { SetProperty(ref certificationCount, value); }
        }

        public string TherapistName
        {
            get { return therapistName; }
            set { SetProperty(ref therapistName, value); }
        }

        public string AssistantName
        {
            get { return assistantName; }
            set { SetProperty(ref assistantName, value); }
        }

        public string CertificateDate
        {
            get { return certificateDate; }
            set { SetProperty(ref certificateDate, value); }
        }

        public string TherapistNote
        {
            get { return therapistNote; }
            set { SetProperty(ref therapistNote, value); }
        }

        #endregion

        #region Caculate

        public string PatientLastFirstAndSystemNo
        {
            get { return string.Format("{0}, {1} ({2})", PatientLastName, PatientName, PatientDisplayNo); }
        }

        public string AssistantText
        {
            get
            {
                return string.Format("Assistant: {0}", AssistantName);
            }
        }

        /// <summary>
        /// Dates use the MM/dd/yyyy custom format, in which '/' becomes the current culture's date
        /// separator; an unset DateTime prints as 01/01/0001.
        /// </summary>
        public string CertificateDateText
        {
            get
            {
                return string.Format("Certification date:\n {0} - {1}", CareStartDate.ToString("MM/dd/yyyy"), CareEndDate.ToString("MM/dd/yyyy"));
            }

        }

        /// <summary>
        /// True only when all three checks pass: CertificationCount is false, the current list page
        /// is PendingEvaluation, and App.UserType is false. The checks run in that order, and the
        /// first one that fails returns false at once.
        /// </summary>
        public bool CertificationCountCustom
        {
            get
            {
                if (CertificationCount)
                {
                    return false;
                }

                else if (App.PatientListPageId != (int)PageEnumeration.ListPageId.PendingEvaluation)
                {
                    return false;
                }

                else if (App.UserType == true)
                {
                    return false;
                }

                return true;
            }
        }

        public string PatientLastFirstName
        {
            get
            {
                return string.Format("{0}, {1}", PatientLastName, PatientName);
            }
        }
        

        #endregion

    }


    public class PatientInfoEntity : ObservableObject
    {
        #region Public

        public long PatientId
        {
            get;
            set;
        }

        public string PatientDisplayNo
        {
            get;set;
        }

        public string PatientName
        {
            get;set;
        }
        public string PatientLastName
        {
            get;set;
        }

        public DateTime CareStartDate
        {
            get;set;
        }
        public DateTime CareEndDate
        {
            get;set;
        }

        public bool CertificationCount
        {
            get;set;
        }

        public string CertificateDate
        {
            get;set;
        }

        public string TherapistName
        {
            get;set;
        }

        public string AssistantName
        {
            get;set;
        }

        public string TherapistNote
        {
            get;set;
        }

        #endregion

        #region Caculate

        public string ReEvalDate
        {
            get; set;
        }
        

        /// <summary>
        /// Example: last 'L', first 'F', display number 'N' gives 'L, F (N)'; a null part leaves
        /// its slot empty.
        /// </summary>
        public string PatientLastFirstAndSystemNo
        {
            get { return string.Format("{0}, {1} ({2})", PatientLastName, PatientName, PatientDisplayNo); }
        }

        public string AssistantText
        {
            get
            {
                return string.Format("Assistant: {0}", AssistantName);
            }
        }

        
        public string CertificateDateText
        {
            get
            {
                // Uses the same date rules as the older class but with an 'Episode Date' label on
                // a single line, giving 'Episode Date: start - end' with both dates in MM/dd/yyyy.
                return string.Format("Episode Date: {0} - {1}", CareStartDate.ToString("MM/dd/yyyy"), CareEndDate.ToString("MM/dd/yyyy"));
            }
            
        }

        /// <summary>
        /// Same three-step rule as in PatientInfoEntityDeprecated, reading the shared App state at
        /// the moment of each access.
        /// </summary>
        public bool CertificationCountCustom
        {
            get
            {
                if (CertificationCount)
                {
                    return false;
                }

                else if (App.PatientListPageId != (int)PageEnumeration.ListPageId.PendingEvaluation)
                {
                    return false;
                }

                else if (App.UserType == true)
                {
                    return false;
                }

                return true;
            }
        }

        public string PatientLastFirstName
        {
            get
            {
                return string.Format("{0}, {1}", PatientLastName, PatientName);
            }
        }

        /// <summary>
        /// Adds the '30th Date: ' prefix only when ReEvalDate is non-null and non-empty;
        /// ReEvalDateVisible uses the same test, so the text and its visibility flag always agree.
        /// </summary>
        public string ReEvalDateDisplay
        {
            get
            {
                if (!string.IsNullOrEmpty(ReEvalDate))
                    return "30th Date: " + ReEvalDate;
                return "";
            }
        }

        /// <summary>
        /// True for any non-empty note, including one made only of whitespace, because the test is
        /// IsNullOrEmpty.
        /// </summary>
        public bool TherapistNoteVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(TherapistNote))
                    return true;
                return false;
            }
        }
        public bool ReEvalDateVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(ReEvalDate))
                    return true;
                return false;
            }
        }

        #endregion

    }
    /// <summary>
    /// Alert row: the base patient row plus an integer ListType, to which this class gives no
    /// meaning.
    /// </summary>
    public class PatientAlertInfoEntity : PatientInfoEntity
    {
        public int ListType { get; set; }
    }
    /// <summary>
    /// Display row for alerts: the base patient row plus a header text and a flag for showing it,
    /// both set by the caller.
    /// </summary>
    public class PatientAlertDisplayInfoEntity : PatientInfoEntity
    {
        public string HeaderName { get; set; }
        public bool HeaderVisible { get; set; }
    }
}
