using Obroto.Helpers;

namespace Obroto.Models
{
    /// <summary>
    /// Signed-in user state. Every setter goes through SetProperty from ObservableObject, so new
    /// members should follow the same pattern to behave like the rest.
    /// </summary>
    public class LoginUser : ObservableObject
    {
        /// <summary>
        /// Strings start as string.Empty, not null, so reads before login stay non-null unless a
        /// caller assigns null.
        /// </summary>
        string firstName = string.Empty;

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName
        {
            get { return firstName; }
            set { SetProperty(ref firstName, value); }
        }

        string lastName = string.Empty;

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName
        {
            get { return lastName; }
            set { SetProperty(ref lastName, value); }
        }

        string directory = string.Empty;

        /// <summary>
        /// Gets or sets the directory.
        /// </summary>
        /// <value>The directory.</value>
        public string Directory
        {
            get { return directory; }
            set { SetProperty(ref directory, value); }
        }

        /// <summary>
        /// Ids start at 0 until a value is assigned, so 0 means not yet known.
        /// </summary>
        int therapistId = 0;

        /// <summary>
        /// Gets or sets the therapist identifier.
        /// </summary>
        /// <value>The therapist identifier.</value>
        public int TherapistId
        {
            get { return therapistId; }
            set { SetProperty(ref therapistId, value); }
        }

        int clientId = 0;

		/// <summary>
		/// Gets or sets the client identifier.
		/// </summary>
		/// <value>The client identifier.</value>
		public int ClientId
		{
			get { return clientId; }
			set { SetProperty(ref clientId, value); }
		}

        bool isAssistant = false;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is assistant.
		/// </summary>
		/// <value><c>true</c> if this instance is assistant; otherwise, <c>false</c>.</value>
		public bool IsAssistant
		{
			get { return isAssistant; }
			set { SetProperty(ref isAssistant, value); }
		}

		/// <summary>
		/// Profile status
		/// </summary>
		int profileStatus = 0;

		/// <summary>
		/// Gets or sets the profile status.
		/// </summary>
		/// <value>The profile status.</value>
		public int ProfileStatus
		{
			get { return profileStatus; }
			set { SetProperty(ref profileStatus, value); }
		}

        /// <summary>
        /// Starts at 0 until a sign-up step is stored.
        /// </summary>
        int signUpCurrentStep = 0;

		/// <summary>
		/// Gets or sets the current step of sign up.
		/// </summary>
		/// <value>The sign up current step.</value>
		public int SignUpCurrentStep
		{
			get { return signUpCurrentStep; }
			set { SetProperty(ref signUpCurrentStep, value); }
		}

        int documentTempCount = 0;

		public int DocumentTempCount
		{
			get { return documentTempCount; }
			set { SetProperty(ref documentTempCount, value); }
		}

        int packageTypeId = 0;

        /// <summary>
        /// Gets or sets the package type identifier.
        /// </summary>
        /// <value>The package type identifier.</value>
        public int PackageTypeId
        {
            get { return packageTypeId; }
            set { SetProperty(ref packageTypeId, value); }
        }

        string profilePhotoUrl = string.Empty;

		/// <summary>
		/// Gets or sets the profile photo URL.
		/// </summary>
		/// <value>The profile photo URL.</value>
		public string ProfilePhotoUrl
		{
			get { return profilePhotoUrl; }
			set { SetProperty(ref profilePhotoUrl, value); }
		}

        string contactEmail = string.Empty;

        /// <summary>
        /// Gets or sets the contact email.
        /// </summary>
        /// <value>The contact email.</value>
        public string ContactEmail
        {
            get { return contactEmail; }
            set { SetProperty(ref contactEmail, value); }
        }

        /// <summary>
        /// Holds the password text in memory for as long as this object lives.
        /// </summary>
        string contactPwd = string.Empty;

        /// <summary>
        /// Gets or sets the contact password.
        /// </summary>
        /// <value>The contact password.</value>
        public string ContactPwd
        {
            get { return contactPwd; }
            set { SetProperty(ref contactPwd, value); }
        }

        int rateCount = 0;

        /// <summary>
        /// Gets or sets the rate count.
        /// </summary>
        /// <value>The rate count.</value>
        public int RateCount { 
			get { return rateCount; }
			set { SetProperty(ref rateCount, value); }
        }

		
    }
}
