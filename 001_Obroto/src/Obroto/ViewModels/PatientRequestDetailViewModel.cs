/*
 * Holds the patient request passed in by the caller so the approval page can bind to it. With no
 * argument, PatientDetail stays null.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.ViewModels
{
    public class PatientRequestDetailViewModel : ObrotoBaseViewModel
    {
        public PatientRequestEntity PatientDetail { get; set; }

        public PatientRequestDetailViewModel(PatientRequestEntity patientDetail = null)
        {
            Title = "Patient Request Approval";
            PatientDetail = patientDetail;
        }
    }
}
