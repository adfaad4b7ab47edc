using Obroto.Helpers;

namespace Obroto.Models
{
    /// <summary>
    /// Patient Update Entity for Edit patient detail
    /// </summary>
    public class PatientUpdateEntity : ObservableObject
    {
        /// <summary>
        /// Client ID
        /// </summary>
        int clientId;
        /// <summary>
        /// Client Id
        /// </summary>
        public int ClientId {
            // Unlike most models here, no field in this class has an initializer: strings start
            // null and the ids start at zero.
            get { return clientId; }
            set { SetProperty(ref clientId, value); }
        }
        /// <summary>
        /// Patient Id
        /// </summary>
        int patientId;
        /// <summary>
        /// Patient Id
        /// </summary>
        public int PatientId {
            get { return patientId; }
            set { SetProperty(ref patientId, value); }
        }
        /// <summary>
        /// Patient Frist Name
        /// </summary>
        string patientName;
        /// <summary>
        /// Patient First Name
        /// </summary>
        public string PatientName {
            // Paired with PatientLastName; the full name is never combined in this class.
            get { return patientName; }
            set { SetProperty(ref patientName, value); }
        }
        /// <summary>
        /// Patient Last Name
        /// </summary>
        string patientLastName;
        /// <summary>
        /// Patient Last name
        /// </summary>
        public string PatientLastName {
            get { return patientLastName; }
            set { SetProperty(ref patientLastName, value); }
        }
        /// <summary>
        /// Patient Street Address
        /// </summary>
        string streetAddress;
        /// <summary>
        /// Patient Street address
        /// </summary>
        public string StreetAddress {
            // Street address and AptUnit are separate; AptUnit is a plain auto-property and does
            // not go through SetProperty.
            get { return streetAddress; }
            set { SetProperty(ref streetAddress, value); }
        }
        /// <summary>
        /// Apartment Detail
        /// </summary>
        public string AptUnit { get; set; }
        /// <summary>
        /// City
        /// </summary>
        string patientCity;
        /// <summary>
        /// Patient city
        /// </summary>
        public string PatientCity {
            // City is free text, and this model holds no state field beside it.
            get { return patientCity; }
            set { SetProperty(ref patientCity, value); }
        }
        /// <summary>
        /// Zip code
        /// </summary>
        string zipCode;
        /// <summary>
        /// Zip code
        /// </summary>
        public string ZipCode {
            // Kept as a string, so leading zeros are preserved and no numeric check is made.
            get { return zipCode; }
            set { SetProperty(ref zipCode, value); }
        }
        /// <summary>
        /// Phone Number
        /// </summary>
        string phoneNo;
        /// <summary>
        /// Phone Number
        /// </summary>
        public string PhoneNo {
            // PhoneNo through PhoneNo4 are independent slots; nothing orders them or requires
            // earlier ones to be filled first.
            get { return phoneNo; }
            set { SetProperty(ref phoneNo, value); }
        }
        /// <summary>
        /// Phone Number
        /// </summary>
        string phoneNo2;
        /// <summary>
        /// Phone Number
        /// </summary>
        public string PhoneNo2    {
            get { return phoneNo2; }
            set { SetProperty(ref phoneNo2, value); }
        }
        /// <summary>
        /// Phone Number
        /// </summary>
        string phoneNo3;
        /// <summary>
        /// Phone Number 3
        /// </summary>
        public string PhoneNo3    {
            get { return phoneNo3; }
            set { SetProperty(ref phoneNo3, value); }
        }
        /// <summary>
        /// Phone Number
        /// </summary>
        string phoneNo4;
        /// <summary>
        /// Phone Number
        /// </summary>
        public string PhoneNo4    {
            get { return phoneNo4; }
            set { SetProperty(ref phoneNo4, value); }
        }
        /// <summary>
        /// Email
        /// </summary>
        string patientEmail;
        /// <summary>
        /// Email ID
        /// </summary>
        public string PatientEmail {
            // No format check on the address happens here.
            get { return patientEmail; }
            set { SetProperty(ref patientEmail, value); }
        }
        /// <summary>
        /// Date of Birthday
        /// </summary>
        public string DateofBirth { get; set; }
        /// <summary>
        /// Sender's Gender
        /// </summary>
        public string Gender { get; set; }
        /// <summary>
        /// Alternative Contact
        /// </summary>
        public string AltContactName { get; set; }
        /// <summary>
        /// Alternative REOL for contact
        /// </summary>
        public string AltContactRelation { get; set; }
        /// <summary>
        /// Alternative Phone Number
        /// </summary>
        public string AltContactPhone { get; set; }
        /// <summary>
        /// diagnosis
        /// </summary>
        string diagnosis;
        /// <summary>
        /// Diagnosis
        /// </summary>
        public string Diagnosis {
            // DateofBirth, Gender, the alternate contact fields and PatientSpecificNotes are plain
            // auto-properties; only backed properties such as this one go through SetProperty.
            get { return diagnosis; }
            set { SetProperty(ref diagnosis, value); }
        }
        /// <summary>
        /// Insurance
        /// </summary>
        string insuranceAuthorization;
        /// <summary>
        /// Insurance Authorization
        /// </summary>
        public string InsuranceAuthorization {
            // Stored as free text; no structure is imposed on the authorization value.
            get { return insuranceAuthorization; }
            set { SetProperty(ref insuranceAuthorization, value); }
        }
        /// <summary>
        /// RN Name
        /// </summary>
        string rNName;
        /// <summary>
        /// RN Name
        /// </summary>
        public string RNName {
            // RN name is a single field, unlike the split doctor name.
            get { return rNName; }
            set { SetProperty(ref rNName, value); }
        }
        /// <summary>
        /// RN Contact Number
        /// </summary>
        string rNContactPhone;
        /// <summary>
        /// RN Contact Number
        /// </summary>
        public string RNContactPhone {
            // RNContactPhone2 is a separate slot, not a fallback this class applies when the first
            // is empty.
            get { return rNContactPhone; }
            set { SetProperty(ref rNContactPhone, value); }
        }
        /// <summary>
        /// RN Contact Number
        /// </summary>
        string rNContactPhone2;
        /// <summary>
        /// RN Contact Number
        /// </summary>
        public string RNContactPhone2 {
            get { return rNContactPhone2; }
            set { SetProperty(ref rNContactPhone2, value); }
        }
        /// <summary>
        /// Doctors First Name
        /// </summary>
        string doctorFirstName;
        /// <summary>
        /// Doctors First Name
        /// </summary>
        public string DoctorFirstName {
            // Doctor first and last name are stored apart, like the patient's own name fields.
            get { return doctorFirstName; }
            set { SetProperty(ref doctorFirstName, value); }
        }
        /// <summary>
        /// Doctors Last Name
        /// </summary>
        string doctorLastName;
        /// <summary>
        /// Doctors Last Name
        /// </summary>
        public string DoctorLastName {
            get { return doctorLastName; }
            set { SetProperty(ref doctorLastName, value); }
        }
       
        /// <summary>
        /// Doctors Phone
        /// </summary>
        string doctorPhone1;
        /// <summary>
        /// Doctor Phone 1
        /// </summary>
        public string DoctorPhone1
        {
            // DoctorPhone1 and DoctorPhone2 are independent; this class never copies one into the
            // other.
            get { return doctorPhone1; }
            set { SetProperty(ref doctorPhone1, value); }
        }
        /// <summary>
        /// Doctors Phone 2 In case of multiple number
        /// </summary>
        string doctorPhone2;
        /// <summary>
        /// Or Doctor Phone 2
        /// </summary>
        public string DoctorPhone2
        {
            get { return doctorPhone2; }
            set { SetProperty(ref doctorPhone2, value); }
        }
        /// <summary>
        /// Notes if any
        /// </summary>
        public string PatientSpecificNotes { get; set; }
    }
}
