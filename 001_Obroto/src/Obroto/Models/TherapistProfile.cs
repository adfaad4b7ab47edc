using System;

using System.Linq;
using Obroto.Helpers;
using Obroto.Utility;

namespace Obroto.Models
{
    /// <summary>
    /// Model of Therapist profile
    /// </summary>
    public class TherapistProfile: ObservableObject
    {
        /// <summary>
        /// User Id
        /// </summary>
        int therapistId;
        /// <summary>
        /// User ID
        /// </summary>
        public int TherapistId { get { return therapistId; }
            // Zero until assigned; nothing in this class rejects zero.
            set
            {
                SetProperty(ref therapistId, value);
            }
        }
        /// <summary>
        /// First Name
        /// </summary>
        string firstName = string.Empty;
        /// <summary>
        /// First Name
        /// </summary>
        public string FirstName
        {
            // All string fields in this class start empty rather than null; only UpdateBy and
            // ProfilePhotoByte start null.
            get { return firstName; }
            set
            {
                SetProperty(ref firstName, value);
            }
        }
        /// <summary>
        /// Last Nme
        /// </summary>
        string lastName = string.Empty;
        /// <summary>
        /// Last Nme
        /// </summary>
        public string LastName
        {
            get { return lastName; }
            set
            {
                SetProperty(ref lastName, value);
            }
        }
        /// <summary>
        /// Contact email
        /// </summary>
        string contactEmail = string.Empty;
        /// <summary>
        /// Contact email
        /// </summary>
        public string ContactEmail
        {
            get { return contactEmail; }
            set
            {
                SetProperty(ref contactEmail, value);
            }
        }
        /// <summary>
        /// User Password
        /// </summary>
        string contactPwd = string.Empty;
        /// <summary>
        /// User Password
        /// </summary>
        public string ContactPwd {
            get { return contactPwd; }
            set
            {
                SetProperty(ref contactPwd, value);
            }
        }
        /// <summary>
        /// User Type
        /// </summary>
        string therapistType = string.Empty;
        /// <summary>
        /// User Type
        /// </summary>
        public string TherapistType {
            // Therapist type is text here while TherapistTypeInfoEntity keys types by int.
            get { return therapistType; }
            set
            {
                SetProperty(ref therapistType, value);
            }
        }
        /// <summary>
        /// Branch Id
        /// </summary>
        int branchId;
        /// <summary>
        /// Branch Id
        /// </summary>
        public int BranchId {
            // BranchId and BranchName are set independently; nothing here keeps them consistent.
            get { return branchId; }
            set
            {
                SetProperty(ref branchId, value);
            }
        }
        /// <summary>
        /// Branch Name
        /// </summary>
        string branchName = string.Empty;
        /// <summary>
        /// Branch Name
        /// </summary>
        public string BranchName {
            get { return branchName; }
            set
            {
                SetProperty(ref branchName, value);
            }
        }
        /// <summary>
        /// Contact Address
        /// </summary>
        string contactAddress = string.Empty;
        /// <summary>
        /// Contact Address
        /// </summary>
        public string ContactAddress {
            get { return contactAddress; }
            set
            {
                SetProperty(ref contactAddress, value);
            }
        }
        /// <summary>
        /// City Name
        /// </summary>
        string city = string.Empty;
        /// <summary>
        /// City Name
        /// </summary>
        public string City {
            get { return city; }
            set
            {
                SetProperty(ref city, value);
            }
        }
        /// <summary>
        /// State Code
        /// </summary>
        string stateCode = string.Empty;
        /// <summary>
        /// State Code
        /// </summary>
        public string StateCode {
            // Free text; no check against a known list of state codes is made here.
            get { return stateCode; }
            set
            {
                SetProperty(ref stateCode, value); ;
            }
        }
        /// <summary>
        /// Zip Code
        /// </summary>
        string zipCode = string.Empty;
        /// <summary>
        /// Zip Code
        /// </summary>
        public string ZipCode {
            // Stored as a string, so leading zeros are kept.
            get { return zipCode; }
            set
            {
                SetProperty(ref zipCode, value);
            }
        }
        /// <summary>
        /// Phone Number
        /// </summary>
        string phoneNumber = string.Empty;
        /// <summary>
        /// Phone Number
        /// </summary>
        public string PhoneNumber {
            get { return phoneNumber; }
            set
            {
                SetProperty(ref phoneNumber, value);
            }
        }
        /// <summary>
        /// Download File Path
        /// </summary>
        string profilePhoto = string.Empty;
        /// <summary>
        /// Donwload File Path
        /// </summary>
        public string ProfilePhoto
        {
            // Holds a path, separate from ProfilePhotoUrl and ProfilePhotoByte; setting one does
            // not update the others.
            get { return profilePhoto; }
            set
            {
                SetProperty(ref profilePhoto, value);
            }
        }
        /// <summary>
        /// Update By for User Id
        /// </summary>
        object updateBy;
        /// <summary>
        /// Update By for User Id
        /// </summary>
        public object UpdateBy {
            // Typed object, so any value is accepted; TherapistProfileInfoEntity holds UpdateBy as
            // int, so copying from here needs a cast or conversion.
            get { return updateBy; }
            set
            {
                SetProperty(ref updateBy, value);
            }
        }
        /// <summary>
        /// Update ID for logined User Id
        /// </summary>
        int updateId;
        /// <summary>
        /// Update ID for logined User Id
        /// </summary>
        public int UpdateId {
            // Unlike UpdateBy, this is an int and starts at zero.
            get { return updateId; }
            set
            {
                SetProperty(ref updateId, value);
            }
        }
        /// <summary>
        /// Discipline Id
        /// </summary>
        string discipline = string.Empty;

