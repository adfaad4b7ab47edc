/*
 * Builds the data for the current patient's frequency entry page, and sends save, task-complete
 * and delete requests for that patient's frequencies. LoadViewModel makes three service calls in
 * order, all keyed by App.PatientId: patient details, temporary frequencies and approved
 * frequencies. It fills an AddFrequencyInfoEntity with ready-to-display strings and visibility
 * flags. SaveFrequencyData posts a temporary frequency and, unless in add-only mode, chains into
 * FrequencyStatusUpdate, which marks the frequency task complete for App.TherapistId. All four
 * methods catch exceptions and report them through SharedUtility.SendExceptionData instead of
 * throwing. The three that use the loading indicator also hide it when they fail.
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
    public class AddFrequencyViewModel : ObrotoBaseViewModel
    {
        /// <summary>
        /// Always returns an entity, even when a call fails. A non-OK response skips only its own
        /// block. An exception skips every remaining step but still returns the fields filled so
        /// far, and the rest keep their defaults.
        /// </summary>
        public static async Task<AddFrequencyInfoEntity> LoadViewModel(string _pageTitle, bool _dateVisible,bool _reevaluation)
        {
            AddFrequencyInfoEntity InfoDataFrequency = new AddFrequencyInfoEntity {PageTitle = _pageTitle, IsDateVisible = _dateVisible ,Reevaluation=_reevaluation};

            ObrotoServices APIService = new ObrotoServices();

            try
            {
                //Get the Patient Details
                var responseData = await APIService.PatientDetail(App.PatientId);
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    var patientData = JsonConvert.DeserializeObject<PatientDetailEntity>(responseData.responseData);
                    InfoDataFrequency.PatientName = patientData.PatientDisplayName;
                    InfoDataFrequency.RegisteredDate = DataFormat.DateToString(patientData.RegDate);
                    // The start date shows with the "SOC: " prefix unless the check below replaces
                    // it.
                    InfoDataFrequency.CareStartDate = "SOC: " + DataFormat.DateToString(patientData.CareStartDate);
                    InfoDataFrequency.CareEndDate = DataFormat.DateToString(patientData.CareEndDate);
                    // A non-empty ROCDate changes only the prefix to "ROC: ". The date after the
                    // prefix is CareStartDate in both cases.
                    if (!string.IsNullOrEmpty(patientData.ROCDate))
                    {
                        InfoDataFrequency.CareStartDate = "ROC: " + DataFormat.DateToString(patientData.CareStartDate);
                    }
                }

                //Temporary Frequency Data
                responseData = await APIService.GetTempFrequencyData(App.PatientId);
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    var frequencyDetails = JsonConvert.DeserializeObject<List<GetFrequencyDetail>>(
                        responseData.responseData);
                    // First pass: normalises the date strings of the temporary entries in place,
                    // before any display labels are added.
                    var i = 0;
                    foreach (var addFrequencyInfo in frequencyDetails)
                    {
                        var evaluationDate = DataFormat.ToMMddyyyy(addFrequencyInfo.EvaluationDate);
                        var effectiveDate = DataFormat.ToMMddyyyy(addFrequencyInfo.EffectiveDate);
                        // Formatting a default date gives "01/01/0001". That value is treated as
                        // no date and blanked.
                        evaluationDate = (evaluationDate != "01/01/0001") ? evaluationDate : "";
                        effectiveDate = (effectiveDate != "01/01/0001") ? effectiveDate : "";

                        // An entry with no evaluation date also loses its effective date, so it
                        // shows neither.
                        if (string.IsNullOrEmpty(evaluationDate))
                        {
                            effectiveDate = "";
                        }
                        frequencyDetails[i].EvaluationDate = evaluationDate;
                        frequencyDetails[i].EffectiveDate = effectiveDate;

                        // A blank evaluation date on entry i clears the EndDate of entry i-1.
                        // Example: with A (evaluation date set) followed by B (none), A's EndDate
                        // becomes "", so A later shows "End Date: " with no date.
                        if (i > 0 && string.IsNullOrEmpty(evaluationDate))
                        {
                            frequencyDetails[i - 1].EndDate = "";
                        }
                        i++;
                    }

                    // Second pass: builds labelled copies for display. i is incremented first, so
                    // it equals Count only on the final item. In a list of 3, only the third copy
                    // gets ButtonDisplayDelete set to true.
                    i = 0;
                    foreach (var addFrequencyInfo in frequencyDetails)
                    {
                        i++;
                        bool isLastEntry = false;
                        if (frequencyDetails.Count == i)
                        {
                            isLastEntry = true;
                        }
                        InfoDataFrequency.InfoListTempFrequency.Add(new GetFrequencyDetail
                        {
                            FrequencyCode = "Frequency: " + addFrequencyInfo.FrequencyCode,
                            EvaluationDate = "Eval. Date: " + addFrequencyInfo.EvaluationDate,
                            EffectiveDate = "Eff. Date: " + addFrequencyInfo.EffectiveDate,
                            EndDate = ((!string.IsNullOrWhiteSpace(addFrequencyInfo.EndDate))
                                ? "End Date:  " + DataFormat.ToMMddyyyy(addFrequencyInfo.EndDate)
                                : "End Date: "),

                            FrequencyId = addFrequencyInfo.FrequencyId,
                            PatientId = addFrequencyInfo.PatientId,
                            ButtonDisplayDelete = isLastEntry
                        });
                    }
                }

                // Set to zero before the call, so a failed or non-OK response leaves the approved
                // count at 0.
                InfoDataFrequency.FrequencyCountApproved = 0;
                //Retrieve existing approved frequency count
                responseData = await APIService.GetFrequencyData(App.PatientId);
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    var frequencyDetails = JsonConvert.DeserializeObject<ObservableRangeCollection<GetFrequencyDetail>>(responseData.responseData);
                    InfoDataFrequency.FrequencyCountApproved = frequencyDetails.Count;
                }

                // With no temporary and no approved frequencies, the date fields are shown
                // whatever _dateVisible was.
                if (InfoDataFrequency.InfoListTempFrequency.Count == 0 && InfoDataFrequency.FrequencyCountApproved == 0)
                {
                    //If no frquency is entered make the date visible
                    InfoDataFrequency.IsDateVisible = true;
                }

                // For a reevaluation, having no temporary entries alone is enough to show the
                // dates, whatever the approved count.
                if (InfoDataFrequency.InfoListTempFrequency.Count == 0 & _reevaluation == true)
                {
                    //If no frquency is entered make the date visible
                    InfoDataFrequency.IsDateVisible = true;
                }

            }
            catch (Exception ex)
            {
                // Only the exception message is sent, under a tag that names
                // FrequencyDetailViewModel.
                SharedUtility.SendExceptionData("FrequencyDetailViewModel-LoadViewModel", ex.Message);
            }
            return InfoDataFrequency;
        }

        /// <summary>
        /// Returns true only when the server's insert message matches exactly and, when SaveAdd is
        /// false, FrequencyStatusUpdate also succeeds. The loading indicator is shown here. Every
        /// failure branch hides it. On the SaveAdd success path it is hidden here, and on the other
        /// path FrequencyStatusUpdate hides it.
        /// </summary>
        public static async Task<bool> SaveFrequencyData(bool SaveAdd, FrequencySaveInfoEntity FrequencyInfo, ContentPage CallingPage)
        {
            bool _blSuccess =true;
            SharedUtility.ShowLoading("Loading..."); 
            try
            {
                // When offline, nothing is sent; the user gets an alert on CallingPage and false
                // is returned.
                if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    var service = new ObrotoServices();
                    var responseData = await service.AddTempFrequency(FrequencyInfo);
                    if (responseData != null && !string.IsNullOrWhiteSpace(responseData))
                    {
                        // The reply is a JSON-encoded string. Success is detected by an exact text
                        // match, so any other wording is treated as failure.
                        var resultMessage = JsonConvert.DeserializeObject<string>(responseData);
                        if (resultMessage == "Record has been inserted successfully.")
                        {
                            if (SaveAdd)
                            {
                                SharedUtility.HideLoading();
                                SharedUtility.ShowSuccess("Record has been saved successfully.", 2500);
                            }
                            else
                            {
                                _blSuccess= await FrequencyStatusUpdate();
                            }
                        }
                        else
                        {
                            _blSuccess = false;
                            SharedUtility.HideLoading();
                            // A non-matching server message is shown to the user as is, and the
                            // result is false.
                            SharedUtility.ShowSuccess(resultMessage, 3000);
                        }
                    }
                    else
                    {
                        _blSuccess = false;
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                    }
                }
                else
                {
                    _blSuccess = false;
                    SharedUtility.HideLoading();
                    await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
            }
            catch (Exception ex)
            {
                _blSuccess = false;
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("AddFrequencyViewModel-SaveFrequencyData", ex.ToString());
            }
            return _blSuccess;
        }

        /// <summary>
        /// Expects the caller to have shown the loading indicator already; it hides it once the
        /// response arrives. On OK it shows the server's text for 2500 ms and waits 2000 ms before
        /// returning true.
        /// </summary>
        public static async Task<bool> FrequencyStatusUpdate()
        {
            bool _blSuccess = true;
            try
            {
                var service = new ObrotoServices();
                var ResponseStatusUpdate = await service.FrequencyTaskComplete(App.PatientId, (int)PageEnumeration.FrequencyStatus.TaskCompleteState, App.TherapistId);
                SharedUtility.HideLoading();
                if (ResponseStatusUpdate.responseCode == ResponseResultCode.OK)
                {
                    SharedUtility.ShowSuccess(ResponseStatusUpdate.responseData, 2500);
                    await Task.Delay(2000);
                }
                else
                {
                    // A non-OK body is parsed as ResponseErrorResult, and its Message is shown.
                    var resultMessage =JsonConvert.DeserializeObject<ResponseErrorResult>(ResponseStatusUpdate.responseData);
                    SharedUtility.ShowError(resultMessage.Message, 2500);
                    _blSuccess = false;
                }
            }
            catch (Exception ex)
            {
                _blSuccess = false;
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("AddFrequencyViewModel-FrequencyStatusUpdate", ex.ToString());
            }
            return _blSuccess;
        }

        /// <summary>
        /// Asks for confirmation first; answering "No" does nothing and sends no request. Any
        /// non-null, non-empty response counts as success, and no result is returned to the caller.
        /// </summary>
        public static async Task DeleteFrequency(int frequencyId, ContentPage _CallingPage)
        {
            try
            {
                if (await _CallingPage.DisplayAlert("Confirm", "are you sure you want to delete frequency?", "Yes", "No"))
                {
                    SharedUtility.ShowLoading("Loading...");
                    var service = new ObrotoServices();
                    var responseData =await service.DeleteFrequency(frequencyId);
                    if (responseData != null && responseData != "")
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowSuccess("Frequency has been removed successfully.", 2500);
                    }
                    else
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                    }
                }
            }
            catch (Exception ex)
            {
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("AddFrequencyViewModel-DeleteFrequency", ex.ToString());
            }
        }
    }

    /// <summary>
    /// Carries everything LoadViewModel prepares for the page. The constructor makes the list
    /// non-null, so LoadViewModel can add to it and count it without null checks.
    /// </summary>
    public class AddFrequencyInfoEntity
    {
        public AddFrequencyInfoEntity()
        {
            InfoListTempFrequency = new List<GetFrequencyDetail>();         
        }
        public string PageTitle { get; set; }
        public string PatientName { get; set; }
        public string RegisteredDate { get; set; }
        public string CareStartDate { get; set; }
        public string CareEndDate { get; set; }
        /// <summary>
        /// Starts as the _dateVisible argument. LoadViewModel can switch it to true but never to
        /// false.
        /// </summary>
        public bool IsDateVisible { get; set; }
        public bool Reevaluation { get; set; }
        /// <summary>
        /// Holds the number of approved frequencies from GetFrequencyData, or 0 when that call is
        /// not OK.
        /// </summary>
        public int FrequencyCountApproved { get; set; }
        /// <summary>
        /// Holds display copies whose fields already carry their labels, such as "Frequency: " and
        /// "Eval. Date: ".
        /// </summary>
        public List<GetFrequencyDetail> InfoListTempFrequency { get; set; }
    }
}
