/*
 * Merges an offline signature stored on the device into a chosen patient's record. The constructor
 * loads the stored signature's date and fills the patient picker from a service call, keeping a
 * parallel list so that picker index minus one finds the matching patient entry. Choosing a
 * patient rebuilds the signature-type picker from the user type and the patient's status. Saving
 * checks both pickers and the date range, checks and then saves the signature through
 * PatientManager, deletes the local copy and refreshes the calling list page. It then offers a
 * follow-up step that depends on the signature type before closing the popup. A small stream
 * extension is also declared here.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineSignatureMerge : PopupPage
    {
        /// <summary>
        /// Key of the local database signature record, read again in both BindData and OnSave.
        /// </summary>
        int SignatureId;
        /// <summary>
        /// List page that opened this popup; after a successful merge its view model is refreshed
        /// and its Navigation carries any follow-up page.
        /// </summary>
        OfflineSignatureList pageReferrer;

        ObrotoServices service = new ObrotoServices();
        /// <summary>
        /// Parallel to the patient picker's items after the leading "Select" entry, so picker index
        /// i maps to element i - 1.
        /// </summary>
        List<PatientListOfflineSignatureEntity> PatientListGlobal = new List<PatientListOfflineSignatureEntity>();

        /// <summary>
        /// Set in OnSave to the action sent to the server, then read and cleared by
        /// CheckSignatureType.
        /// </summary>
        public string PatientSignatureType = string.Empty;
        /// <summary>
        /// Therapist of the currently selected patient, later passed to the offline discharge call.
        /// </summary>
        private int CurrentTherapistId;

        public OfflineSignatureMerge(int signatureId, OfflineSignatureList _pageReferal)
        {
            InitializeComponent();
            this.SignatureId = signatureId;
            this.pageReferrer = _pageReferal;
            // BindData is async void, so the constructor returns before the patient list arrives;
            // its failures are caught and logged inside.
            BindData();
        }

        private async void BindData()
        {
            try
            {
                SharedUtility.ShowLoading("Loading...");
                // Blocks on the database task with .Result rather than awaiting it.
                var signatureData = App.Database.GetSignature(SignatureId).Result;
                if (signatureData != null)
                {
                    PickerSignatureDate.Date = signatureData.SignatureDate;
                }
                // The placeholder goes in first so that the patients added below start at index 1,
                // which keeps the index - 1 mapping valid.
                this.PickerPatient.Items.Insert(0, "Select");
                var patientResponse = await service.GetPatientListOfflineSignature(App.TherapistId);
                if (patientResponse.responseCode == ResponseResultCode.OK)
                {
                    var resultEntity = JsonConvert.DeserializeObject<List<PatientListOfflineSignatureEntity>>(patientResponse.responseData);
                    foreach (var item in resultEntity)
                    {
                        // Only these five fields are copied into the cached entity.
                        PatientListOfflineSignatureEntity entity = new PatientListOfflineSignatureEntity
                        {
                            PatientId = item.PatientId,
                            PatientName = item.PatientName,
                            TherapistId = item.TherapistId,
                            PatientStatus = item.PatientStatus,
                            CareStartDate = item.CareStartDate
                        };
                        PatientListGlobal.Add(entity);
                        this.PickerPatient.Items.Add(item.PatientName);
                    }
                }
                else
                {
                    // Any non-OK response code is reported as a connectivity problem, and the
                    // picker is left holding only "Select".
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
                // If this changes the selection, the change handler sees "Select" and returns
                // early.
                this.PickerPatient.SelectedIndex = 0;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                SharedUtility.SendExceptionData("OfflineSignatureMerge-BindData()", ex.ToString());
            }
        }

        private async void OnSave(object sender, EventArgs e)
        {
            // Index 0 is the "Select" placeholder in both pickers.
            if (this.PickerPatient.SelectedIndex == 0)
            {
                await DisplayAlert("Validation Error", "Please select patient", "Cancel");
                return;
            }
            else if (this.pkrSignatureType.SelectedIndex == 0)
            {
                await DisplayAlert("Validation Error", "Please select signature type", "Cancel");
                return;
            }
            try
            {
                SharedUtility.ShowLoading("Loading...");
                string signatureType = this.pkrSignatureType.Items[this.pkrSignatureType.SelectedIndex];

                // Offset by one because of the placeholder at picker index 0.
                var patientItem = PatientListGlobal[this.PickerPatient.SelectedIndex - 1];
                int PatientId = patientItem.PatientId;
                int PatientStatus = patientItem.PatientStatus;

                // These start as fixed defaults; PatientId is overwritten next, and the zero
                // coordinates carry an explanatory comment instead of a real location.
                SignatureDetail PatientSignatureDetail = new SignatureDetail()
                {
                    PatientId = 0,
                    therapistId = App.TherapistId,
                    Directory = App.Directory,
                    PatientSignatureType = 1,
                    Latitude = "0",
                    Longitude = "0",
                    LocationErrorComment = "Offline Signature"
                };
                PatientSignatureDetail.PatientId = PatientId;
                var signatureData = App.Database.GetSignature(SignatureId).Result;
                // If the local record is gone or the patient id is not positive, the block is
                // skipped and nothing is saved.
                if (signatureData != null && PatientSignatureDetail.PatientId > 0)
                {
                    PatientSignatureDetail.fileByteSignature = signatureData.SignatureFile;
                    // Convert.ToString of a DateTime is never empty, so the picker's date is the
                    // one that gets formatted.
                    PatientSignatureDetail.SignatureDate = !string.IsNullOrEmpty(Convert.ToString(PickerSignatureDate.Date)) ? PickerSignatureDate.Date.ToString("MM/dd/yyyy") : signatureData.SignatureDate.ToString("MM/dd/yyyy");
                    PatientSignatureDetail.RateCount = signatureData.RateCount;

                    #region Start Check Date Range
                    // A null range skips the date checks entirely.
                    var dayRange = await SignatureInfoManager.GenerateTimesheetDateRange();
                    if (dayRange != null)
                    {
                        DateTime dtDate = Convert.ToDateTime(PatientSignatureDetail.SignatureDate, System.Globalization.CultureInfo.InvariantCulture);
                        // Both bounds are inclusive: a date equal to DateRangeFrom or DateRangeTo
                        // passes.
                        if (dtDate < dayRange.DateRangeFrom)
                        {
                            SharedUtility.HideLoading();
                            SharedUtility.ShowError("Signature date can't be less than " + dayRange.DateRangeFrom.ToString("MM/dd/yyyy"), 2500);
                            return;
                        }
                        if (dtDate > dayRange.DateRangeTo)
                        {
                            SharedUtility.HideLoading();
                            SharedUtility.ShowError("Signature date can't be greater than " + dayRange.DateRangeTo.ToString("MM/dd/yyyy"), 2500);
                            return;
                        }
                    }
                    #endregion End Check Date Range

                    // When App.UserType is true the action is forced to "Regular", matching the
                    // single option BindPatientSignatureType offers in that case.
                    if (App.UserType)
                    {
                        PatientSignatureDetail.SignatureTypeAction = "Regular";
                    }
                    else
                    {
                        PatientSignatureDetail.SignatureTypeAction = signatureType;
                    }
                    PatientSignatureType = PatientSignatureDetail.SignatureTypeAction;
                    // Server-side check before saving; on failure the response body is read as a
                    // ResponseErrorResult and its Message is shown.
                    var response = await PatientManager.CheckPatientSignature(PatientSignatureDetail);
                    if (response.responseCode != ResponseResultCode.OK)
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError(JsonConvert.DeserializeObject<ResponseErrorResult>(response.responseData).Message, 2500);
                        return;
                    }
                    var result = await PatientManager.SaveOfflineSignature(PatientSignatureDetail);
                    if (result)
                    {
                        // The local record is deleted only after the save has succeeded; the
                        // delete result is not checked.
                        var deleteStatus = App.Database.DeleteSignature(signatureData).Result;
                        // The list is reloaded before the success message, so the merged record
                        // has already left the calling page.
                        await pageReferrer.viewModel.BindOfflineSignatureList();
                        SharedUtility.HideLoading();
                        SharedUtility.ShowSuccess("Record has been successfully merged.", 2500);
                        
                        var navigation = pageReferrer.Navigation;
                        // A hospitalized status is kept as is, and any other status moves up by
                        // one; for example, a status of 2 sets the page id to 3.
                        App.PatientListPageId = PatientStatus == (int)PageEnumeration.PatientStatus.PatientHospitalized ? PatientStatus : PatientStatus + 1;
                        App.PatientId = PatientId;
                        // SignatureList is pushed only when CheckSignatureType did not already
                        // navigate or start a discharge; the popup is closed in both cases.
                        if (!await CheckSignatureType(pageReferrer, PatientSignatureDetail))
                        {
                            await navigation.PushAsync(new SignatureList());
                        }
                        await this.Navigation.PopPopupAsync();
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
                UserDialogs.Instance.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("OfflineSignatureMerge-OnSave", ex.ToString());
            }
        }

        private async void OnClose(object sender, EventArgs e)
        {
            await this.Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Besides feeding the type picker, this writes the patient's name and care start date into
        /// global App state on selection, not on save.
        /// </summary>
        private void PickerPatient_SelectedIndexChanged(object sender, EventArgs e)
        {
            string patientName = this.PickerPatient.Items[this.PickerPatient.SelectedIndex];
            if (patientName == "Select")
                return;

            // Same placeholder offset as in OnSave.
            var patientItem = PatientListGlobal[this.PickerPatient.SelectedIndex - 1];
            int PatientStatus = patientItem.PatientStatus;
            this.CurrentTherapistId = patientItem.TherapistId;

            App.PatientName = patientName;
            App.CareStartDate = DataFormat.DateToString(Convert.ToString(patientItem.CareStartDate));
            BindPatientSignatureType(PatientStatus);
        }

        private void BindPatientSignatureType(int patientStatus)
        {
            // Users for whom App.UserType is true get only "Regular".
            var patientSignatureType = new string[] { "Regular" };
            if (!App.UserType)
            {
                patientSignatureType = new string[] { "Regular", "Re-Eval", "Re-Eval with ROC", "Discharge", "Discharge OASIS" };
                // A patient pending evaluation gets the evaluation options first and loses the
                // re-evaluation ones.
                if (patientStatus == (int)PageEnumeration.PatientStatus.PendingEvaluation)
                    patientSignatureType = new string[] { "Evaluation", "Evaluation with SOC", "Regular", "Discharge", "Discharge OASIS" };
            }

            this.pkrSignatureType.Items.Clear();
            foreach (var item in patientSignatureType)
            {
                this.pkrSignatureType.Items.Add(item);
            }
            // Inserted after the options so that index 0 is always the placeholder, and selecting
            // it clears any earlier choice.
            this.pkrSignatureType.Items.Insert(0, "Select");
            this.pkrSignatureType.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns true only when the user accepted a step that navigates or discharges; every
        /// branch clears PatientSignatureType, so a second call does nothing.
        /// </summary>
        public async Task<bool> CheckSignatureType(ContentPage CallingPage, SignatureDetail patientSignatureDetail)
        {
            bool IsRedirect = false;
            try
            {
                if (!string.IsNullOrEmpty(this.PatientSignatureType))
                {
                    if (this.PatientSignatureType == "Evaluation" || this.PatientSignatureType == "Evaluation with SOC")
                    {
                        PatientSignatureType = string.Empty;
                        bool result = await CallingPage.DisplayAlert("Confirm", "Patient needs a frequency to be approved before the next visit. Do this now?", "Yes", "No");
                        if (result)
                        {
                            IsRedirect = true;
                            await CallingPage.Navigation.PushAsync(new FrequencyDetail());
                        }
                    }
                    else if (this.PatientSignatureType == "Re-Eval" || this.PatientSignatureType == "Re-Eval with ROC")
                    {
                        PatientSignatureType = string.Empty;
                        // The accept button means "continue with same frequency" (true, no
                        // redirect); choosing the other button opens FrequencyDetail.
                        var ans = await CallingPage.DisplayAlert("Confirm", "", "Continue with same freq.", "Enter New Frequency");
                        if (!ans)
                        {
                            IsRedirect = true;
                            await CallingPage.Navigation.PushAsync(new FrequencyDetail());
                        }
                    }
                    else if (this.PatientSignatureType == "Discharge" || this.PatientSignatureType == "Discharge OASIS")
                    {
                        PatientSignatureType = string.Empty;
                        bool result = await CallingPage.DisplayAlert("Confirm", "Discharge Patient Now?", "Yes", "No");
                        if (result)
                        {
                            IsRedirect = true;
                            // The discharge call is not awaited; IsRedirect is already true, so
                            // OnSave will not push SignatureList.
                            SharedUtility.OfflinePatientDischarge(CallingPage, CurrentTherapistId);
                        }
                    }
                    else
                    {
                        PatientSignatureType = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the value of IsRedirect reached so far is returned.
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("OfflineSignatureMerge-CheckSignatureType", ex.ToString());
            }
            return IsRedirect;
        }
    }

    public static class StreamHelpers
    {
        /// <summary>
        /// Copies from the stream's current position to its end into a memory buffer and returns
        /// those bytes as an array.
        /// </summary>
        public static byte[] ReadFully(this Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
