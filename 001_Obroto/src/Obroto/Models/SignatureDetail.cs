/*
 * Holds one signature's image bytes with its patient, therapist and client ids, date, coordinates
 * or location error text, type and action, as plain settable properties with no logic.
 */
using System;


namespace Obroto.Models
{
    public class SignatureDetail
    {
        public long PatientId { get; set; }
        public Int32 therapistId { get; set; }
        public string Directory { get; set; }
        public byte[] fileByteSignature { get; set; }
        public int PatientSignatureType { get; set; }
        /// <summary>
        /// Kept as text rather than DateTime, so its format is whatever the code filling it writes.
        /// </summary>
        public string SignatureDate { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string LocationErrorComment { get; set; }
        public string SignatureTypeAction { get; set; }
        public int RateCount { get; set; }
        public int ClientId { get; set; }
    }
}
