/*
 * Holds one frequency record for binding: patient and therapist ids, a frequency code, and
 * evaluation, effective, end and registration dates. Every setter goes through SetProperty on
 * ObservableObject, and all dates stay as strings with no parsing or checking in this class.
 */
using Obroto.Helpers;

namespace Obroto.Models
{
    public class GetFrequencyDetail : ObservableObject
    {
        #region Private
        private int frequencyId;
        private int patientId;
        private int therapistId;
        private string evaluationDate;
        private string frequencyCode;
        private string effectiveDate;
        private string endDate;
        private string regDate;

        private bool _buttonDisplayDelete;
        #endregion

        public int FrequencyId
        {
            get { return frequencyId; }
            set { SetProperty(ref frequencyId, value); }
        }

        public int PatientId
        {
            get { return patientId; }
            set { SetProperty(ref patientId, value); }
        }

        public int TherapistId
        {
            get { return therapistId; }
            set { SetProperty(ref therapistId, value); }
        }

        public string EvaluationDate
        {
            get { return evaluationDate; }
            set { SetProperty(ref evaluationDate, value); }
        }

        public string FrequencyCode
        {
            get { return frequencyCode; }
            set { SetProperty(ref frequencyCode, value); }
        }

        public string EffectiveDate
        {
            get { return effectiveDate; }
            set { SetProperty(ref effectiveDate, value); }
        }

        public string EndDate
        {
            get { return endDate; }
            set { SetProperty(ref endDate, value); }
        }

        public string RegDate
        {
            get { return regDate; }
            set { SetProperty(ref regDate, value); }
        }

        /// <summary>
        /// A stored flag only; nothing in this class derives it from the frequency's other values,
        /// so whoever fills the record must set it.
        /// </summary>
        public bool ButtonDisplayDelete
        {
            get { return _buttonDisplayDelete; }
            set { SetProperty(ref _buttonDisplayDelete, value); }
        }
    }
}
