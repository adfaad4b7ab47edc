/*
 * Lists the therapist's signatures for one week taken from
 * TherapistInfoProvider.TimesheetLastThreeWeek. It also deletes a signature after confirmation and
 * reloads the list, and offers a static fetch that returns a new list for a given week. The
 * constructor preselects the first week, which BindSignatureList uses for the request dates, so
 * SelectedWeekDate must be set before a load. LoadItemsCommand wraps BindSignatureList in the
 * IsBusy guard, while DeleteSignature and the static List call the service without that guard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Newtonsoft.Json;

namespace Obroto.ViewModels
{
    public class SignatureListByWeekViewModel : ObrotoBaseViewModel
    {
        ContentPage CallingPage;

        public ObservableRangeCollection<TimesheetWeekSelectInfoEntity> LstTimesheetWeek { get; set; }
        public ObservableRangeCollection<SignatureListInfoEntity> LstSignature { get; set; }
        public TimesheetWeekSelectInfoEntity SelectedWeekDate { get; set; }
        public Command LoadItemsCommand { get; set; }

        public SignatureListByWeekViewModel(ContentPage page)
        {
            CallingPage = page;

            Title = "Confirmed Signatures";
            LstTimesheetWeek = TherapistInfoProvider.TimesheetLastThreeWeek();
            LstSignature = new ObservableRangeCollection<SignatureListInfoEntity>();
            // SelectedWeekDate is null on a new instance, so this branch always runs. If the week
            // list is empty, it stays null, and BindSignatureList then throws into its own catch
            // and shows the communication error.
            if (SelectedWeekDate == null)
            {
                SelectedWeekDate = LstTimesheetWeek.FirstOrDefault();
            }

            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// BindSignatureList reports its own errors. The empty catch here drops anything else, and
        /// finally still clears IsBusy.
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                await BindSignatureList();
            }
            catch
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// This method has no IsBusy check of its own, so DeleteSignature can reload through it
        /// even while a command load holds the busy flag.
        /// </summary>
        public async System.Threading.Tasks.Task BindSignatureList()
        {
            try
            {
                // The list is cleared first. On a non-OK code, the empty InfoDataList replaces it,
                // so no rows are shown along with the error.
                LstSignature.Clear();
                ObrotoServices webService = new ObrotoServices();
                WebServiceResponseResult ResponseResult = await webService.SignatureListByWeek(App.TherapistId, SelectedWeekDate.DateFrom, SelectedWeekDate.DateTo);
                ObservableRangeCollection<SignatureListInfoEntity> InfoDataList = new ObservableRangeCollection<SignatureListInfoEntity>();
                if (ResponseResult.responseCode == ResponseResultCode.OK)
                {
                    //list data convert into the list 
                    InfoDataList = JsonConvert.DeserializeObject<ObservableRangeCollection<SignatureListInfoEntity>>(ResponseResult.responseData);
                }
                else
                {
                    SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                }

                LstSignature.ReplaceRange(InfoDataList);
            }
            catch (Exception ex)
            {
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("SignatureListByWeekViewModel-BindSignatureList", ex.Message);
            }
        }

        public async System.Threading.Tasks.Task DeleteSignature(int signatureId, ContentPage _CallingPage)
        {
            try
            {
                // Answering No returns without any further step.
                bool result = await _CallingPage.DisplayAlert("Confirm", "Are you sure you want to delete the signature?", "Yes", "No");
                if (result)
                {
                    // Connectivity is checked through the platform ICheckInternet service before
                    // any server call. When offline, an alert is shown on the given page instead.
                    if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                    {
                        SharedUtility.ShowLoading("Loading...");

                        ObrotoServices webService = new ObrotoServices();
                        WebServiceResponseResult ResponseResult = await webService.PatientSignatureDelete(signatureId);
                        if (ResponseResult.responseCode == ResponseResultCode.OK)
                        {
                            // The current week is reloaded before the success toast, so the
                            // deleted row is already gone when the message appears.
                            await BindSignatureList();
                            SharedUtility.ShowSuccess("Record has been successfully deleted.", 2500);
                        }
                        else
                        {
                            // Any non-OK code shows this fixed server-error text, whatever the
                            // response actually holds.
                            SharedUtility.ShowError("Internal Server Error 500. Please contact administrator.", 2500);
                        }
                    }
                    else
                    {
                        await _CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("SignatureListByWeekViewModel-BindSignatureList", ex.Message);
            }
        }

        /// <summary>
        /// This method is static and touches no view-model state; it uses only App.TherapistId and
        /// the given week. It returns a new collection, which is empty when the response is not OK
        /// or when an exception occurs. Exceptions are passed only to SendExceptionData.
        /// </summary>
        public static async Task<ObservableRangeCollection<SignatureListInfoEntity>> List(TimesheetWeekSelectInfoEntity SelectedDate)
        {
            ObservableRangeCollection<SignatureListInfoEntity> SignatureDataList = new ObservableRangeCollection<SignatureListInfoEntity>();
            SignatureDataList.Clear();

            ObservableRangeCollection<SignatureListInfoEntity> TempDataList = new ObservableRangeCollection<SignatureListInfoEntity>();
            try
            {
                ObrotoServices webService = new ObrotoServices();
                WebServiceResponseResult ResponseResult = await webService.SignatureListByWeek(App.TherapistId, SelectedDate.DateFrom, SelectedDate.DateTo);

                if (ResponseResult.responseCode == ResponseResultCode.OK)
                {
                    //list data convert into the list 
                    TempDataList = JsonConvert.DeserializeObject<ObservableRangeCollection<SignatureListInfoEntity>>(ResponseResult.responseData);
                }

                // If an exception occurs before this line, the empty collection created above is
                // returned.
                SignatureDataList.ReplaceRange(TempDataList);
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("SignatureListByWeekViewModel-List", ex.Message);
            }

            return SignatureDataList;
        }
    }
}
