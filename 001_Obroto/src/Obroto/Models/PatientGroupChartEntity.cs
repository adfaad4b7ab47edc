/*
 * Groups a patient's therapist and assistant contact details with a list of frequency entries for
 * a chart view and exposes flags for which parts have content. FrequencyDetailInfoEntity is the
 * plain item type of that list.
 */
using System.Collections.Generic;
using Obroto.Helpers;

namespace Obroto.Models
{
    public class PatientGroupChartEntity : ObservableObject
    {
        /// <summary>
        /// Starts with an empty list so ShowOtherFrequencySL can read Count; assigning null to
        /// FrequencyList later makes that read throw.
        /// </summary>
        public PatientGroupChartEntity()
        {
            FrequencyList = new List<FrequencyDetailInfoEntity>();
        }

        public string TherapistLastFirst { get; set; }
        public string TherapistEmail { get; set; }
        public string TherapistPhone { get; set; }
        public string AssistantLastFirst { get; set; }
        public string AssistantEmail { get; set; }
        public string AssistantPhone { get; set; }
        public bool ShowTherapistPhone {
            get
            {
                return !string.IsNullOrEmpty(TherapistPhone);
            }
        }
        public bool ShowAssistantPhone {
            get
            {
                return !string.IsNullOrEmpty(AssistantPhone);
            }
        }
        /// <summary>
        /// True when any of the three assistant fields is non-null and non-empty; it turns false
        /// only when all three are missing.
        /// </summary>
        public bool ShowAssistantSL {
            get
            {
                return !string.IsNullOrEmpty(AssistantLastFirst) || !string.IsNullOrEmpty(AssistantEmail) || !string.IsNullOrEmpty(AssistantPhone);
            }
        }
        public bool ShowOtherFrequencySL
        {
            get
            {
                if (FrequencyList.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        public List<FrequencyDetailInfoEntity> FrequencyList { get; set; }
    }

    public class FrequencyDetailInfoEntity : ObservableObject
    {
        public string FrequencyCode { get; set; }
        public string EvaluationDate { get; set; }
        public string EffectiveDate { get; set; }
        public string EndDate { get; set; }
    }
}
