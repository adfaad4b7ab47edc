/*
 * Minimal patient record holding only the id and an integer status.
 */
using Obroto.Helpers;

namespace Obroto.Models
{
    public class PatientShortInfoEntity : ObservableObject
    {
        public int PatientId { get; set; }
        public int PatientStatus { get; set; }
    }
}
