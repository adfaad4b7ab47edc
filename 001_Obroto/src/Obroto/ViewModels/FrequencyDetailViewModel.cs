/*
 * Shows a patient's frequency history and lets users for whom App.UserType is false delete the
 * latest entry. ExecuteLoadItemsCommand fetches rows for App.PatientId from ObrotoServices. A
 * first pass cleans their dates, and a second pass adds labeled display copies to LstFrequency.
 * DeleteFrequency calls the service and then reruns the same load. App.UserType also decides
 * whether the action buttons are shown. Any returned row switches the add button caption to edit
 * mode and shows the re-evaluation button.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.ViewModels
{
    public class FrequencyDetailViewModel : ObrotoBaseViewModel
    {
        public ObservableRangeCollection<GetFrequencyDetail> LstFrequency { get; set; }
        /// <summary>
        /// ExecuteLoadItemsCommand replaces this with the edit caption once any frequency row
        /// exists.
        /// </summary>
        private string _buttonAddFrequencyText = " Add Frequency ";
        public string ButtonAddFrequencyText {
            get { return _buttonAddFrequencyText; }
            set
            {
                SetProperty(ref _buttonAddFrequencyText, value);
            }
        }
        private bool _buttonsDisplay = false;
        public bool ButtonsDisplay
        {
            get { return _buttonsDisplay; }
            set
            {
                SetProperty(ref _buttonsDisplay, value);
            }
        }

        private bool _buttonReEvalDisplay = false;
        public bool ButtonReEvalDisplay
        {
            get { return _buttonReEvalDisplay; }
            set
            {
                SetProperty(ref _buttonReEvalDisplay, value);
            }
        }
        public ICommand LoadItemsCommand { get; set; }
        
        public FrequencyDetailViewModel()
        {
            Title = "Frequency Detail";
            // Action buttons are shown only when App.UserType is false. The same flag gates the
            // per-row delete button and DeleteFrequency.
            if (!App.UserType)
            {
                ButtonsDisplay = true;
            }
            LstFrequency = new ObservableRangeCollection<GetFrequencyDetail>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// for execute command to refresh
        /// </summary>
        private async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                // The list is cleared before the request, so a failed request leaves it empty.
                LstFrequency.Clear();
                ObservableRangeCollection<GetFrequencyDetail> InfoDataList = new ObservableRangeCollection<GetFrequencyDetail>();
                var service = new ObrotoServices();
                var res = await service.GetFrequencyData(App.PatientId);
                if (res.responseCode == ResponseResultCode.OK)
                {
                    InfoDataList = JsonConvert.DeserializeObject<ObservableRangeCollection<GetFrequencyDetail>>(res.responseData);

                    // The index i follows the foreach position, so the current row and the one
                    // before it can be updated in place.
                    int i = 0;
                    foreach (var obj in InfoDataList)
                    {
                        string evdt = DataFormat.ToMMddyyyy(obj.EvaluationDate);
                        string efdt = DataFormat.ToMMddyyyy(obj.EffectiveDate);                        

                        // A date that formats to the minimum-date string stands for no value and
                        // becomes empty.
                        evdt = (evdt == "01/01/0001") ? "" : evdt;
                        efdt = (efdt == "01/01/0001") ? "" : efdt;
                        // An effective date is kept only when the row also has an evaluation date.
                        if (string.IsNullOrEmpty(evdt))
                            efdt = "";

                        InfoDataList[i].EvaluationDate = evdt;
                        InfoDataList[i].EffectiveDate = efdt;

                        // A row without an evaluation date also clears the end date of the row
                        // above it. The first row has no row above it, which is why i > 0 is
                        // checked.
                        if (i > 0 && string.IsNullOrEmpty(evdt))
                            InfoDataList[i-1].EndDate = "";                        

                        i++;
                    }
                    i = 0;
                    foreach (var item in InfoDataList)
                    {
                        // i is incremented before the comparison, so Count == i holds only on the
                        // last row. With three rows, only the third gets a delete button, and only
                        // for users whose App.UserType is false.
                        i++;
                        bool ButtonDisplayDelete = false;

                        if (!App.UserType && InfoDataList.Count == i)
                        {
                            ButtonDisplayDelete = true;
                        }

                        // The label prefixes are stored in the strings themselves. EndDate is
                        // formatted here, while the other two dates were already formatted in the
                        // first pass.
                        LstFrequency.Add(new GetFrequencyDetail
                        {                            
                            FrequencyCode = "Frequency: " + item.FrequencyCode,
                            EvaluationDate = "Eval. Date:  " + item.EvaluationDate,
                            EffectiveDate = "Eff. Date:  " + item.EffectiveDate,
                            EndDate = !string.IsNullOrWhiteSpace(item.EndDate) ? "End Date:  " + DataFormat.ToMMddyyyy(item.EndDate) : "End Date: ",
                            FrequencyId = item.FrequencyId,
                            PatientId = item.PatientId,
                            ButtonDisplayDelete = ButtonDisplayDelete
                        });
                    }
                    if (InfoDataList.Count > 0)
                    {
                        ButtonAddFrequencyText = " Edit existing freq. ";
                        ButtonReEvalDisplay = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("FrequencyDetailViewModel-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Asks for confirmation, checks connectivity and calls RemoveFrequency for App.PatientId.
        /// Any non-empty response string counts as success, and the list is then reloaded. Users
        /// whose App.UserType is true get a permission error without a prompt.
        /// </summary>
        public async Task DeleteFrequency(int frequencyId, ContentPage _CallingPage)
        {
            try
            {
                if (!App.UserType)
                {
                    if (await _CallingPage.DisplayAlert("Confirm", "are you sure you want to delete frequency?", "Yes", "No"))
                    {
                        if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                        {
                            SharedUtility.ShowLoading("Loading...");
                            ObrotoServices service = new ObrotoServices();
                            var responseData = await service.RemoveFrequency(frequencyId, App.PatientId);
                            SharedUtility.HideLoading();
                            if (responseData != null && responseData != "")
                            {
                                SharedUtility.ShowSuccess("Frequency has been removed successfully.", 2500);
                                // Reloading through ExecuteLoadItemsCommand rebuilds every row, so
                                // the delete button moves to the new last row.
                                await ExecuteLoadItemsCommand();
                            }
                            else
                            {
                                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                            }
                        }
                        else
                        {
                            await _CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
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
                  // The loading indicator is hidden here because an exception from RemoveFrequency
                  // skips the HideLoading call that follows it.
                  SharedUtility.HideLoading();
                  SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                  SharedUtility.SendExceptionData("FrequencyDetailViewModel-DeleteFrequency", ex.Message);
              }
          }
    }
}
