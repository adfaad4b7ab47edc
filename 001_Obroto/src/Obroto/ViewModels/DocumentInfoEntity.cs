/*
 * Describes one credential document row. The computed properties turn the raw fields into display
 * text and button visibility, and treat the formatted value 01/01/0001 as no date.
 */
using System;
namespace Obroto.ViewModels
{
    public class DocumentInfoEntity
    {
        public DocumentInfoEntity()
        {
        }
        /// <summary>
        /// A public field, not a property. Any non-zero value makes ShowUploadButton true.
        /// </summary>
        public int CanUpload;
        public int TherapistId { get; set; }
        public int documentId { get; set; }
        public string documentTitle { get; set; }
        public bool isRequired { get; set; }
        public bool dateRequired { get; set; }
        public string documentFileName { get; set; }
        public string documentDate { get; set; }
        public string CustomDocumentDate
        {
            get
            {
                var _customDate = Utility.DataFormat.ToMMddyyyy(this.documentDate);
                return (_customDate == "01/01/0001") ? "" : _customDate;
            }
        }
        /// <summary>
        /// Null for the default date; otherwise the raw string parsed with Convert.ToDateTime.
        /// </summary>
        public DateTime? CustomDocumentDate1
        {
            get
            {
                var _customDate = Utility.DataFormat.ToMMddyyyy(this.documentDate);
                return (_customDate == "01/01/0001") ? (DateTime?)null : Convert.ToDateTime(this.documentDate);
            }
        }
        public string fileType { get; set; }
        public byte[] fileByte { get; set; }
        public string documentFilePath { get; set; }
        public int Status { get; set; }
        public string Comment { get; set; }
        public string DocumentDownloadFile { get; set; }
        public string DocumentDownloadFilePath { get; set; }
        public bool ButtonView
        {
            get
            {
                return (!string.IsNullOrEmpty(this.documentFilePath)) ? true : false;
            }
        }
        public string DocumentDisplayTitle
        {
            get
            {
                // The asterisk is added only when the document is required and has no file name
                // yet.
                return (!string.IsNullOrEmpty(this.documentFileName) || !this.isRequired) ? this.documentTitle : this.documentTitle + " *";
            }
        }
        public string DocumentDisplayDate
        {
            get
            {
                return (Utility.DataFormat.ToMMddyyyy(this.documentDate) == "01/01/0001") ? "" : "Expiry Date: " + Utility.DataFormat.ToMMddyyyy(this.documentDate);
            }
        }
        public string DocumentDisplayComment
        {
            get
            {
                // Status 3 shows "Sendback : " followed by Comment, status 1 shows "Waiting for
                // approval", and any other value shows nothing.
                return (this.Status == 3) ? "Sendback : " + this.Comment : (this.Status == 1) ? "Waiting for approval" : "";
            }
        }
        public bool ShowDownloadButton
        {
            get
            {
                return (!string.IsNullOrEmpty(this.DocumentDownloadFile)) ? true : false;
            }
        }
        public bool ShowUploadButton
        {
            get
            {
                return (this.CanUpload != 0) ? true : false;
            }
        }
    }
}
