/*
 * Lists a patient's manual signatures as PatientSignWeekday items, fetched for the current App
 * patient, therapist and client ids. After a successful deletion it reloads the list.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.ViewModels
{
    public class PatientManualSignatureListViewModel : ObrotoBaseViewModel
    {
        public PatientManualSignatureListViewModel()
        {

            Title = "Manual Signatures";
            // Copied once at construction from the shared App.PatientName, which the patient
            // detail load sets.
            PatientDisplayName = App.PatientName;
            LstPatientSignWeekday = new ObservableRangeCollection<PatientSignWeekday>();

            LoadItemsCommand = new Xamarin.Forms.Command(async () => await ExecuteLoadItemsCommand());

        }
        public ObservableRangeCollection<PatientSignWeekday> LstPatientSignWeekday { get; set; }
        public Xamarin.Forms.Command LoadItemsCommand { get; set; }
        public string PatientDisplayName { get; set; }

        /// <summary>
        /// Guarded by IsBusy. A non-OK response leaves the list empty, and an exception is reported
        /// after the list has already been cleared.
        /// </summary>
        protected async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                LstPatientSignWeekday.Clear();
                var lstTemp = new ObservableRangeCollection<PatientSignWeekday>();

                ObrotoServices webService = new ObrotoServices();
                WebServiceResponseResult ResponseResult = await webService.GetPatientManualSignature(App.PatientId, App.TherapistId, App.ClientId);
                if (ResponseResult.responseCode == (int)HttpStatusCode.OK)
                {
                    lstTemp = JsonConvert.DeserializeObject<ObservableRangeCollection<PatientSignWeekday>>(ResponseResult.responseData);
                }

                LstPatientSignWeekday.ReplaceRange(lstTemp);
            }
            catch (Exception ex)
            {

                SharedUtility.SendExceptionData(EnumManager.ScreenName.PatientManualSignatureListViewModel + "-" + EnumManager.FuncitonName.ExecuteLoadItemsCommand, ex.Message);
            }
            finally
            {

                IsBusy = false;
            }

        }

        /// <summary>
        /// Deletes through SignatureInfoManager and reloads only when that returns true; the result
        /// goes back to the caller either way. If a load is already running, the reload returns at
        /// once.
        /// </summary>
        public async Task<bool> Delete(int signatureId)
        {

            bool blDelete = await SignatureInfoManager.Delete(signatureId);
            if (blDelete)
            {
                await ExecuteLoadItemsCommand();
            }
            return blDelete;
        }

    }
}
