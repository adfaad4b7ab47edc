/*
 * Shows the therapist's completed timesheets under the title Invoice Report. LoadItemsCommand
 * requests them for App.TherapistId, skips a run while one is in progress, and replaces the list
 * only on an OK response. An error response or an exception leaves the previous items in place and
 * is reported through SharedUtility.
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
    public class WeeklyInvoiceCompletedViewModel : ObrotoBaseViewModel
    {
        public ObservableRangeCollection<TimesheetListInfoEntity> lstTimesheet { get; set; }
        public Command LoadItemsCommand { get; set; }

        public WeeklyInvoiceCompletedViewModel(ContentPage page)
        {
            Title = "Invoice Report";
            lstTimesheet = new ObservableRangeCollection<TimesheetListInfoEntity>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// Completed timesheets (paymentStatus 1)
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            // A trigger during a load returns at once and is not queued.
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                var responseData = await new ObrotoServices().TimesheetList(App.TherapistId, 1);
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    lstTimesheet.ReplaceRange(JsonConvert.DeserializeObject<List<TimesheetListInfoEntity>>(responseData.responseData));
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("WeeklyInvoiceCompletedViewModel-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                // Cleared in finally so an exception does not block later loads.
                IsBusy = false;
            }
        }
    }
}