        /// <summary>
        /// Discipline Id
        /// </summary>
        public string Discipline {
            // Held as a string even though DisciplineInfoEntity keys disciplines by int, so
            // matching the two needs a conversion.
            get { return discipline; }
            set
            {
                SetProperty(ref discipline, value);
            }
        }
        /// <summary>
        /// Profile Photo bytes from windows
        /// </summary>
        byte[] profilePhotoByte;
        /// <summary>
        /// Profile Photo bytes from windows
        /// </summary>
        public byte[] ProfilePhotoByte {
            // No initializer, so this is null until photo bytes are assigned, unlike the string
            // fields that start empty.
            get { return profilePhotoByte; }
            set
            {
                // The setter receives only the array reference; changing bytes inside an already
                // assigned array does not pass through it.
                SetProperty(ref profilePhotoByte, value);
            }
        }
        /// <summary>
        /// Profile Photo Url
        /// </summary>
        string profilePhotoUrl = string.Empty;
        /// <summary>
        /// Profile Photo Url
        /// </summary>
        public string ProfilePhotoUrl {
            get { return profilePhotoUrl; }
            set
            {
                SetProperty(ref profilePhotoUrl, value);
            }
        }
        /// <summary>
        /// Display Directory
        /// </summary>
        string directory = string.Empty;
        /// <summary>
        /// Display Directory
        /// </summary>
        public string Directory { get { return directory; }
            set { SetProperty(ref directory, value); } }
        /// <summary>
        /// Profile status Approved Pending Rejected
        /// </summary>
        int profileStatus;
        /// <summary>
        /// Profile status Approved Pending Rejected
        /// </summary>
        public int ProfileStatus { get { return profileStatus; }
            // Raw integer; this class defines no mapping from number to approval state.
            set { SetProperty(ref profileStatus, value); } }
        /// <summary>
        /// Clinician Notes
        /// </summary>
        string clinicianNotes = string.Empty;
        /// <summary>
        /// Clinician Notes
        /// </summary>
        public string ClinicianNotes { get { return clinicianNotes; }
            // Empty until set; TherapistContractInfoEntity has no matching member, so that model
            // does not carry it.
            set { SetProperty(ref clinicianNotes, value); } }
    }
}
