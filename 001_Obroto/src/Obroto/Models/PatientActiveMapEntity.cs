using System;
using Obroto.Helpers;
using Obroto.Utility;

namespace Obroto.Models
{
	/// <summary>
	/// One patient entry for the active map list, with its address parts kept separately.
	/// PatientFullAddress and PatientLastFirstName rebuild text from them on every read.
	/// </summary>
	public class PatientActiveMapEntity : ObservableObject
	{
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

		string patientLastName = string.Empty;

		/// <summary>
		/// Gets or sets the name of the patient last.
		/// </summary>
		/// <value>The name of the patient last.</value>
		public string PatientLastName
		{
			get { return patientLastName; }
			set { SetProperty(ref patientLastName, value); }
		}

        string phoneNo = string.Empty;

		/// <summary>
		/// Gets or sets the phone no.
		/// </summary>
		/// <value>The phone no.</value>
		public string PhoneNo
		{
			get { return phoneNo; }
			set { SetProperty(ref phoneNo, value); }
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
		/// No initializer, so it stays at DateTime.MinValue until set, and that value then appears
		/// after "SOC:" in PatientFullAddress.
		/// </summary>
		DateTime careStartDate;

		/// <summary>
		/// Gets or sets the care start date.
		/// </summary>
		/// <value>The care start date.</value>
		public DateTime CareStartDate
		{
			get { return careStartDate; }
			set { SetProperty(ref careStartDate, value); }
		}

        /// <summary>
        /// Plain auto-property that starts null and skips SetProperty. PatientFullAddress drops the
        /// " #" part when it is null or empty.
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

        /// <summary>
        /// Coordinates are kept as text and are empty until set, so readers must parse them and
        /// handle the empty case.
        /// </summary>
        string addressLatitude = string.Empty;

        /// <summary>
        /// Gets or sets the address latitude.
        /// </summary>
        /// <value>The address latitude.</value>
        public string AddressLatitude
        {
            get { return addressLatitude; }
            set { SetProperty(ref addressLatitude, value); }
        }

        string addressLongitude = string.Empty;

		/// <summary>
		/// Gets or sets the longitude of the address.
		/// </summary>
		/// <value>The address longitude.</value>
		public string AddressLongitude
		{
			get { return addressLongitude; }
			set { SetProperty(ref addressLongitude, value); }
		}

        /// <summary>
        /// Gets or sets the type of the list.
        /// </summary>
        /// <value>The type of the list.</value>
        public int ListType { get; set; }

        /// <summary>
        /// Gets the patient last first name.
        /// </summary>
        /// <value>The patient last first name.</value>
        public string PatientLastFirstName
        {
            get
            {
                // PatientName holds the first name here: last "Doe" and first "Ann" give "Doe,
                // Ann".
                return string.Format("{0}, {1}", this.PatientLastName, this.PatientName);
            }
        }

        /// <summary>
        /// Gets the patient full address.
        /// </summary>
        /// <value>The patient full address.</value>
        public string PatientFullAddress
        {
            get
            {
                // The date argument is index 4 but is printed first. Street S, unit 4B, city C and
                // zip Z give "SOC:<date>\nS #4B, C Z", with no unit giving "S, C Z". The date text
                // comes from DataFormat.ToMMddyyyy.
                return string.Format("SOC:{4}\n{0}{1}, {2} {3}", this.StreetAddress, !string.IsNullOrEmpty(AptUnit) ? " #" + AptUnit : "", this.PatientCity, this.ZipCode, DataFormat.ToMMddyyyy(this.CareStartDate));
            }
        }
    }
}
