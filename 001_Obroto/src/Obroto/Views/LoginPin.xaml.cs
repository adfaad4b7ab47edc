/*
 * Unlocks the app with a PIN stored in the local database instead of a full password login. The
 * Next handler checks the entered PIN against the stored record, then logs in by the stored
 * therapist id and copies the returned profile into static App fields. It then saves a session,
 * registers the device for notifications and replaces the root page. A tapped label leads to the
 * password login page, the PIN entry is cut to four characters as it is typed, and another button
 * opens the offline signature list.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Services;
using Newtonsoft.Json;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPin : ContentPage
    {
        public LoginPin ()
		{
			InitializeComponent ();
            // The navigation bar is hidden and an empty back-button title is set, so pages pushed
            // on top of this one show no back text.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");

            // Tapping the label pushes the password Login page on top of this page rather than
            // replacing it.
            this.lbLoginWithPassword.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async() =>
                {
                    await Navigation.PushAsync(new Login());
                })
            });
        }

        
        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                string UserPassword = string.Empty;
                bool blResult = false;
                // A null Text becomes empty and whitespace is trimmed, so input of spaces alone
                // fails the check below.
                UserPassword = (txPin.Text ?? string.Empty).Trim();

                if (string.IsNullOrWhiteSpace(UserPassword))
                {
                    await DisplayAlert("Validation Error", "Password required.", "Ok");
                    return;
                }

                // From here on every branch, including the catch block, must call HideLoading or
                // the indicator stays on screen.
                SharedUtility.ShowLoading("Loading...");

                // Result blocks until the database read completes; a missing record goes to the
                // incorrect PIN branch.
                LDPinEntity objPin = App.Database.GetPin().Result;

                if (objPin != null)
                {
                    // The PIN is compared exactly to the stored code; the server call that follows
                    // sends only the therapist id, not the PIN.
                    if (objPin.AppPassCode == UserPassword)
                    {
                        ObrotoServices objservice = new ObrotoServices();

                        WebServiceResponseResult objResponse = await objservice.LoginUsingId(objPin.TherapistId);


                        if (objResponse.responseCode == ResponseResultCode.OK)
                        {
                            LoginUser objlogin = JsonConvert.DeserializeObject<LoginUser>(objResponse.responseData);

                            // Success needs a nonzero id and ProfileStatus 6; any other profile
                            // leaves blResult false and falls through to the incorrect PIN message
                            // below.
                            if (objlogin.TherapistId != 0 && objlogin.ProfileStatus == 6)
                            {

                                blResult = true;

                                App.TherapistId = objlogin.TherapistId;
                                App.UserType = objlogin.IsAssistant;
                                App.UserName = objlogin.ContactEmail;
                                App.UserPassword = objlogin.ContactPwd;
                                App.Directory = objlogin.Directory;
                                App.ClientId = objlogin.ClientId;
                                App.TherapistName = string.Format("{0} {1}", objlogin.FirstName, objlogin.LastName);
                                App.PackageTypeId = objlogin.PackageTypeId;
                                App.ProfilePhotoUrl = objlogin.ProfilePhotoUrl;
                                App.RateCount = objlogin.RateCount;

                                SaveSession objSaveSession = new SaveSession();
                                SessionEntity objSession = new SessionEntity();

                                objSession.UserName = App.UserName;
                                // The session stores the marker "Y" in place of the password.
                                objSession.Password = "Y";
                                objSession.TherapistId = App.TherapistId;
                                await objSaveSession.SaveSessionData(objSession);

                                // Notification registration runs only when a device id is known,
                                // sending "A" on Android and "O" on any other platform.
                                if (!String.IsNullOrEmpty(App.DeviceId))
                                {
                                    string deviceType = "O";
                                    if(Device.RuntimePlatform == Device.Android)
                                    {
                                        deviceType = "A";
                                    }
                                    await objservice.SendNotificationData(App.TherapistId, App.DeviceId, deviceType);
                                }

                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    DependencyService.Get<IApplozicServices>().ApplozicChatLogin();
                                }

                                // Setting MainPage replaces the root page, which discards this
                                // page and its navigation stack.
                                SharedUtility.HideLoading();
                                Application.Current.MainPage = new MainPage();
                            }


                            if (!blResult)
                            {
                                SharedUtility.HideLoading();

                                SharedUtility.ShowError("Incorrect PIN, please try again.", 2500);
                             
                            }
                        }
                        else
                        {
                            // A non-OK response is expected to carry an error object whose Message
                            // is shown to the user.
                            ResponseErrorResult objError = JsonConvert.DeserializeObject<ResponseErrorResult>(objResponse.responseData);
                            SharedUtility.HideLoading();
                            SharedUtility.ShowError(objError.Message, 2500);
                            return;
                        }
                    }
                    else
                    {
                        SharedUtility.HideLoading();

                        SharedUtility.ShowError("Incorrect PIN, please try again.", 2500);
                    
                    }
                }
                else
                {
                    SharedUtility.HideLoading();

                    SharedUtility.ShowError("Incorrect PIN, please try again.", 2500);
                 
                }

            }
            catch (Exception ex)
            {
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                // The full exception text is sent under a tag naming this handler.
                SharedUtility.SendExceptionData("Login-btnNext_Clicked", ex.ToString());
            }
        }

        private void txPin_TextChanged(object sender, TextChangedEventArgs e)
        {
            Entry ent = sender as Entry;
            string str = ent.Text.Trim();

            // Input such as "12345" becomes "1234"; setting Text raises this handler again, which
            // then sees four characters and stops.
            if (str.Length > 4)
            {
                ent.Text = str.Substring(0, 4);
            }

        }

        private void BtnOfflineSignature_Clicked(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns before navigation finishes.
            this.Navigation.PushAsync(new OfflineSignatureListHome());
        }
    }
}
