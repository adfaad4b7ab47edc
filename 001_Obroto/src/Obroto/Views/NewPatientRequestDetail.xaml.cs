/*
 * Shows one patient request's details and lets the user respond to it. The constructor binds the
 * given view model and shows the button row only when RespondStatus is not "Y". Approve opens a
 * comment popup that gets this page and the view model. Decline sends "N" through UpdateResponse,
 * which calls PatientManager.UpdatePatientResponse and leaves the page on an OK result. ReBindData
 * swaps in a new view model and refreshes the button and note visibility.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewPatientRequestDetail : ContentPage
    {
        /// <summary>
        /// Replaced by ReBindData and read by UpdateResponse, so a response always uses the most
        /// recently bound request.
        /// </summary>
        private PatientRequestDetailViewModel viewModel;

        public NewPatientRequestDetail(PatientRequestDetailViewModel vModel)
        {
            try
            {
                InitializeComponent();

                Utility.SharedUtility.ToolbarTopRight(this, true, false, 0);

                BindingContext = viewModel = vModel;

                if (viewModel.PatientDetail != null)
                {
                    // Any RespondStatus other than "Y", including null, keeps the buttons visible.
                    slButton.IsVisible = viewModel.PatientDetail.RespondStatus != "Y"? true: false;
                }
            }
            catch (Exception ex)
            {
                // Setup failures are reported rather than thrown, so the page can still open
                // half-initialised.
                SharedUtility.SendExceptionData("NewPatientRequestDetail", ex.Message);
            }


        }


        async void ButtonApproved_Clicked(object sender, EventArgs e)
        {
            NewPatientRequestCommentPopup customdialog = new NewPatientRequestCommentPopup(this, viewModel);
            await Navigation.PushPopupAsync(customdialog);
        }
        async void ButtonDecline_Clicked(object sender, EventArgs e)
        {
            // Both buttons stay disabled while the request runs so a second tap can't send a
            // duplicate response. UpdateResponse catches its own exceptions, so the buttons are
            // re-enabled afterwards.
            ButtonApproved.IsEnabled = ButtonDecline.IsEnabled = false;
            await UpdateResponse("N");
            ButtonApproved.IsEnabled = ButtonDecline.IsEnabled = true;
        }


        async Task UpdateResponse(string respondStatus)
        {
            // The source stays "O" unless the platform check below changes it to "A" on Android.
            string source = "O";
            try
            {
                SharedUtility.ShowLoading("Loading...");

                if (Device.RuntimePlatform == Device.Android)
                {
                    source = "A";
                }

                var response = await Obroto.Services.PatientManager.UpdatePatientResponse(viewModel.PatientDetail.SMSId, respondStatus, source, "");


                // The loading indicator is hidden on every path before navigating away or showing
                // a message.
                if (response.responseCode == ResponseResultCode.OK)
                {
                    Utility.SharedUtility.HideLoading();

                    // The page is popped before the success message appears, so the message is
                    // shown over the previous page.
                    await Navigation.PopAsync();

                    Utility.SharedUtility.ShowSuccess("Record has been saved successfully.", 3000);
                }
                else
                {
                    Utility.SharedUtility.HideLoading();

                    Utility.SharedUtility.ShowError("Issue saving record. Please contact administrator.", 2500);
                }

            }
            catch (Exception ex)
            {
                Utility.SharedUtility.HideLoading();

                Utility.SharedUtility.SendExceptionData("NewPatientRequestDetail-UpdateResponse:RespondStatus=N", ex.ToString());
            }
        }

        void LabelAddress_Tapped(object sender, EventArgs e)
        {
            Utility.SharedUtility.OpenMap(LabelAddress.Text);
        }

        public void ReBindData(PatientRequestDetailViewModel vModel)
        {
            // A call that arrives while a rebind is in progress is dropped, not queued.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            try
            {
                BindingContext = viewModel = vModel;
                // The note is hidden first so an earlier request's note doesn't remain when the
                // new one has none.
                slTherapistPatientNote.IsVisible = false;

                if (viewModel.PatientDetail != null)
                {
                    slButton.IsVisible = viewModel.PatientDetail.RespondStatus != "Y" ? true : false;


                    if (!string.IsNullOrEmpty(viewModel.PatientDetail.TherapistPatientNote))
                    {
                        slTherapistPatientNote.IsVisible = true;
                        lbTherapistPatientNote.Text = viewModel.PatientDetail.TherapistPatientNote;
                    }
                }
            }
            finally
            {
                // Runs even if binding throws, so later rebinds aren't blocked.
                IsBusy = false;
            }
        }
    }
}
