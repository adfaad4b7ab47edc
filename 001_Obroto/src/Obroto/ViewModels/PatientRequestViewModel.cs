/*
 * Loads new patient requests for the current therapist and device into LstNewPatientRequest.
 * LoadItemsCommand runs ExecuteLoadItemsCommand, which calls PatientManager.NewPatientRequestList
 * with App.TherapistId and App.DeviceId. It then deserializes the JSON payload and replaces the
 * list contents in one step.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.ViewModels
{
    public class PatientRequestViewModel : ObrotoBaseViewModel
    {
        public ObservableRangeCollection<PatientRequestEntity> LstNewPatientRequest { get; set; }
        public Command LoadItemsCommand { get; set; }

        public PatientRequestViewModel()
        {
            Title = "New Patient Requests";
            LstNewPatientRequest = new ObservableRangeCollection<PatientRequestEntity>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// for execute command to refresh
        /// </summary>
        private async Task ExecuteLoadItemsCommand()
        {
            // A refresh that starts during another one returns without doing anything.
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                // The list is cleared before the request, so a non-OK response or a thrown
                // exception leaves it empty.
                LstNewPatientRequest.Clear();

                ObservableRangeCollection<PatientRequestEntity> InfoDataList = new ObservableRangeCollection<PatientRequestEntity>();

                var res = await PatientManager.NewPatientRequestList(App.TherapistId,App.DeviceId);
                if (res.responseCode == ResponseResultCode.OK)
                {
                    InfoDataList = JsonConvert.DeserializeObject<ObservableRangeCollection<PatientRequestEntity>>(res.responseData);
                }
                LstNewPatientRequest.ReplaceRange(InfoDataList);
            }
            catch (Exception ex)
            {
                // Failures are only reported through SharedUtility, and the user sees an empty
                // list.
                SharedUtility.SendExceptionData("NewPatientRequestViewModel-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
