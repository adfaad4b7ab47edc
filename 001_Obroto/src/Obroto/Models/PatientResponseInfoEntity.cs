/*
 * Public fields for one SMS response: its status, device details, therapist notes and client id.
 */
namespace Obroto.Models
{
    public class PatientResponseInfoEntity
    {
        public int smsId;
        public string respondStatus;
        public string deviceType;
        public string deviceId;
        public string therapistNotes;
        public int ClientId;
    }
}
