/*
 * Sends a free-text question: the submit handler trims it, requires it to be non-empty and under
 * 500 characters, and checks the connection. It then sends the question through FaqManager and, on
 * success, shows a message and pops back to the previous page.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AskQuestion : ContentPage
    {
        public AskQuestion()
        {
            InitializeComponent();
            // An empty title leaves only the arrow on the back button of pages pushed from here.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        async void ButtonSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                string question = (txQuestion.Text ?? string.Empty).Trim();
                if (string.IsNullOrEmpty(question))
                {
                    await DisplayAlert(ValidationError.Title, ValidationError.AskQuestion, "Ok");
                    return;
                }
                // Checked after trimming, so 499 characters pass and 500 are rejected.
                if (question.Length >= 500)
                {
                    await DisplayAlert(ValidationError.Title, ValidationError.AskQuestionCount, "Ok");
                    return;
                }
                if (!DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                    return;
                }

                SharedUtility.ShowLoading("Loading...");
                var responseData = await FaqManager.AskQuestion(question);
                SharedUtility.HideLoading();
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    SharedUtility.ShowSuccess(MessageSuccess.SubmitAskQuestion, 2500);
                    await Navigation.PopAsync();
                }
                else
                {
                    // If the error body does not give a ResponseErrorResult, reading Message
                    // throws and the catch only reports it, so the user sees no message.
                    SharedUtility.ShowError(JsonConvert.DeserializeObject<ResponseErrorResult>(responseData.responseData).Message, 2500);
                }
            }
            catch (Exception ex)
            {
                SharedUtility.HideLoading();
                // ex.ToString() sends the stack trace along with the message.
                SharedUtility.SendExceptionData("AskQuestion-ButtonSubmit_Clicked", ex.ToString());
            }
        }
    }
}
