/*
 * Holds an expired document's title and raw date. CustomDocumentDate shows "Expired Date: " plus
 * the MM/dd/yyyy date, or an empty string when the date formats to 01/01/0001.
 */
namespace Obroto.ViewModels
{
    public class DocumentExpiryInfoEntity
    {
        public string DocumentTitle { get; set; }
        public string DocumentDate { get; set; }
        public string CustomDocumentDate
        {
            get
            {
                var _customDate = Utility.DataFormat.ToMMddyyyy(this.DocumentDate);
                return (_customDate == "01/01/0001") ? "" : "Expired Date: " + _customDate;
            }
        }
        public DocumentExpiryInfoEntity()
        {
        }
    }
}
