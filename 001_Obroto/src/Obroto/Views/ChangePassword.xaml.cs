/*
 * Handles a password-change page on which the user enters the old, new and confirmation passwords
 * and taps save. The save handler checks the fields locally in a fixed order: all three are
 * non-empty, the old one matches App.UserPassword, new equals confirm, and then the
 * Validators.LengthCountTO5 check passes. It stops at the first failure with an alert. Only after
 * every check passes does it check connectivity and call ObrotoServices.ChangePassword. On success
 * it stores the new password in App.UserPassword.
 */
using System;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Services;
using Obroto.Utility;
using Newtonsoft.Json;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        public ChangePassword()
        {
            InitializeComponent();
            // Sets the back-button text shown on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
        }
        /// <summary>
        /// async void handler, so exceptions are caught inside it; nothing awaits it.
        /// </summary>
        private async void ButtonSaveClicked(object sender, EventArgs e)
        {
            try
            {
              
                if (String.IsNullOrEmpty(txOldPwd.Text))
                {
                    await DisplayAlert("Validation Error", "Please enter old password.", "Cancel");
                    return;
                }
                if (String.IsNullOrEmpty(txNewPwd.Text))
                {
                    await DisplayAlert("Validation Error", "Please enter new password", "Cancel");
                    return;
                }

                if (String.IsNullOrEmpty(txConfirmPwd.Text))
                {
                    await DisplayAlert("Validation Error", "Please enter confirm password", "Cancel");
                    return;
                }

                // The old password is checked against the locally held App.UserPassword, so a
                // wrong password never reaches the server.
                if (App.UserPassword != txOldPwd.Text.Trim())
                {
                    await DisplayAlert("Alert", "Your current password is incorrect.", "Cancel");
                    return;
                }
                if (txNewPwd.Text != txConfirmPwd.Text)
                {
                    await DisplayAlert("Alert", "Password and Confirm Password must be the same", "Cancel");
                    return;
                }
                // When this check returns false, the minimum-length alert is shown instead of
                // calling the service.
                if (Validators.LengthCountTO5(txNewPwd.Text.Trim()))
                {
                    string CurrentPwd = txOldPwd.Text;
                    string Newpwd = txNewPwd.Text;
                    int TherapistID = App.TherapistId;
                    // The spinner is shown before the connectivity check, so both the online and
                    // offline branches must hide it.
                    UserDialogs.Instance.ShowLoading("Loading...");
                    if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                    {
                        ObrotoServices objChangePassword = new ObrotoServices();
                        WebServiceResponseResult _objChangePassword = await objChangePassword.ChangePassword(CurrentPwd,Newpwd,TherapistID);
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        if (_objChangePassword.responseCode == ResponseResultCode.OK)
                        {
                            txOldPwd.Text = txNewPwd.Text = txConfirmPwd.Text = "";
                            // Keeps App.UserPassword in step with the server, so the next change
                            // on this page compares against the new password.
                            App.UserPassword = Newpwd;
                            SharedUtility.ShowSuccess("Password has been changed successfully.");
                        }
                        else
                        {
                            // On a non-OK code, responseData is parsed as a ResponseErrorResult
                            // and its Message is shown to the user.
                            SharedUtility.ShowError(JsonConvert.DeserializeObject<ResponseErrorResult>(_objChangePassword.responseData).Message);
                        }
                    }
                    else
                    {
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Alert", "Password should be at least 5 Characters", "Cancel");
                }
            }
            catch (Exception ex)
            {
                // Hides the spinner in case the exception was thrown after ShowLoading, for
                // example during the service call or JSON parsing.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("ChangePassword-buttonSaveClicked", "Device Type:" + Device.RuntimePlatform + "<br>" + ex.Message);
            }
        }
    }
}
