namespace Obroto.Models
{
    /// <summary>
    /// Therapist contract entity
    /// </summary>
    public class TherapistContractInfoEntity
    {
        /// <summary>
        /// User ID
        /// </summary>
        public int therapistId { get; set; }
        /// <summary>
        /// First Name
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Last Name
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Email Contact
        /// </summary>
        public string contactEmail { get; set; }
        /// <summary>
        /// Location Address
        /// </summary>
        public string contactAddress { get; set; }
        /// <summary>
        /// City Name
        /// </summary>
        public string city { get; set; }
        /// <summary>
        /// State Code
        /// </summary>
        public string stateCode { get; set; }
        /// <summary>
        /// Zip Code
        /// </summary>
        public string zipCode { get; set; }
        /// <summary>
        /// Phone Number
        /// </summary>
        public string phoneNumber { get; set; }
        /// <summary>
        /// Profile Photo data (File path if Android/ file bytes data if windows)
        /// </summary>
        public byte[] profilePhotoByte { get; set; }
        /// <summary>
        /// Updated By UserId
        /// </summary>
        public int updateBy { get; set; }
        /// <summary>
        /// Updated By Id same as UserId for contacts
        /// </summary>
        public int updateId { get; set; }
        /// <summary>
        /// Discipline reference_nl_id
        /// </summary>
        public string discipline { get; set; }
        /// <summary>
        /// TherapistType reference_nl_id
        /// </summary>
        public string TherapistType { get; set; }
        /// <summary>
        /// Branch info of user reference_id
        /// </summary>
        public Newtonsoft.Json.Linq.JObject branchInfo { get; set; }
        /// <summary>
        /// Label of discipline reference_nl_name
        /// </summary>
        public string lblImgUrl { get; set; }
        /// <summary>
        /// User profile photo URL after uploaded to cloud and downloaded
        /// </summary>
        public string profilePhoto { get; set; }
        /// <summary>
        /// Admin contract file url
        /// </summary>
        public string adminContractFile { get; set; }
        /// <summary>
        /// Admin contract uploaded date
        /// </summary>
        public string adminContractDate { get; set; }
        /// <summary>
        /// Admin Comment to user
        /// </summary>
        public string adminContractComment { get; set; }
        /// <summary>
        /// User provided Signature of contract url after uploaded and downloaded
        /// </summary>
        public string contractFile { get; set; }
        /// <summary>
        /// User profile photo and signature of contract uploaded directory
        /// </summary>
        public string Directory { get; set; }
        /// <summary>
        /// Admin Approval status
        /// </summary>
        public int profileStatus { get; set; }
    }
}
