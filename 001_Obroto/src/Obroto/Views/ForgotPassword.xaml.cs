/*
 * Requests a password reset: the email field is prefilled from any saved session, then the entered
 * address is validated, stored in App.UserName and sent to the reset service, whose JSON reply is
 * shown as a success or error toast.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPassword : ContentPage
    {
        public ForgotPassword()
        {
            InitializeComponent();
            RememberMe();
        }

        /// <summary>
        /// Prefills the email box with the saved session's user name; with no session the field
        /// keeps its value from the XAML.
        /// </summary>
        void RememberMe()
        {
            SaveSession UserSessionData = new SaveSession();
            try
            {
                SessionEntity SessionData = UserSessionData.GetSessionData();
                if (SessionData != null)
                {
                    txEmail.Text = SessionData.UserName;
                }
            }
            catch (Exception Ex)
            {
                SharedUtility.SendExceptionData("ForgotPassword-RememberMe", Ex.ToString());
            }
        }

        async void ButtonPassword_Clicked(object sender, EventArgs e)
        {
            try
            {
                string userEmail = txEmail.Text;

                // Empty and whitespace-only input get their own message before the format check.
                if (string.IsNullOrWhiteSpace(userEmail))
                {
                    await DisplayAlert("Validation Error", "Email required.", "Ok");
                    return;
                }

                if (!Validators.Email(userEmail))
                {
                    await DisplayAlert("Validation Error", "Valid email required.", "Ok");
                    return;
                }

                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading...");

                // The address is stored globally before the request, so it is kept even if the
                // call fails.
                App.UserName = userEmail;

                WebServiceResponseResult webServiceResponse = await TherapistManager.ForgotPassword(userEmail);

                if (webServiceResponse.responseCode == ResponseResultCode.OK)
                {
                    // On success the body is a JSON string holding the message; otherwise it is an
                    // error object with a Message.
                    string message = JsonConvert.DeserializeObject<string>(webServiceResponse.responseData);
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    SharedUtility.ShowSuccess(message,2500);
                }
                else
                {
                    var eResult = JsonConvert.DeserializeObject<ResponseErrorResult>(webServiceResponse.responseData);
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    SharedUtility.ShowError(eResult.Message, 2500);
                }
               
            }
            catch (Exception Ex)
            {
                // Any failure, including deserialization, ends here; the spinner is hidden even if
                // it was never shown.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("ForgotPassword-ButtonPasswordClicked", Ex.ToString());
            }
        }
    }
}
