/*
 * Holds the full record of one patient for display and binding: agency, therapist, assistant,
 * doctor, nurse and emergency contacts, address, phones, care dates, notes and visit totals. Most
 * values sit in private fields written through SetProperty from ObservableObject, while AptUnit,
 * ShowAgencyInfo, SOCDate and ROCDate are plain auto-properties. A set of read-only properties
 * builds display text and visibility flags from the stored values each time they are read, so they
 * keep no state of their own. The certification range text hands date formatting to
 * DataFormat.DateToString.
 */
using System;
using Obroto.Helpers;
using Obroto.Utility;

namespace Obroto.Models
{
    public class PatientDetailEntity : ObservableObject
    {
        #region Private
        /// <summary>
        /// Backing fields for the bound properties below; inside this class each is written only
        /// through its own property's SetProperty call, the constructor included.
        /// </summary>
        private int patientId;
        private int therapistId;
        private int assistantId;
        private int patientStatus;

        private int isTransferred;
        private int certificationCount;

        private string agencyName;
        private string agencyContactPerson;
        private string agencyPhoneNumber;

        private string therapistName;
        private string therapistEmail;
        private string therapistPhone;
        private string therapistLastFirstName;

        private string assistantName;
        private string assistantEmail;
        private string assistantPhone;
        private string assistantLastFirstName;

        private string systemNo;
        private string patientNo;
        private string patientName;
        private string patientLastName;
        private string patientEmail;
        
        private string streetAddress;
        private string patientCity;
        private string zipCode;
        private string phoneNo;
        private string phoneNo2;
        private string phoneNo3;
        private string phoneNo4;
        
        private string regDate;
        private string careStartDate;
        private string careEndDate;
        private string diagnosis;
        private string insuranceAuthorization;
        private string therapistNote;
        private string importantPatientNotes;
        private string hospitilizedDate;
        private string recertificationReason;
        
        private string rNName;
        private string rNContactPhone;
        private string rNContactPhone2;

        private string doctorFirstName;
        private string doctorLastName;
        private string doctorPhone1;
        private string doctorPhone2;
        private string doctorLastFirstName;

        private string dateofBirth;
        private string gender;
        private string altContactName;
        private string altContactRelation;
        private string altContactPhone;
        private string patientSpecificNotes;

        /// <summary>
        /// Typed as object rather than a date or string, so it holds whatever value the caller
        /// assigns; nothing in this class reads or converts it.
        /// </summary>
        private object evalDate30;

        private TherapistSignatureInfoEntity therapistSignature;

        private int therapistVisits;
        private int assistantVisits;
        #endregion

        /// <summary>
        /// Starts every instance with an empty TherapistSignatureInfoEntity, so TherapistSignature
        /// is non-null until a caller replaces it; assigning null later is still allowed.
        /// </summary>
        public PatientDetailEntity()
        {
            TherapistSignature = new TherapistSignatureInfoEntity();
        }


        public int PatientId 
        {
            get { return patientId; }
            set { SetProperty(ref patientId, value); }
        }

        public int PatientStatus
        {
            get { return patientStatus; }
            set { SetProperty(ref patientStatus, value); }
        }

        public string AgencyName
        {
            get { return agencyName; }
            set { SetProperty(ref agencyName, value); }
        }

        public string AgencyContactPerson
        {
            get { return agencyContactPerson; }
            set { SetProperty(ref agencyContactPerson, value); }
        }
        
        public string AgencyPhoneNumber
        {
            get { return agencyPhoneNumber; }
            set { SetProperty(ref agencyPhoneNumber, value); }
        }

        public int TherapistId
        {
            get { return therapistId; }
            set { SetProperty(ref therapistId, value); }
        }

        public string TherapistName 
        {
            get { return therapistName; }
            set { SetProperty(ref therapistName, value); }
        }

        public string TherapistEmail
        {
            get { return therapistEmail; }
            set { SetProperty(ref therapistEmail, value); }
        }
        
        public string TherapistPhone
        {
            get { return therapistPhone; }
            set { SetProperty(ref therapistPhone, value); }
        }
        
        public string TherapistLastFirstName
        {
            get { return therapistLastFirstName; }
            set { SetProperty(ref therapistLastFirstName, value); }
        }

        public int AssistantId
        {
            get { return assistantId; }
            set { SetProperty(ref assistantId, value); }
        }

        public string AssistantName
        {
            get { return assistantName; }
            set { SetProperty(ref assistantName, value); }
        }

        public string AssistantEmail
        {
            get { return assistantEmail; }
            set { SetProperty(ref assistantEmail, value); }
        }
        
        public string AssistantPhone
        {
            get { return assistantPhone; }
            set { SetProperty(ref assistantPhone, value); }
        }

        public string AssistantLastFirstName
        {
            get { return assistantLastFirstName; }
            set { SetProperty(ref assistantLastFirstName, value); }
        }

        public string SystemNo
        {
            get { return systemNo; }
            set { SetProperty(ref systemNo, value); }
        }

