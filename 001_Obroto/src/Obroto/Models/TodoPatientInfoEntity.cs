/*
 * A row of the to-do list, with the patient's identity, address, phone, coordinates kept as
 * strings, list type and start of care, plus the start of care as display text.
 */
using System;
using Obroto.Utility;

namespace Obroto.Models
{
    /// <summary>
    /// To-do patient of a week (/api/TherapistWeb/ToDoList/)
    /// </summary>
    public class TodoPatientInfoEntity
    {
        public int PatientId { get; set; }
        public string PatientDisplayName { get; set; }
        public string PatientAddress { get; set; }
        public string PhoneNo { get; set; }
        public DateTime CareStartDate { get; set; }
        public int ListType { get; set; }
        public string ListTypeName { get; set; }
        public string AddressLatitude { get; set; }
        public string AddressLongitude { get; set; }

        /// <summary>
        /// Start of care for display
        /// </summary>
        public string CareStartDateText
        {
            // DataFormat.ToMMddyyyy does the formatting. A CareStartDate that was never set stays
            // DateTime.MinValue and is formatted all the same.
            get { return "SOC: " + DataFormat.ToMMddyyyy(CareStartDate); }
        }
    }
}
