using System;

namespace Obroto.Models
{
    /// <summary>
    /// Represents Week Day Signature Model for Display
    /// </summary>
    public class PatientSignWeekday
    {
        /// <summary>
        /// Unique Id of signature in db
        /// </summary>
        public int SignatureId { get; set; }
        /// <summary>
        /// Week Name
        /// </summary>
        public string WeekName { get; set; }
        /// <summary>
        /// Week Day Date
        /// </summary>
        public string WeekDate { get; set; }
        /// <summary>
        /// Signature File path
        /// </summary>
        public string PatientSignatureFile { get; set; }
        /// <summary>
        /// Signature Type
        /// </summary>
        public int PatientSignatureType { get; set; }
        /// <summary>
        /// Signature Action
        /// </summary>
        public string PatientSignatureAction { get; set; }
        /// <summary>
        /// True if Upload Button should be shown false otherwise
        /// </summary>
        public bool ShowUploadButton {
            get
            {
                // Any nonzero type shows upload, even when a file is already present; e.g. type 2
                // with a file gives both upload and uploaded true.
                return this.PatientSignatureType != 0;
            }
        }

        /// <summary>
        /// True if Uploaded success the file
        /// </summary>
        public bool ShowUploadedButton
        {
            get
            {
                // Null, empty and whitespace-only paths all count as no file.
                return !string.IsNullOrWhiteSpace(this.PatientSignatureFile);
            }
        }
        /// <summary>
        /// True if It's taken by App
        /// </summary>
        public bool IsSignatureTakenByApp
        {
            get
            {
                // True only when a file exists and the type is 0; a file with type 1 counts as not
                // taken by app.
                return !string.IsNullOrWhiteSpace(this.PatientSignatureFile) && this.PatientSignatureType == 0;
            }
        }
        /// <summary>
        /// True if it is not taken by App
        /// </summary>
        public bool IsNotSignatureTakenByApp
        {
            get
            {
                // Plain negation, so it is also true when no file exists at all.
                return !this.IsSignatureTakenByApp;
            }
        }
        /// <summary>
        /// Week Name and Date in one string
        /// </summary>
        public string WeekNameAndDateText { get { return string.Format("{0} - {1}", this.WeekName, this.WeekDate); } }
        /// <summary>
        /// Date and Signature Action in one string
        /// </summary>
        public string WeekDateAndSignatureActionText { get { return string.Format("{0},{1}", this.WeekDate,this.PatientSignatureAction); } }
        /// <summary>
        /// True if it has a file to delete
        /// </summary>
        public bool ShowDeleteButton { get {
                    // Same test as ShowUploadedButton, so the two always agree.
                    return !string.IsNullOrWhiteSpace(this.PatientSignatureFile); } }
    }
}
