using Obroto.Helpers;

namespace Obroto.Models
{
    /// <summary>
    /// Model of Therapist Login info
    /// </summary>
    public class TherapistLoginEntity : ObservableObject
    {
        /// <summary>
        /// Email ID
        /// </summary>
        string emailId = string.Empty;
        /// <summary>
        /// Email Id
        /// </summary>
        public string EmailId
        {
            // Empty, not null, until set; no format check on the address is made here.
            get { return emailId; }
            set { SetProperty(ref emailId, value); }
        }
        /// <summary>
        /// Password
        /// </summary>
        string password = string.Empty;
        /// <summary>
        /// Password
        /// </summary>
        public string Password
        {
            // Also starts as an empty string.
            get { return password; }
            set { SetProperty(ref password, value); }
        }
    }
}
