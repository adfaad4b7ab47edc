/*
 * Loads the therapist's missed-visit report into LstMissedVisit. LoadItemsCommand goes through
 * ExecuteLoadItemsCommand to the public BindMissedVisitList, which pages can also call directly.
 * Both paths share the IsBusy guard, so a second call made during a load does nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;


namespace Obroto.ViewModels
{
    public class MissedVisitViewModel : ObrotoBaseViewModel
    {
        public ObservableRangeCollection<TherapistMissedVisitEntity> LstMissedVisit { get; set; }
        public Command LoadItemsCommand { get; set; }

        public MissedVisitViewModel()
        {
            Title = "Missed Visit";
            LstMissedVisit = new ObservableRangeCollection<TherapistMissedVisitEntity>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// for execute command to refresh
        /// </summary>
        private async Task ExecuteLoadItemsCommand()
        {
            await BindMissedVisitList();            
        }

        /// <summary>
        /// Requests the report for App.TherapistId and App.ClientId, deserializes the JSON payload
        /// into a list and swaps it into LstMissedVisit in one range replacement.
        /// </summary>
        public async Task BindMissedVisitList()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The list is cleared before the request, so a non-OK response or an exception
                // leaves it empty.
                LstMissedVisit.Clear();

                List<TherapistMissedVisitEntity> InfoDataList = new List<TherapistMissedVisitEntity>();
                ObrotoServices service = new ObrotoServices();

                    var res = await service.MissedVisitReportByWeekStartDateTherapist(App.TherapistId,App.ClientId);
                    if (res.responseCode == ResponseResultCode.OK)
                    {
                        InfoDataList = JsonConvert.DeserializeObject<List<TherapistMissedVisitEntity>>(res.responseData);
                    }


                LstMissedVisit.ReplaceRange(InfoDataList);
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("MissedVisitViewModel-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                // This is reset in finally, so a failure does not block the next refresh.
                IsBusy = false;
            }
        }

    }
}
