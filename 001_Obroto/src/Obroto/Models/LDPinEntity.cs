using SQLite;
using Obroto.Helpers;

namespace Obroto.Models
{
	/// <summary>
	/// One therapist's app pass code row for SQLite. PinId is assigned by the database on insert
	/// because of AutoIncrement, so new rows leave it at zero.
	/// </summary>
	public class LDPinEntity
	{
        /// <summary>
        /// Gets or sets the pin identifier.
        /// </summary>
        /// <value>The pin identifier.</value>
        [PrimaryKey, AutoIncrement]
        public int PinId { get; set; }

		/// <summary>
		/// Gets or sets the therapist identifier.
		/// </summary>
		/// <value>The therapist identifier.</value>
		public int TherapistId { get; set; }

		/// <summary>
		/// Gets or sets the pin password.
		/// </summary>
		/// <value>The pin password.</value>
		public string AppPassCode { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is pin set.
		/// </summary>
		/// <value><c>true</c> if this instance is pin set; otherwise, <c>false</c>.</value>
		public bool IsPinSet { get; set; }
	}
}
