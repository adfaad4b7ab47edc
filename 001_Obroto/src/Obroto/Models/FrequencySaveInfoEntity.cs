/*
 * Plain holder for saving a frequency: patient and therapist ids plus counts and dates, the counts
 * and dates kept as strings.
 */
namespace Obroto.Models
{
    public class FrequencySaveInfoEntity
    {
        public long PatientId { get; set; }
        public int TherapistId { get; set; }
        public string DayCount { get; set; }
        public string WeekCount { get; set; }
        public string CareEndDate { get; set; }
        public string EvaluationDate { get; set; }
        public string EffectiveDate { get; set; }
    }
}
