/*
 * Holds fixed string keys for therapist pages such as dashboard, forgot password, sign-up,
 * profile, documents, signature and contract signing, and none of the values contain spaces.
 */
namespace Obroto.Utility
{
    public static class TherapistPages
    {
		public const string Dashboard = "Dashboard";
		public const string Forgot = "ForgotPassword";
		public const string SignUp = "SignUp";
		public const string EditProfile = "Profile";
		public const string DocumentAndCertificates = "DocumentAndCertificates";
        public const string SignatureView = "TherapistSignature";
        public const string ContractSigning = "TherapistContractSigning";
    }
}
