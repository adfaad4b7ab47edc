using System;
using SQLite;
using Obroto.Helpers;

namespace Obroto.Models
{
	/// <summary>
	/// SQLite row for one captured signature. The image bytes are held in SignatureFile, and
	/// IsFileTransferred records whether the file has already been sent on.
	/// </summary>
	public class LDSignatureEntity
    {
        /// <summary>
        /// Gets or sets the signature identifier.
        /// </summary>
        /// <value>The signature identifier.</value>
        [PrimaryKey, AutoIncrement]
        public int SignatureId { get; set; }

		/// <summary>
		/// Gets or sets the first name.
		/// </summary>
		/// <value>The first name.</value>
		public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the name of the last.
        /// </summary>
        /// <value>The name of the last.</value>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the signature file.
        /// </summary>
        /// <value>The signature file.</value>
        public byte[] SignatureFile { get; set; }

        /// <summary>
        /// Gets or sets the type of the signature.
        /// </summary>
        /// <value>The type of the signature.</value>
        public string SignatureTypeAction { get; set; }

		/// <summary>
		/// Gets or sets the signature date.
		/// </summary>
		/// <value>The signature date.</value>
		public DateTime SignatureDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is file transferred.
        /// </summary>
        /// <value><c>true</c> if this instance is file transferred; otherwise, <c>false</c>.</value>
        public bool IsFileTransferred { get; set; }

        /// <summary>
        /// Gets or sets the rate count.
        /// </summary>
        /// <value>The rate count.</value>
        public int RateCount { get; set; }
	}

	/// <summary>
	/// Display-side copy of a signature row with the date already turned into text. It has no
	/// PrimaryKey attribute, and its properties are auto-properties that do not go through
	/// SetProperty, so set values before the object is bound.
	/// </summary>
	public class LDSignatureDisplayEntity : ObservableObject
    {
        /// <summary>
        /// Gets or sets the signature identifier.
        /// </summary>
        /// <value>The signature identifier.</value>
        public int SignatureId { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the name of the last.
        /// </summary>
        /// <value>The name of the last.</value>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the signature file.
        /// </summary>
        /// <value>The signature file.</value>
        public byte[] SignatureFile { get; set; }

        /// <summary>
        /// Shown in parentheses by PatientNameWithSignatureType.
        /// </summary>
        public string SignatureTypeAction { get; set; }

        /// <summary>
        /// Gets or sets the signature date text.
        /// </summary>
        /// <value>The signature date text.</value>
        public string SignatureDateText { get; set; }

        /// <summary>
        /// Gets the patient last first name.
        /// </summary>
        /// <value>The patient last first name.</value>
        public string PatientNameWithSignatureType
        {
            get
            {
                // LastName "Doe", FirstName "Ann" and type "Start" give "Doe, Ann (Start)". A null
                // part formats as empty, for example "Doe, Ann ()".
                return string.Format("{0}, {1} ({2})", this.LastName, this.FirstName, this.SignatureTypeAction);
            }
        }

        /// <summary>
        /// Gets the name of the patient.
        /// </summary>
        /// <value>The name of the patient.</value>
        public string PatientName
        {
            get
            {
                // Last name first: "Doe" and "Ann" give "Doe, Ann". A null first name leaves "Doe,
                // ".
                return string.Format("{0}, {1}", this.LastName, this.FirstName);
            }
        }
    }
}