        public string PatientNo 
        {
            get { return patientNo; }
            set { SetProperty(ref patientNo, value); }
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

        public string PatientEmail
        {
            get { return patientEmail; }
            set { SetProperty(ref patientEmail, value); }
        }
        
        public string StreetAddress
        {
            get { return streetAddress; }
            set { SetProperty(ref streetAddress, value); }
        }

        /// <summary>
        /// Unlike its neighbours, AptUnit is an auto-property without SetProperty; PatientAddress
        /// reads it fresh on every access.
        /// </summary>
        public string AptUnit { get; set; }
        
        public string PatientCity
        {
            get { return patientCity; }
            set { SetProperty(ref patientCity, value); }
        }
        
        public string ZipCode
        {
            get { return zipCode; }
            set { SetProperty(ref zipCode, value); }
        }
        
        public string PhoneNo
        {
            get { return phoneNo; }
            set { SetProperty(ref phoneNo, value); }
        }

        public string PhoneNo2
        {
            get { return phoneNo2; }
            set { SetProperty(ref phoneNo2, value); }
        }
        
        public string PhoneNo3
        {
            get { return phoneNo3; }
            set { SetProperty(ref phoneNo3, value); }
        }
        
        public string PhoneNo4
        {
            get { return phoneNo4; }
            set { SetProperty(ref phoneNo4, value); }
        }

        public string RegDate
        {
            get { return regDate; }
            set { SetProperty(ref regDate, value); }
        }

        public string CareStartDate
        {
            get { return careStartDate; }
            set { SetProperty(ref careStartDate, value); }
        }

        public string CareEndDate
        {
            get { return careEndDate; }
            set { SetProperty(ref careEndDate, value); }
        }

        public string Diagnosis
        {
            get { return diagnosis; }
            set { SetProperty(ref diagnosis, value); }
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

        public string ImportantPatientNotes
        {
            get { return importantPatientNotes; }
            set { SetProperty(ref importantPatientNotes, value); }
        }

        public string HospitilizedDate 
        {
            get { return hospitilizedDate; }
            set { SetProperty(ref hospitilizedDate, value); }
        }

        public string RecertificationReason
        {
            get { return recertificationReason; }
            set { SetProperty(ref recertificationReason, value); }
        }

        public string RNName 
        {
            get { return rNName; }
            set { SetProperty(ref rNName, value); }
        }

        public string RNContactPhone 
        {
            get { return rNContactPhone; }
            set { SetProperty(ref rNContactPhone, value); }
        }

        public string RNContactPhone2
        {
            get { return rNContactPhone2; }
            set { SetProperty(ref rNContactPhone2, value); }
        }

        /// <summary>
        /// IsTransferred and CertificationCount are plain integers here; this class attaches no
        /// meaning to any particular value.
        /// </summary>
        public int IsTransferred
        {
            get { return isTransferred; }
            set { SetProperty(ref isTransferred, value); }
        }

        public int CertificationCount
        {
            get { return certificationCount; }
            set { SetProperty(ref certificationCount, value); }
        }

        public object EvalDate30
        {
            get { return evalDate30; }
            set { SetProperty(ref evalDate30, value); }
        }

        public TherapistSignatureInfoEntity TherapistSignature
        {
            get { return therapistSignature; }
            set { SetProperty(ref therapistSignature, value); }
        }

        public string DoctorFirstName
        {
            get { return doctorFirstName; }
            set { SetProperty(ref doctorFirstName, value); }
        }

        public string DoctorLastName
        {
            get { return doctorLastName; }
            set { SetProperty(ref doctorLastName, value); }
        }

        public string DoctorPhone1
        {
            get { return doctorPhone1; }
            set { SetProperty(ref doctorPhone1, value); }
        }

        public string DoctorPhone2
        {
            get { return doctorPhone2; }
            set { SetProperty(ref doctorPhone2, value); }
        }

        /// <summary>
        /// Builds 'Last, First' on each read; with PatientLastName null and PatientName 'F' it
        /// yields ', F', because String.Format writes a null argument as empty text.
        /// </summary>
        public string PatientDisplayName
        {
            get { return String.Format("{0}, {1}", PatientLastName, PatientName); }
        }

        /// <summary>
        /// Joins the four phone fields with newline characters, one per line; unset numbers still
        /// keep their line, so with only PhoneNo set the result is that number followed by three
        /// newlines.
        /// </summary>
        public string PatientPhoneNos
        {
            get
            {
                return String.Format("{0}\n{1}\n{2}\n{3}", PhoneNo, PhoneNo2, PhoneNo3, PhoneNo4);
            }
        }

        /// <summary>
        /// Builds a one-line address from street, unit, city and zip, skipping any part that is
        /// null, empty or whitespace. Example: street 'S', unit 'U', city 'C', zip 'Z' gives 'S #U,
        /// C Z'. Each separator belongs to the part it introduces and not to what came before, so a
        /// blank street with a city present starts with ', C'.
        /// </summary>
        public string PatientAddress
        {
            get
            {
                string patientAddress = !string.IsNullOrWhiteSpace(StreetAddress) ? StreetAddress : "";
                // The '#' prefix is added only when AptUnit has visible text; the non-blank parts
                // that are kept are appended untrimmed.
                patientAddress = !string.IsNullOrWhiteSpace(AptUnit) ? patientAddress + " #" + AptUnit : patientAddress;
                patientAddress = !string.IsNullOrWhiteSpace(PatientCity) ? patientAddress + ", " + PatientCity : patientAddress;
                patientAddress = !string.IsNullOrWhiteSpace(ZipCode) ? patientAddress + " " + ZipCode : patientAddress;
                return patientAddress;
            }
        }

        /// <summary>
        /// Renders the care period as 'start - end', formatting each side with
        /// DataFormat.DateToString and replacing a side with empty text when its formatted value,
        /// once trimmed, equals 01/01/0001.
        /// </summary>
        public string CertificateDate 
        {
            get
            {
                // DateToString runs twice per side, once for the test and once for the output;
                // when both sides are blanked the result is just ' - '.
                return String.Format("{0} - {1}", DataFormat.DateToString(CareStartDate).Trim() == "01/01/0001" ? "" : DataFormat.DateToString(CareStartDate), DataFormat.DateToString(CareEndDate).Trim() == "01/01/0001" ? "" : DataFormat.DateToString(CareEndDate));
            }
        }

        /// <summary>
        /// Stored as given and not derived from DoctorFirstName and DoctorLastName, so it matches
        /// them only if the caller sets it to.
        /// </summary>
        public string DoctorLastFirstName
        {
            get { return doctorLastFirstName; }
            set { SetProperty(ref doctorLastFirstName, value); }
        }

        /// <summary>
        /// Plain auto-property; nothing in this class reads it.
        /// </summary>
        public int ShowAgencyInfo { get; set; }

        public int TherapistVisits
        {
            get { return therapistVisits; }
            set { SetProperty(ref therapistVisits, value); }
        }

        public int AssistantVisits
        {
            get { return assistantVisits; }
            set { SetProperty(ref assistantVisits, value); }
        }

        /// <summary>
        /// Labels the count, e.g. TherapistVisits 5 gives 'Total Visits: 5'; AssistantVisitsText
        /// follows the same pattern for AssistantVisits.
        /// </summary>
        public string TherapistVisitsText
        {
            get { return String.Format("{0}: {1}", "Total Visits", TherapistVisits); }
        }

        public string AssistantVisitsText
        {
            get { return String.Format("{0}: {1}", "Total Visits", AssistantVisits); }
        }

        /// <summary>
        /// True only when there are visits and a therapist is assigned, both values above zero;
        /// zero or a negative value in either field hides the count.
        /// </summary>
        public bool IsTherapistVisitsShow
        {
            get { return TherapistVisits > 0 && TherapistId > 0; }
        }

        /// <summary>
        /// Same rule as IsTherapistVisitsShow, applied to AssistantVisits and AssistantId.
        /// </summary>
        public bool IsAssistantVisitsShow
        {
            get { return AssistantVisits > 0 && AssistantId > 0; }
        }

        public string DateofBirth
        {
            get { return dateofBirth; }
            set { SetProperty(ref dateofBirth, value); }
        }
        

        public string Gender
        {
            get { return gender; }
            set { SetProperty(ref gender, value); }
        }

        public string AltContactName
        {
            get { return altContactName; }
            set { SetProperty(ref altContactName, value); }
        }

        public string AltContactRelation
        {
            get { return altContactRelation; }
            set { SetProperty(ref altContactRelation, value); }
        }

        public string AltContactPhone
        {
            get { return altContactPhone; }
            set { SetProperty(ref altContactPhone, value); }
        }
        
        public string PatientSpecificNotes
        {
            get { return patientSpecificNotes; }
            set { SetProperty(ref patientSpecificNotes, value); }
        }

        /// <summary>
        /// SOCDate and ROCDate are plain auto-properties outside the SetProperty pattern, held as
        /// strings with no parsing here.
        /// </summary>
        public string SOCDate
        {
            get; set;
        }

        public string ROCDate
        {
            get; set;
        }

        /// <summary>
        /// Picks the emergency contact label from name and relation, treating null, empty or
        /// whitespace as missing. Both present gives 'N (R)' for name 'N' and relation 'R', only
        /// the name gives 'N', only the relation gives 'R', and neither gives empty text.
        /// </summary>
        public string EmergencyContactNameDisplay
        {
            get {
                return string.IsNullOrWhiteSpace(AltContactName) ? string.IsNullOrWhiteSpace(AltContactRelation) ? 
                        "" : AltContactRelation : string.IsNullOrWhiteSpace(AltContactRelation) ? 
                        AltContactName : AltContactName + " (" + AltContactRelation + ")";
            }
        }

    }
}
