using System;

using System.Linq;
using Obroto.Utility;

namespace Obroto.Models
{
    /// <summary>
    /// Entity model used for signature information
    /// </summary>
    public class SignatureInfoEntity
    {
        /// <summary>
        /// Unique signature ID
        /// </summary>
        public Int32 SignatureId { get; set; }
        /// <summary>
        /// This therapist ID of patient assigned
        /// </summary>
        public Int32 therapistId { get; set; }
        /// <summary>
        /// Patient Id
        /// </summary>
        public Int32 PatientId { get; set; }
        /// <summary>
        /// Signature date
        /// </summary>
        public string SignatureDate { get; set; }
        /// <summary>
        /// Signature file getting from server
        /// </summary>
        public string PatientSignatureFile { get; set; }
        /// <summary>
        /// Signature File path
        /// </summary>
        public string PatientSignatureFileFullPath { get; set; }
        /// <summary>
        /// ID for signature type
        /// </summary>
        public Int32 PatientSignatureType { get; set; }
        /// <summary>
        /// Signature date for display
        /// </summary>
        public string SignatureDateString
        {
            // Recomputed from SignatureDate on every read through DataFormat.ToMMddyyyy; nothing
            // is cached.
            get { return DataFormat.ToMMddyyyy(SignatureDate); }
        }
        /// <summary>
        /// Name of the action done by the signature
        /// </summary>
        public string SignatureTypeAction { get; set; }
        /// <summary>
        /// Signature and action name string for display
        /// </summary>
        public string SignatureDateStringAndSignatureType
        {
            get
            {
                // The action is appended in parentheses only when non-empty; e.g. date text D with
                // action Visit gives "D (Visit)", and a null action gives just D. A
                // whitespace-only action is still appended.
                return SignatureDateString + (!string.IsNullOrEmpty(SignatureTypeAction) ? " (" + SignatureTypeAction + ")" : "");
            }
        }
        /// <summary>
        /// For Delete checking condition.
        /// </summary>
        public int CanDelete { get; set; }
        /// <summary>
        /// Shown as true if Can delete
        /// </summary>
        public bool ShowDeleteButton
        { get
            {
                // Only exactly 1 shows the button; 0, 2 or negative values all hide it.
                if(this.CanDelete==1)
                    return true;
                else
                    return false;
            }

        }
    }
}
