/*
 * Describes a patient file added by a therapist, for display, plus a separate payload type for
 * adding or updating one together with its raw bytes. The display type compares and combines its
 * values with the shared App.TherapistId on every read, so its derived results follow that value.
 */
using Obroto.Helpers;

namespace Obroto.Models
{
    public class PatientTherapitFileEntity : ObservableObject
    {
        private int fileId;
        private int patientId;
        private string therapistFileName;
        public string therapistFilePath;
        private string therapistFileCaption;
        private int createdBy;

        public int FileId
        {
            get { return fileId; }
            set { SetProperty(ref fileId, value); }
        }

        public int PatientId
        {
            get { return patientId; }
            set { SetProperty(ref patientId, value); }
        }

        public string TherapistFileName
        {
            get { return therapistFileName; }
            set { SetProperty(ref therapistFileName, value); }
        }

        public string TherapistFilePath
        {
            get { return therapistFilePath; }
            set { SetProperty(ref therapistFilePath, value); }
        }

        public string TherapistFileCaption
        {
            get { return therapistFileCaption; }
            set { SetProperty(ref therapistFileCaption, value); }
        }

        /// <summary>
        /// Joins App.TherapistId and this file's id with a comma, e.g. App.TherapistId 7 and FileId
        /// 42 give '7,42'.
        /// </summary>
        public string TherapistIdWithFileId
        {
            get { return string.Concat(App.TherapistId, ",", FileId); }
        }

        public int CreatedBy
        {
            get { return createdBy; }
            set { SetProperty(ref createdBy, value); }
        }

        /// <summary>
        /// True only when App.TherapistId equals CreatedBy, so the result changes whenever
        /// App.TherapistId does.
        /// </summary>
        public bool IsVisibleDeleteButton
        {
            get { return App.TherapistId == CreatedBy; }
        }

        public string ImportantPatientNotes { get; set; }
        public string TherapistNote { get; set; }
    }

    /// <summary>
    /// Upload payload: FileByte holds the file content, and Directory, FileType, the ids and the
    /// caption travel with it exactly as the caller fills them in.
    /// </summary>
    public class PatientTherapitFileAddUpdate
    {
        public int FileId { get; set; }
        public int PatientId { get; set; }
        public int TherapistId { get; set; }
        public string Directory { get; set; }
        public string FileType { get; set; }
        public byte[] FileByte { get; set; }
        public int CreatedBy { get; set; }
        public string TherapistFileCaption { get; set; }
        public int ClientId { get; set; }
    }
}
