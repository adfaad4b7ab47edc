/*
 * Holds fixed validation and error texts for login, profile and address fields, password rules,
 * document entry and question submission. Title is the heading text, and each remaining member is
 * the message for one field or rule. Every member is a const string compiled into each caller.
 */
namespace Obroto.Utility
{
    public static class ValidationError
    {
		public const string Title = "Validation Error";
		/// <summary>
		/// BlankField is the generic short marker, while the BlankField members that follow each
		/// name a specific field.
		/// </summary>
		public const string BlankField = "* required";
		public const string BlankFieldUserName = "Username required.";
		public const string BlankFieldEmail = "Email required.";
		public const string BlankFieldPassword = "Password required.";
        public const string blankFieldDate = "date required.";
		public const string BlankFieldFirstName = "First name required.";
		public const string BlankFieldLastName = "Last name required.";
		public const string BlankFieldAddress = "Address required.";
		public const string BlankFieldCity = "City required.";
		public const string BlankFieldState = "State required.";
		public const string BlankFieldZip = "Zip code required.";
		public const string BlankFieldPhone = "Phone number required.";
		public const string IncorrectLogin = "Incorrect email and/or password. Please try again.";
		public const string IncorrectFormatEmail = "required valid email.";
		public const string IncorrectEmail = "Email format is not correct";
		public const string IncorrectPassword = "Password is not correct";
		/// <summary>
		/// The XXX-XXX-XXXX pattern is plain text, not a format string, so nothing is substituted
		/// into it.
		/// </summary>
		public const string IncorrectFormatPhone = "required valid phone in XXX-XXX-XXXX.";
        public const string EnterOldPassword = "Please enter old password.";
        public const string EnterNewPassword = "Please enter new password";
        public const string EnterConfirmPassword = "Please enter confirm password";
        /// <summary>
        /// These rule texts describe a password of at least 8 characters with a digit, a lower case
        /// letter and an upper case letter, plus a matching confirmation, and those figures exist
        /// only inside the strings.
        /// </summary>
        public const string PasswordNumeric = "Password must contain at least one digit 0 to 9";
        public const string PasswordSmallAlphabet = "Password must contain at least one lower case letter a to z";
        public const string PasswordCapsAlphabet = "Password must contain at least one upper case letter A to Z";
        public const string PasswordMinLength = "Password should be atleast 8 Characters";
        public const string PasswordMatch = "Password and Confirm Password must be the same";
        public const string CurrentPasswordWrong = "Your Current password is wrong.";
        public const string PermissionIssue = "You do not have permission.";
        public const string EnterDocumentName = "Please Enter Document Name";
        public const string DocumentExpiryDate = "Expiry Date can’t be less than current date.";
        public const string AskQuestion = "Question required.";
        /// <summary>
        /// The limit of 500 appears only inside this text, not as a numeric constant that a check
        /// could share.
        /// </summary>
        public const string AskQuestionCount = "Question must less than 500 characters.";
    }
}
