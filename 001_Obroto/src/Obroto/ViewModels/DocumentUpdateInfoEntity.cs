/*
 * Plain data carrier for a document update: therapist, document and client ids, date, file type,
 * name, bytes, directory, status and comment. It has no logic.
 */
namespace Obroto.ViewModels
{
    public class DocumentUpdateInfoEntity
    {
       
        public int therapistId { get; set; }
        public int documentId { get; set; }
        public string documentDate { get; set; }
        public string fileType { get; set; }
        public byte[] fileByte { get; set; }
        public string fileName { get; set; }
        public string Directory { get; set; }
        public int Status { get; set; }
        public string Comment { get; set; }
        public int ClientId { get; set; }
        public DocumentUpdateInfoEntity()
        {
        }
    }
}
