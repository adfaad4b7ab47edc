/*
 * Shows the insurance-approval patient list for App.TherapistId and handles two row actions:
 * marking a patient's frequency as Task Completed, and opening that patient's detail page. Both
 * actions receive the patient id as the command parameter and look the row up in LstPatient by
 * that id, so they depend on the list having been loaded through LoadItemsCommand. Each action
 * sets the shared App.PatientId, which PatientDetailViewModel then reads for its requests.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Obroto.Views;

namespace Obroto.ViewModels
{
    public class PatientInsuranceApprovalViewModel : ObrotoBaseViewModel
    {
        ContentPage CurrentPage;
        /// <summary>
        /// The page parameter is optional, but both row actions use it for dialogs or navigation,
        /// so they need a non-null page.
        /// </summary>
        public PatientInsuranceApprovalViewModel(ContentPage page = null)
        {
            CurrentPage = page;
            Title = "Insurance Approval";
            LstPatient = new ObservableRangeCollection<PatientInsuranceApprovalEntity>();

            LoadItemsCommand = new Xamarin.Forms.Command(async () => await ExecuteLoadItemsCommand());

            TaskCompletedCommand = new Xamarin.Forms.Command(TaskCompletedItemCommand);
            TapGestureonNameCommand = new Xamarin.Forms.Command(TapGestureonName);
        }

        public ObservableRangeCollection<PatientInsuranceApprovalEntity> LstPatient { get; set; }
        public Xamarin.Forms.Command LoadItemsCommand { get; set; }

        public ICommand TaskCompletedCommand { get; }
        public ICommand TapGestureonNameCommand { get; }


        /// <summary>
        /// Guarded by IsBusy. A non-OK response leaves the list empty, because the empty
        /// PatientInfoList is what gets applied.
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                LstPatient.Clear();

                var PatientInfoList = new ObservableRangeCollection<PatientInsuranceApprovalEntity>();
                ObrotoServices webService = new ObrotoServices();
                WebServiceResponseResult ResponseResult = await webService.PatientInsuranceApprovalList(App.TherapistId);
                if (ResponseResult.responseCode == (int)HttpStatusCode.OK)
                {
                    PatientInfoList = JsonConvert.DeserializeObject<ObservableRangeCollection<PatientInsuranceApprovalEntity>>(ResponseResult.responseData);
                }

                LstPatient.ReplaceRange(PatientInfoList);

            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData(EnumManager.ScreenName.PatientInsuranceApprovalViewModel + "-" + EnumManager.FuncitonName.ExecuteLoadItemsCommand, ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Only users whose App.UserType is false may go on; anyone else gets a permission error.
        /// The steps are: confirm, show loading, check the connection, then call
        /// FrequencyTaskComplete with the TaskCompleteState status. On OK the list is reloaded;
        /// otherwise the Message of the error body is shown. The loading indicator is hidden on
        /// every path, the catch included. This method has no IsBusy check, but the reload it
        /// awaits does.
        /// </summary>
        async void TaskCompletedItemCommand(object objParameter)
        {
            try
            {
                // A null parameter gives id 0.
                long PatientId = objParameter != null ? Convert.ToInt64(objParameter) : 0;

                if (!App.UserType)
                {

                    if (await CurrentPage.DisplayAlert("Confirm", "Are you sure you want to mark the frequency as Task Completed?", "Yes", "No"))
                    {
                        UserDialogs.Instance.ShowLoading("Loading...");
                        if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                        {
                            App.PatientId = PatientId;
                            // Throws when the id is not in LstPatient, because FirstOrDefault then
                            // returns null; the catch hides the loading indicator and reports the
                            // error.
                            var patientName = (from x in LstPatient where x.PatientId == App.PatientId select x).FirstOrDefault().PatientDisplayName;

                            ObrotoServices webService = new ObrotoServices();
                            WebServiceResponseResult ResponseResult = await webService.FrequencyTaskComplete(Convert.ToInt32(App.PatientId), (int)PageEnumeration.FrequencyStatus.TaskCompleteState, App.TherapistId);

                            UserDialogs.Instance.HideLoading();
                            if (ResponseResult.responseCode == (int)HttpStatusCode.OK)
                            {

                                SharedUtility.ShowSuccess("Frequency info status has been successfully updated to Task Completed.", 2500);
                                await ExecuteLoadItemsCommand();
                                return;
                            }

                            ResponseErrorResult errorResult = JsonConvert.DeserializeObject<ResponseErrorResult>(ResponseResult.responseData);
                            SharedUtility.ShowError(errorResult.Message, 2500);
                            return;
                        }
                        else
                        {

                            UserDialogs.Instance.HideLoading();
                            await CurrentPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                            return;
                        }

                    }
                }
                else
                {
                    SharedUtility.ShowError("You do not have permission.", 2500);
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                SharedUtility.SendExceptionData(EnumManager.ScreenName.PatientInsuranceApprovalViewModel + "-" + EnumManager.FuncitonName.TaskCompletedCommand, ex.Message);
            }
        }
        /// <summary>
        /// Guarded by IsBusy. App.PatientId is set before the page is pushed, because
        /// PatientDetailViewModel reads it for its requests. An id missing from LstPatient throws
        /// at the lookup and is reported by the catch.
        /// </summary>
        async void TapGestureonName(object objParameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                App.PatientId = objParameter != null ? Convert.ToInt64(objParameter) : 0;
                string _strfullName = (from x in LstPatient where x.PatientId == App.PatientId select x).FirstOrDefault().PatientDisplayName;
                // Keeps the text before the first '(' and trims it, so "Name (Tag)" becomes
                // "Name"; a name with no '(' is only trimmed.
                _strfullName = _strfullName.Split('(')[0].Trim();

                await CurrentPage.Navigation.PushAsync(new PatientDetailView(_strfullName));

                return;

            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData(EnumManager.ScreenName.PatientViewModel + "-" + EnumManager.FuncitonName.TapGestureonName, ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
