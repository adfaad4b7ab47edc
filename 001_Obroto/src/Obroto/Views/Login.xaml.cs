/*
 * Handles sign-in on the login page. It validates the typed email and password, sends them to the
 * login service, and on success copies the returned profile into static App fields and a saved
 * session. It then replaces Application.Current.MainPage with a page chosen by the profile status.
 * The constructor prefills the email from the saved session and shows the PIN-login link only when
 * a stored PIN record has its flag set. A zero therapist id or status 2 or 7 ends in the same
 * incorrect-credentials message, and thrown exceptions are reported through SharedUtility.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Obroto.Models;
using Obroto.Services;
using System.IO;
using Obroto.Utility;
using Newtonsoft.Json;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        /// <summary>
        /// Wires the page up before it is shown. The forgot-password link and the PIN link push
        /// pages onto the current navigation stack, so the user can come back to this page from
        /// either of them.
        /// </summary>
        public Login()
        {
            InitializeComponent();
            // The navigation bar is hidden on this page, and the empty back-button title applies
            // to pages pushed from here.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
            // Must run after InitializeComponent, because it writes into txEmail.
            RememberMe();

            lbForgotPassword.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () => {
                    await Navigation.PushAsync(new ForgotPassword());
                })
            });


            // The PIN record is read by blocking on the task's Result. A null record, or one with
            // IsPinSet false, leaves the link hidden and gives it no tap handler.
            LDPinEntity lDPin = App.Database.GetPin().Result;
            if (lDPin != null)
            {
                if (lDPin.IsPinSet == true)
                {
                    lbLoginWithPin.IsVisible = true;

                    lbLoginWithPin.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = new Command(async () => {
                            await Navigation.PushAsync(new LoginPin());
                        })
                    });
                }
            }

        }


        /// <summary>
        /// Each failed input check shows an alert and ends the handler without calling the service.
        /// The loading indicator is shown only once both fields pass.
        /// </summary>
        async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                string UserName =string.Empty;
                string UserPassword = string.Empty;
                var blResult = false;

                UserName = txEmail.Text;
                UserPassword = txPassword.Text;
                if (string.IsNullOrWhiteSpace(UserName))
                {
                    await DisplayAlert("Validation Error", "Email required.", "Ok");
                }
                else
                {
                    // Returns early, unlike the other two checks, which end through their else
                    // branches.
                    if (Validators.Email(UserName) == false)
                    {
                        await DisplayAlert("Validation Error", "Valid email required.", "Ok");
                        return;
                    }

                    if (String.IsNullOrWhiteSpace(UserPassword))
                    {
                        await DisplayAlert("Validation Error", "Password required.", "Ok");
                    }
                    else
                    {
                        // Every path from here to the end of the handler hides this indicator
                        // before leaving, including the exception handler.
                        SharedUtility.ShowLoading("Loading...");
                        // Set before the service call, so it keeps the typed email even when the
                        // login fails.
                        App.UserName = UserName;

                        ObrotoServices service = new ObrotoServices();

                        var WebServiceResponse = await service.Login(UserName, UserPassword);
                        // Only an OK response body is parsed as LoginUser. Any other code is
                        // parsed as ResponseErrorResult.
                        if (WebServiceResponse.responseCode == ResponseResultCode.OK)
                        {
                            var responseData = JsonConvert.DeserializeObject<LoginUser>(WebServiceResponse.responseData);
                            // A TherapistId of 0 is treated as a failed login: blResult stays
                            // false and the generic error below is shown.
                            if (responseData.TherapistId!=0)
                            {
                                // Status 2 or 7 is handled the same way as a zero id, so no App
                                // state or session is written.
                                if (responseData.ProfileStatus != 2 && responseData.ProfileStatus != 7)
                                {
                                    blResult = true;
                                    App.TherapistId = responseData.TherapistId;
                                    App.UserType = responseData.IsAssistant;
                                    App.UserPassword = UserPassword;
                                    App.Directory = responseData.Directory;
                                    App.ClientId = responseData.ClientId;
                                    App.TherapistName = $"{responseData.FirstName} {responseData.LastName}";
                                    App.PackageTypeId = responseData.PackageTypeId;
                                    App.ProfilePhotoUrl = responseData.ProfilePhotoUrl;
                                    App.RateCount = responseData.RateCount;

                                    // The session stores the email, the literal "Y" in place of
                                    // the password, and the therapist id. RememberMe reads this
                                    // record back to prefill the email.
                                    SaveSession dt = new SaveSession();
                                    SessionEntity session = new SessionEntity();
                                    session.UserName = App.UserName;
                                    session.Password = "Y";
                                    session.TherapistId = App.TherapistId;
                                    await dt.SaveSessionData(session);

                                    
                                    // Picks the next page by status. For example, status 8 with
                                    // DocumentTempCount 3 opens the upload list, while status 8
                                    // with a count of 0 shows the Thankyou page. Any status not
                                    // named here, such as 6, reaches the final branch and opens
                                    // MainPage.
                                    if (responseData.ProfileStatus ==0)
                                    {
                                        SharedUtility.HideLoading();
                                        Application.Current.MainPage = new NavigationPage (new SignUpProfile());
                                    }
                                    else if (responseData.ProfileStatus == 1)
                                    {
                                        SharedUtility.HideLoading();
                                        Application.Current.MainPage = new NavigationPage(new SignUpCertificateUploadList());
                                    }
                                    else if (responseData.ProfileStatus == 8)
                                    {
                                        SharedUtility.HideLoading();
                                        if (responseData.DocumentTempCount>0) {
                                            Application.Current.MainPage = new NavigationPage(new SignUpCertificateUploadList());
                                        }
                                        else
                                        {
                                            Application.Current.MainPage = new Thankyou("Document Submitted", "", "We will verify these documents and notify you via email.");
                                        }
                                    }
                                    else if (responseData.ProfileStatus == 3)
                                    {
                                        SharedUtility.HideLoading();
                                        Application.Current.MainPage = new Thankyou("Application Submitted", "", "We will notify you as soon as contract is uploaded.");
                                    }
                                    else if (responseData.ProfileStatus == 4)
                                    {
                                        SharedUtility.HideLoading();
                                        Application.Current.MainPage = new NavigationPage(new SignUpContractSigning());
                                    }
                                    else if (responseData.ProfileStatus == 5)
                                    {
                                        SharedUtility.HideLoading();
                                        Application.Current.MainPage = new Thankyou("Contract Submitted", "", "We will notify you as soon as your account is activated.");
                                    }
                                    else
                                    {
                                        // Device details are sent only when DeviceId is non-empty.
                                        // The type is "A" on Android and "O" on every other
                                        // platform.
                                        if (!string.IsNullOrEmpty(App.DeviceId))
                                        {
                                            var deviceType = "O";//O=IOS,A=Android
                                            if (Device.RuntimePlatform == Device.Android)
                                            {
                                                deviceType = "A";
                                            }
                                            await service.SendNotificationData(App.TherapistId, App.DeviceId, deviceType);
                                        }

                                        // If the stored PIN belongs to another therapist, it is
                                        // reassigned to the current one with its flag cleared and
                                        // passcode emptied. The PIN link then stays hidden until a
                                        // new PIN is set.
                                        LDPinEntity result = App.Database.GetPin().Result;
                                        if (result != null)
                                        {
                                            if (App.TherapistId != result.TherapistId)
                                            {
                                                result.IsPinSet = false;
                                                result.TherapistId = App.TherapistId;
                                                result.AppPassCode = "";
                                                int i = App.Database.AddUpdatePin(result).Result;
                                            }
                                        }

                                        SharedUtility.HideLoading();
                                        
                                        #region Applozic Signin Code
                                        // The chat login runs only on iOS.
                                        if (Device.RuntimePlatform == Device.iOS)
                                        {
                                            DependencyService.Get<IApplozicServices>().ApplozicChatLogin();
                                        }
                                        #endregion

                                        // Replacing MainPage drops this page from the navigation
                                        // stack, so back navigation cannot return to the login
                                        // page.
                                        Application.Current.MainPage = new MainPage();
                                    }

                                    
                                }
                            }

                            // Reached after an OK response only when the id was zero or the status
                            // was 2 or 7.
                            if (!blResult)
                            {
                                SharedUtility.HideLoading();
                                SharedUtility.ShowError("Incorrect email and/or password. Please try again.", 2500);
                            }
                        }
                        else
                        {
                            // The service's own message is shown for 2500 ms, the same duration as
                            // the generic error.
                            var errorResult = JsonConvert.DeserializeObject<ResponseErrorResult>(WebServiceResponse.responseData);
                            SharedUtility.HideLoading();
                            SharedUtility.ShowError(errorResult.Message, 2500);
                        }

                        
                    }

                }
            }

            catch (Exception ex)
            {
                // The user gets no alert here, only the hidden indicator; the exception text is
                // sent under the "Login-btnNext_Clicked" tag.
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("Login-btnNext_Clicked", ex.ToString());
            }
        }

        /// <summary>
        /// Fills the email field from the stored session. Errors are reported and otherwise
        /// ignored, so the page still opens.
        /// </summary>
        private void RememberMe()
        {
            try
            {
                SaveSession st = new SaveSession();
                SessionEntity session = st.GetSessionData();
                // With no saved session, the email field keeps its XAML default.
                if (session != null)
                {
                    txEmail.Text = session.UserName;
                }
            }

            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("Login-RememberMe", ex.ToString());
            }
        }

        /// <summary>
        /// The push is not awaited, so the handler returns before navigation completes.
        /// </summary>
        void BtnOfflineSignature_Clicked(object sender, System.EventArgs e)
        {
            this.Navigation.PushAsync(new OfflineSignatureListHome());
        }
    }
}
