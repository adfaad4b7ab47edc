using Newtonsoft.Json.Linq;
using System;

using System.Linq;
using Obroto.Helpers;

namespace Obroto.Models
{
    /// <summary>
    /// Therapist Profile info entity
    /// </summary>
    public class TherapistProfileInfoEntity: ObservableObject
    {
        /// <summary>
        /// Therapist ID
        /// </summary>
        int therapistId;
        /// <summary>
        /// Therapist ID
        /// </summary>
        public int TherapistId { get { return therapistId; }
            // Zero until assigned; no check on the id happens here.
            set {SetProperty(ref therapistId, value); }
        }

        /// <summary>
        /// Therapist Profile First Name
        /// </summary>
        string firstName = string.Empty;
        /// <summary>
        /// Therapist Profile First Name
        /// </summary>
        public string FirstName
        {
            // String fields here start empty; ProfilePhotoByte and BranchInfo start null since
            // they have no initializer.
            get { return firstName; }
            set { SetProperty(ref firstName, value); }
        }
        /// <summary>
        /// Therapist Profile Last Name
        /// </summary>
        string lastName = string.Empty;
        /// <summary>
        /// Therapist Profile Last Name
        /// </summary>
        public string LastName
        {
            get { return lastName; }
            set { SetProperty(ref lastName, value); }
        }
        /// <summary>
        /// Therapist Contact email
        /// </summary>
        string contactEmail = string.Empty;
        /// <summary>
        /// Therapist Contact email
        /// </summary>
        public string ContactEmail
        {
            // No format check on the address is made here.
            get { return contactEmail; }
            set { SetProperty(ref contactEmail, value); }
        }
        /// <summary>
        /// Therapist Contact Address
        /// </summary>
        string contactAddress = string.Empty;
        /// <summary>
        /// Therapist Contact Address
        /// </summary>
        public string ContactAddress
        {
            get { return contactAddress; }
            set { SetProperty(ref contactAddress, value); }
        }
        /// <summary>
        /// Therapist City
        /// </summary>
        string city = string.Empty;
        /// <summary>
        /// Therapist City
        /// </summary>
        public string City
        {
            get { return city; }
            set { SetProperty(ref city, value); }
        }
        /// <summary>
        /// Therapist State Code
        /// </summary>
        string stateCode = string.Empty;
        /// <summary>
        /// Therapist State Code
        /// </summary>
        public string StateCode
        {
            // Free text; no check against StateInfoEntity codes is made.
            get { return stateCode; }
            set { SetProperty(ref stateCode, value); }
        }
        /// <summary>
        /// Therapist ZipCode
        /// </summary>
        string zipCode = string.Empty;
        /// <summary>
        /// Therapist Zip Code
        /// </summary>
        public string ZipCode
        {
            // A string, so leading zeros are kept.
            get { return zipCode; }
            set { SetProperty(ref zipCode, value); }
        }
        /// <summary>
        /// Therapist Phone Number
        /// </summary>
        string phoneNumber = string.Empty;
        /// <summary>
        /// Therapist Phone Number
        /// </summary>
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { SetProperty(ref phoneNumber, value); }
        }
        /// <summary>
        /// Therapist ProfilePhoto bytes data
        /// </summary>
        byte[] profilePhotoByte;
        /// <summary>
        /// Therapist ProfilePhoto bytes data
        /// </summary>
        public byte[] ProfilePhotoByte
        {
            // Null until bytes are assigned; the setter sees only the array reference, so edits
            // inside the array do not reach it.
            get { return profilePhotoByte; }
            set { SetProperty(ref profilePhotoByte, value); }
        }
        /// <summary>
        /// Updated By
        /// </summary>
        int updateBy;
        /// <summary>
        /// Updated By
        /// </summary>
        public int UpdateBy
        {
            // An int here, while TherapistProfile holds UpdateBy as object; values coming from
            // there need a conversion.
            get { return updateBy; }
            set { SetProperty(ref updateBy, value); }
        }
        /// <summary>
        /// Downloaded By UpdateID
        /// </summary>
        int updateId;
        /// <summary>
        /// Downloaded By UpdateID
        /// </summary>
        public int UpdateId
        {
            get { return updateId; }
            set { SetProperty(ref updateId, value); }
        }
        /// <summary>
        /// Therapist Discipline
        /// </summary>
        string discipline = string.Empty;
        /// <summary>
        /// Therapist Discipline
        /// </summary>
        public string Discipline
        {
            // Text, while DisciplineInfoEntity keys disciplines by int; matching needs a
            // conversion.
            get { return discipline; }
            set { SetProperty(ref discipline, value); }
        }
        /// <summary>
        /// Therapist Type
        /// </summary>
        string therapistType = string.Empty;
        /// <summary>
        /// Therapist Type
        /// </summary>
        public string TherapistType
        {
            // Text, while TherapistTypeInfoEntity keys types by int.
            get { return therapistType; }
            set { SetProperty(ref therapistType, value); }
        }
        /// <summary>
        /// Therapist Branch Info entity from server api
        /// </summary>
        JObject branchInfo;
        /// <summary>
        /// Therapist Branch Info entity from server api
        /// </summary>
        public JObject BranchInfo
        {
            // Raw JSON object, null until assigned; no branch fields are extracted here, so
            // readers must handle missing keys.
            get { return branchInfo; }
            // Replacing the JObject goes through this setter; editing its properties in place does
            // not.
            set { SetProperty(ref branchInfo, value); }
        }
        /// <summary>
        /// Discipline Label
        /// </summary>
        string lblImgUrl = string.Empty;
        /// <summary>
        /// Discipline Label
        /// </summary>
        public string LblImgUrl
        {
            get { return lblImgUrl; }
            set { SetProperty(ref lblImgUrl, value); }
        }
        /// <summary>
        /// Therapist profile photo string path if downloaded
        /// </summary>
        string profilePhoto = string.Empty;
        /// <summary>
        /// Therapist profile photo string path if downloaded
        /// </summary>
        public string ProfilePhoto
        {
            // Separate from ProfilePhotoByte; setting one leaves the other unchanged.
            get { return profilePhoto; }
            set { SetProperty(ref profilePhoto, value); }
        }
        /// <summary>
        /// Admin Contract file uploaded to server
        /// </summary>
        string adminContractFile = string.Empty;
        /// <summary>
        /// Admin Contract file uploaded to server
        /// </summary>
        public string AdminContractFile
        {
            // Admin contract file, date and comment are independent; an empty date does not clear
            // or check the file.
            get { return adminContractFile; }
            set { SetProperty(ref adminContractFile, value); }
        }
        /// <summary>
        /// Admin Contract file uploaded date
        /// </summary>
        string adminContractDate = string.Empty;
        /// <summary>
        /// Admin Contract file uploaded date
        /// </summary>
        public string AdminContractDate
        {
            get { return adminContractDate; }
            set { SetProperty(ref adminContractDate, value); }
        }
        /// <summary>
        /// Admin comment to user
        /// </summary>
        string adminContractComment = string.Empty;
        /// <summary>
        /// Admin comment to user
        /// </summary>
        public string AdminContractComment
        {
            get { return adminContractComment; }
            set { SetProperty(ref adminContractComment, value); }
        }
        /// <summary>
        /// Contract file path of provided file
        /// </summary>
        string contractFile = string.Empty;
        /// <summary>
        /// Contract file path of provided file
        /// </summary>
        public string ContractFile
        {
            // ContractFile and Directory are set on their own; nothing here builds one from the
            // other.
            get { return contractFile; }
            set { SetProperty(ref contractFile, value); }
        }
        /// <summary>
        /// Contract file path for uploading to server
        /// </summary>
        string directory = string.Empty;
        /// <summary>
        /// Contract file path for uploading to server
        /// </summary>
        public string Directory
        {
            get { return directory; }
            set { SetProperty(ref directory, value); }
        }
        /// <summary>
        /// Profile approval status
        /// </summary>
        int profileStatus;
        /// <summary>
        /// Profile approval status
        /// </summary>
        public int ProfileStatus
        {
            // Raw integer; this class defines no mapping from number to approval state.
            get { return profileStatus; }
            set { SetProperty(ref profileStatus, value); }
        }
        /// <summary>
        /// Clinician Notes
        /// </summary>
        string clinicianNotes = string.Empty;
        /// <summary>
        /// Clinician Notes
        /// </summary>
        public string ClinicianNotes
        {
            // Clinician notes start empty; they have no counterpart in
            // TherapistContractInfoEntity.
            get { return clinicianNotes; }
            set { SetProperty(ref clinicianNotes, value); }
        }
        /// <summary>
        /// ClientId
        /// </summary>
        int clientId;
        /// <summary>
        /// ClientId
        /// </summary>
        public int ClientId
        {
            // ClientId has no matching member in TherapistProfile.
            get { return clientId; }
            set { SetProperty(ref clientId, value); }
        }
    }
}
