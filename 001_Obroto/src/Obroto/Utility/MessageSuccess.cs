/*
 * Holds fixed success texts shown after an action completes, such as saving, deleting or updating
 * a record, or submitting an application, contract, documents, a question, a credential or a
 * signature. Every member is a const string, so its value is copied into each caller at compile
 * time and a change takes effect only once those callers are rebuilt.
 */
namespace Obroto.Utility
{
    public static class MessageSuccess
    {
        public const string Title = "";
		public const string Save = "Record has been successfully saved.";
        public const string SaveResponse = "Your response has been saved.";
        /// <summary>
        /// Line1 and Line2 form two halves of one message, so wording edits to either should keep
        /// the pair reading as a single text.
        /// </summary>
        public const string ThankYouSubmitApplicationLine1 = "Thank you for submitting your application." ;
        public const string ThankYouSubmitApplicationLine2 = "We will notify you as soon as contract is uploaded.";
        public const string ThankYouContractSignedLine1 = "Thank you for signing & submitting the contract.";
        public const string ThankYouContractSignedLine2 = "We will notify you as soon as your account is activated.";
        public const string ThankYouSubmitDocumentLine1 = "Thank you for submitting your documents.";
        public const string ThankYouDocumentApprove = "We will verify these documents and notify you via email.";
		public const string Delete = "Record has been successfully deleted.";
		public const string Update = "Record has been successfully updated.";
        public const string SubmitAskQuestion = "Your question has been submitted successfully.";
        public const string ThankYouCredentialUpload = "Thank you for uploading the credential";
        public const string TherapistDocumentSaved = "Document has been saved successfully";
        public const string TherapistDocumentSent = "Document has been sent successfully";
        public const string SignatureCaptured = "Signature has been successfully captured";
    }
}
