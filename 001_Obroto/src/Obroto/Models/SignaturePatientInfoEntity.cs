using System;


namespace Obroto.Models
{
    /// <summary>
    /// Patient Signature entity model used for whole app
    /// </summary>
    public class SignaturePatientInfoEntity
    {
        /// <summary>
        /// Unique Id of entity
        /// </summary>
        public int EntityId { get; set; }
        /// <summary>
        /// Patient Id
        /// </summary>
        public int patientId { get; set; }
        /// <summary>
        /// Patient Name
        /// </summary>
        public string patientName { get; set; }
        /// <summary>
        /// Patient Name
        /// </summary>
        public string patientLastName { get; set; }
        /// <summary>
        /// System Number
        /// </summary>
        public string systemNo { get; set; }
        /// <summary>
        /// Day 1 file PatientSignature
        /// </summary>
        public int Day1 { get; set; }
        /// <summary>
        /// Day 2 file PatientSignature
        /// </summary>
        public int Day2 { get; set; }
        /// <summary>
        /// Day 3 file PatientSignature
        /// </summary>
        public int Day3 { get; set; }
        /// <summary>
        /// Day 4 file PatientSignature
        /// </summary>
        public int Day4 { get; set; }
        /// <summary>
        /// Day 5 file PatientSignature
        /// </summary>
        public int Day5 { get; set; }
        /// <summary>
        /// Day 6 file PatientSignature
        /// </summary>
        public int Day6 { get; set; }
        /// <summary>
        /// Day 7 file PatientSignature
        /// </summary>
        public int Day7 { get; set; }
        /// <summary>
        /// Agency Name PatientSignature
        /// </summary>
        public string AgencyName { get; set; }
        /// <summary>
        /// Visit Type PatientSignature
        /// </summary>
        public string VisitType { get; set; }
        /// <summary>
        /// Day 1 file PatientSignature
        /// </summary>
        public string Day1PatientSignatureFile { get; set; }
        /// <summary>
        /// Day 1 file TherapistSignature
        /// </summary>
        public string Day1TherapistSignatureFile { get; set; }
        /// <summary>
        /// Day 1 file PatientSignature
        /// </summary>
        public string Day2PatientSignatureFile { get; set; }
        /// <summary>
        /// Day 2 file TherapistSignature
        /// </summary>
        public string Day2TherapistSignatureFile { get; set; }
        /// <summary>
        /// Day 3 file PatientSignature
        /// </summary>
        public string Day3PatientSignatureFile { get; set; }
        /// <summary>
        /// Day 3 file TherapistSignature
        /// </summary>
        public string Day3TherapistSignatureFile { get; set; }
        /// <summary>
        /// Day 4 file PatientSignature
        /// </summary>
        public string Day4PatientSignatureFile { get; set; }
        /// <summary>
        /// Day 4 file TherapistSignature
        /// </summary>
        public string Day4TherapistSignatureFile { get; set; }
        /// <summary>
        /// Day 5 file PatientSignature
        /// </summary>
        public string Day5PatientSignatureFile { get; set; }
        /// <summary>
        /// Day 5 file TherapistSignature
        /// </summary>
        public string Day5TherapistSignatureFile { get; set; }
        /// <summary>
        /// Day 6 file PatientSignature
        /// </summary>
        public string Day6PatientSignatureFile { get; set; }
        /// <summary>
        /// Day 6 file TherapistSignature
        /// </summary>
        public string Day6TherapistSignatureFile { get; set; }
        /// <summary>
        /// Day 7 file PatientSignature
        /// </summary>
        public string Day7PatientSignatureFile { get; set; }
        /// <summary>
        /// Day 7 file TherapistSignature
        /// </summary>
        public string Day7TherapistSignatureFile { get; set; }
    }
}
