/*
 * Popup where the clinician enters a note and submits a "Y" response for the patient request held
 * in the view model passed in from the detail page. A successful call closes the popup, copies the
 * note and status into that shared view model, and asks the referring page to rebind. A failed
 * call shows an error message instead. An exception only hides the indicator and reports the
 * details.
 */
using Xamarin.Forms;
using System;
using Xamarin.Forms.Xaml;
using Obroto.Services;
using Obroto.Utility;
using Obroto.ViewModels;
using Microsoft.AppCenter.Crashes;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewPatientRequestCommentPopup
    {
        NewPatientRequestDetail pageReferrer;
        PatientRequestDetailViewModel viewModel;
        public NewPatientRequestCommentPopup(NewPatientRequestDetail _pageReferrer, PatientRequestDetailViewModel _viewModel)
        {
            InitializeComponent();
            pageReferrer = _pageReferrer;
            viewModel = _viewModel;
        }

        async void ButtonSubmit_Clicked(object sender, EventArgs e)
        {
            // Starts as "O" and becomes "A" only on Android, so every other platform sends "O".
            string deviceType = "O";
            // Both buttons stay disabled while the request runs, so the user cannot submit twice
            // or close the popup mid-call. They are enabled again after success, failure or
            // exception.
            ButtonSubmit.IsEnabled = ButtonClose.IsEnabled = false;
            try
            {
                SharedUtility.ShowLoading("Loading...");
                if (Device.RuntimePlatform == Device.Android)
                {
                    deviceType = "A";
                }
                // Null or empty notes are sent as an empty string, and other text is trimmed, so "
                // ok " is sent as "ok".
                string TherapistNotes = "";
                if (!string.IsNullOrEmpty(EditorClinicianNotes.Text))
                {
                    TherapistNotes = EditorClinicianNotes.Text.Trim();
                }

                var apiResponse = await PatientManager.UpdatePatientResponse(viewModel.PatientDetail.SMSId, "Y", deviceType, TherapistNotes);
                if (apiResponse.responseCode == ResponseResultCode.OK)
                {
                    // The popup closes first, and then the detail page underneath is updated.
                    await Navigation.PopPopupAsync(true);

                    // The local model is given the same values that were sent, so the detail page
                    // shows them without reloading.
                    viewModel.PatientDetail.TherapistPatientNote = TherapistNotes;
                    viewModel.PatientDetail.RespondStatus = "Y";
                    pageReferrer.ReBindData(viewModel);

                    SharedUtility.HideLoading();
                    SharedUtility.ShowSuccess("Record has been saved successfully.");
                }
                else
                {
                    SharedUtility.HideLoading();
                    SharedUtility.ShowError("Issue saving record. Please contact administrator.");
                }
            }
            catch (Exception ex)
            {
                // No message is shown to the user here, only the exception report.
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("NewPatientRequestCommentPopup-ButtonSubmit_Clicked:RespondStatus=Y", ex.ToString());
            }
            ButtonSubmit.IsEnabled = ButtonClose.IsEnabled = true;
        }

        async void ButtonClose_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync(true);
        }

        void EditorClinicianNotes_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The editor is checked against a 100-character limit on every change.
            Validators.ValidateMaxLength(sender as Editor, 100);
        }
    }
}
