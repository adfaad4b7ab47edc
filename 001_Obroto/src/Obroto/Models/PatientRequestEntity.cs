using Obroto.Helpers;

namespace Obroto.Models
{
    public class PatientRequestEntity : ObservableObject
    {
        /// <summary>
        /// String fields start empty rather than null. A setter can still store null, which
        /// string.Format prints as nothing.
        /// </summary>
        int patientId = 0;

        /// <summary>
        /// Gets or sets the patient identifier.
        /// </summary>
        /// <value>The patient identifier.</value>
        public int PatientId
        {
            get { return patientId; }
            set { SetProperty(ref patientId, value); }
        }

        string systemNo = string.Empty;

        /// <summary>
        /// Gets or sets the system no.
        /// </summary>
        /// <value>The system no.</value>
        public string SystemNo
        {
            get { return systemNo; }
            set { SetProperty(ref systemNo, value); }
        }

        string patientNo = string.Empty;

        /// <summary>
        /// Gets or sets the patient no.
        /// </summary>
        /// <value>The patient no.</value>
        public string PatientNo
        {
            get { return patientNo; }
            set { SetProperty(ref patientNo, value); }
        }

        string patientName = string.Empty;

        /// <summary>
        /// Gets or sets the name of the patient.
        /// </summary>
        /// <value>The name of the patient.</value>
        public string PatientName
        {
            get { return patientName; }
            set { SetProperty(ref patientName, value); }
        }

        string patientLastName = string.Empty;

        /// <summary>
        /// Gets or sets the patient last name.
        /// </summary>
        /// <value>The name of the patient last.</value>
        public string PatientLastName
        {
            get { return patientLastName; }
            set { SetProperty(ref patientLastName, value); }
        }

        string streetAddress = string.Empty;

        /// <summary>
        /// Gets or sets the street address.
        /// </summary>
        /// <value>The street address.</value>
        public string StreetAddress
        {
            get { return streetAddress; }
            set { SetProperty(ref streetAddress, value); }
        }

        /// <summary>
        /// Auto-property: null by default and raises no PropertyChanged, unlike the fields around
        /// it.
        /// </summary>
        public string AptUnit { get; set; }

        string patientCity = string.Empty;

        /// <summary>
        /// Gets or sets the patient city.
        /// </summary>
        /// <value>The patient city.</value>
        public string PatientCity
        {
            get { return patientCity; }
            set { SetProperty(ref patientCity, value); }
        }

        string zipCode = string.Empty;

        /// <summary>
        /// Gets or sets the zip code.
        /// </summary>
        /// <value>The zip code.</value>
        public string ZipCode
        {
            get { return zipCode; }
            set { SetProperty(ref zipCode, value); }
        }

        string careStartDate = string.Empty;

        /// <summary>
        /// Gets or sets the care start date.
        /// </summary>
        /// <value>The care start date.</value>
        public string CareStartDate
        {
            get { return careStartDate; }
            set { SetProperty(ref careStartDate, value); }
        }

        int smsId = 0;

        /// <summary>
        /// Gets or sets the SMS identifier.
        /// </summary>
        /// <value>The SMS identifier.</value>
        public int SMSId
        {
            get { return smsId; }
            set { SetProperty(ref smsId, value); }
        }

        bool isViewed = false;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read.
        /// </summary>
        /// <value><c>true</c> if this instance is read; otherwise, <c>false</c>.</value>
        public bool IsViewed
        {
            get { return isViewed; }
            set { SetProperty(ref isViewed, value); }
        }

        string respondStatus = string.Empty;

        /// <summary>
        /// Gets or sets the respond status.
        /// </summary>
        /// <value>The respond status.</value>
        public string RespondStatus
        {
            get { return respondStatus; }
            set { SetProperty(ref respondStatus, value); }
        }

        string patientType = string.Empty;

        /// <summary>
        /// Gets or sets the type of the patient.
        /// </summary>
        /// <value>The type of the patient.</value>
        public string PatientType
        {
            get { return patientType; }
            set { SetProperty(ref patientType, value); }
        }

		string importantPatientNotes = string.Empty;

		/// <summary>
		/// Gets or sets the important patient notes.
		/// </summary>
		/// <value>The important patient notes.</value>
		public string ImportantPatientNotes
		{
			get { return importantPatientNotes; }
			set { SetProperty(ref importantPatientNotes, value); }
		}

		string therapistNote = string.Empty;
		/// <summary>
		/// Gets or sets the therapist note.
		/// </summary>
		/// <value>The therapist note.</value>
		public string TherapistNote
		{
			get { return therapistNote; }
            set { SetProperty(ref therapistNote, value); }
		}

        /// <summary>
        /// Gets or sets the therapist patient note.
        /// </summary>
        /// <value>The therapist patient note.</value>
        public string TherapistPatientNote { get; set;}

        /// <summary>
        /// Gets the patient last first name.
        /// </summary>
        /// <value>The patient last first name.</value>
        public string PatientLastFirstName
        {
            get
            {
                // Example: last "L", first "F" gives "L, F". Derived properties raise no
                // notification when their parts change.
                return string.Format("{0}, {1}", this.PatientLastName, this.PatientName);
            }
        }

        /// <summary>
        /// Gets the patient system and number.
        /// </summary>
        /// <value>The patient system and number.</value>
        public string PatientSystemAndNumber
        {
            get
            {
                // Example: SystemNo "S" and PatientNo "P" give "S-P"; with both empty the result
                // is just "-".
                return string.Format("{0}-{1}", this.SystemNo, this.PatientNo);
            }
        }

        /// <summary>
        /// Gets the patient last first name with patient no.
        /// </summary>
        /// <value>The patient last first name with patient no.</value>
        public string PatientLastFirstNameWithPatientNo
        {
            get
            {
                // Combines the two properties above, e.g. "L, F (S-P)".
                return string.Format("{0} ({1})", this.PatientLastFirstName, this.PatientSystemAndNumber);
            }
        }

        /// <summary>
        /// Gets the street address text.
        /// </summary>
        /// <value>The street address text.</value>
        public string StreetAddressText
        {
            get
            {
                // The " #" part appears only when AptUnit has text. Example: street "S", unit "A",
                // city "C", zip "Z" gives "S #A, C Z"; without a unit it gives "S, C Z".
                return string.Format("{0}{1}, {2} {3}", this.StreetAddress, !string.IsNullOrEmpty(AptUnit) ? " #" + AptUnit : "", this.PatientCity, this.ZipCode);
            }
        }

        /// <summary>
        /// Gets the care start date text.
        /// </summary>
        /// <value>The care start date text.</value>
        public string CareStartDateText
        {
            get
            {
                // CareStartDate is already text, so it is shown as received after "SOC: ".
                return string.Format("SOC: {0}", this.CareStartDate);
            }
        }

        /// <summary>
        /// Gets the respond status text.
        /// </summary>
        /// <value>The respond status text.</value>
        public string RespondStatusText
        {
            get
            {
                // Only the exact value "Y" shows "Status: Pending". Any other value, including
                // null or lower-case "y", gives an empty string.
                return string.Format("{0}", this.RespondStatus == "Y" ? "Status: " + "Pending" : "");
            }
        }

    }
}
