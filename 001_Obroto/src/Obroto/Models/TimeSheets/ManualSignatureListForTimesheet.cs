using System;
using Obroto.Helpers;

namespace Obroto.Models
{
	public class ManualSignatureListForTimesheet : ObservableObject
	{
        /// <summary>
        /// The backing fields are public, and writing them directly skips SetProperty, unlike
        /// writing through the properties.
        /// </summary>
        public DateTime signatureDate;

		/// <summary>
		/// Gets or sets the signature date of patient.
		/// </summary>
		/// <value>The signature date of patient.</value>
		public DateTime SignatureDate
		{
			get { return signatureDate; }
			set { SetProperty(ref signatureDate, value); }
		}

        public string patientName = string.Empty;

		/// <summary>
		/// Gets or sets the name of the patient.
		/// </summary>
		/// <value>The name of the patient.</value>
		public string PatientName
		{
			get { return patientName; }
			set { SetProperty(ref patientName, value); }
		}

		public string patientLastName = string.Empty;

		/// <summary>
		/// Gets or sets the name of the patient last.
		/// </summary>
		/// <value>The name of the patient last.</value>
		public string PatientLastName
		{
			get { return patientLastName; }
			set { SetProperty(ref patientLastName, value); }
		}

        /// <summary>
        /// Text here, while the signature entities keep the file as byte[], so copying between them
        /// needs a conversion.
        /// </summary>
        public string patientSignatureFile = string.Empty;

		/// <summary>
		/// Gets or sets the patient signature file.
		/// </summary>
		/// <value>The patient signature file.</value>
		public string PatientSignatureFile
		{
			get { return patientSignatureFile; }
			set { SetProperty(ref patientSignatureFile, value); }
		}

        /// <summary>
        /// Stored rather than built from SignatureDate and the names, so it must be set separately
        /// and does not follow later changes to them.
        /// </summary>
        public string dateAndPatientName = string.Empty;
        /// <summary>
        /// Gets or sets the date and name of the patient.
        /// </summary>
        /// <value>The date and name of the patient.</value>
        public string DateAndPatientName
        {
            get { return dateAndPatientName; }
            set { SetProperty(ref dateAndPatientName, value); }
        }
	}
}
