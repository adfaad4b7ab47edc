/*
 * Gathers the app's shared UI flows: toolbar setup, per-patient action sheets, the order of steps
 * for signature capture, patient status changes sent to the web service, and small helpers for
 * toasts, navigation, maps, calls and web links. Nearly all state lives in static App properties
 * such as TherapistId, PatientId, CurrentPatientTherapistId, UserType, SignatureActionType and
 * SignatureSaved. The methods read these for permission checks and write them to pass state
 * between pages. The signature path runs PatientActions, then PatientSignatureTypeActions, then
 * PatientSignature, then Signature, which records the chosen type and resets SignatureSaved before
 * pushing a pad. CheckSignatureType later consumes that pair to offer the follow-up step. Server
 * calls first test connectivity through ICheckInternet and report exceptions through
 * SendExceptionData.
 */
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using Obroto.Views;
using Obroto.Services;
using Obroto.Models;
using Acr.UserDialogs;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net;
using Plugin.Geolocator;

namespace Obroto.Utility
{
    /// <summary>
    /// Contains only static members plus a nested constants class. Nothing is cached here, so every
    /// call works from the current App properties.
    /// </summary>
    public class SharedUtility
    {
        /// <summary>
        /// Leaves all work to App.SetMainPage. Nothing in this method clears App fields such as
        /// TherapistId or PatientId.
        /// </summary>
        public static void Logout()
        {
            App.SetMainPage();
        }

        /// <summary>
        /// Appends to the page's existing ToolbarItems rather than replacing them, so calling it
        /// twice on one page adds every item twice. FAQ and chat are always added; the to-do list
        /// and map items depend on the flags. isNextWeek is used only as the map page's constructor
        /// argument.
        /// </summary>
        public static void ToolbarTopRight(ContentPage menuPage,bool ShowToDoIcon = true, bool ShowMapIcon = false, int isNextWeek = 0)
        {
            menuPage.ToolbarItems.Add(new ToolbarItem("FAQ", "faq.png", () => {
                menuPage.Navigation.PushAsync(new FAQs());
            }, ToolbarItemOrder.Default, 0));

            menuPage.ToolbarItems.Add(new ToolbarItem("CHAT", "ic_launcher.png", () => {
                // The chat service is looked up through DependencyService on each tap, not when
                // the toolbar is built.
                var manager = DependencyService.Get<IApplozicServices>();
                manager.ApplozicLaunchChat();
            }, ToolbarItemOrder.Default, 0));

            if (ShowToDoIcon)
            {
                menuPage.ToolbarItems.Add(new ToolbarItem("TodoList", "ic_todolist.png", () => {
                    menuPage.Navigation.PushAsync(new TodoList());

                }, ToolbarItemOrder.Default, 0));
            }

            if (ShowMapIcon)
            {
                menuPage.ToolbarItems.Add(new ToolbarItem("TodoMap", "map.png", () => {
                    menuPage.Navigation.PushAsync(new ActivePatientMapView(true, isNextWeek));
                }, ToolbarItemOrder.Default, 0));
            }
        }

        public async static Task PatientActions(ContentPage CallingPage, int PatientStatus)
        {
            // Default list of eight actions, which is kept when UserType is false and the status
            // matches none of the three statuses checked below.
            string[] actions = new string[] { "Edit Patient", "Activate", "Frequencies", "Discharge Patient", "Recertification", "Hospitalized", "Patient Signature", "Confirmed Signatures" };

            // UserType is tested first, so when it is true it overrides every status and leaves
            // only the three signature-related entries.
            if (App.UserType)
                actions = new string[] { "Edit Patient", "Patient Signature", "Confirmed Signatures" };
            else if (PatientStatus == (int)PageEnumeration.PatientStatus.PendingEvaluation)
                actions = new string[] { "Edit Patient", "Frequencies", "Recertification", "Hospitalized", "Patient Signature", "Confirmed Signatures" };
            else if (PatientStatus == (int)PageEnumeration.PatientStatus.PatientActive)
                actions = new string[] { "Edit Patient", "Frequencies", "Discharge Patient", "Recertification", "Hospitalized", "Patient Signature", "Confirmed Signatures" };
            else if (PatientStatus == (int)PageEnumeration.PatientStatus.PatientHospitalized)
                actions = new string[] { "Edit Patient", "Activate", "Discharge Patient", "Patient Signature", "Confirmed Signatures" };

                // The sheet returns the tapped string, "Cancel", or null when dismissed; the last
                // two match no branch below, so nothing runs.
                var actionText = await CallingPage.DisplayActionSheet("Action", "Cancel", null, actions);

                if (actionText == "Edit Patient")
                {
                    await CallingPage.Navigation.PushAsync(new PatientUpdate());
                    
                }
                else if (actionText == "Activate")
                {                   
                    // Activate is async void, so it cannot be awaited here and PatientActions
                    // completes while its confirm dialog may still be open. The same holds for
                    // PatientDischarge, Recertification, Hospitalized and PatientSignature.
                    Activate(CallingPage, App.CurrentPatientTherapistId);
                }                
                else if (actionText == "Frequencies")
                {                    
                    // FrequencyAsync applies its own permission check, so a user who sees this
                    // option may still get the permission error.
                    await FrequencyAsync(CallingPage);
                }
                else if (actionText == "Discharge Patient")
                {
                    PatientDischarge(CallingPage);
                }
                else if (actionText == "Recertification")
                {
                    Recertification(CallingPage);
                }
                else if (actionText == "Hospitalized")
                {
                    Hospitalized(CallingPage, App.CurrentPatientTherapistId);
                }
                else if (actionText == "Patient Signature")
                {
                    // When UserType is true the type sheet is skipped and "Regular" is stored
                    // directly, because PatientSignature does not ask for a type.
                    if (App.UserType)
                    {
                        App.SignatureActionType = "Regular";
                        PatientSignature(CallingPage);
                    }
                    else if (PatientStatus == (int)PageEnumeration.PatientStatus.PendingEvaluation)
                    {
                        // Only pending-evaluation patients get the server check. If the device is
                        // offline, CheckPatientSignature shows its alert and returns false, so the
                        // flow still reaches the type sheet.
                        bool hasEvalSignature = await CheckPatientSignature(CallingPage);
                        if (hasEvalSignature)
                        {
                            // Example: a pending-evaluation patient whose eval signature exists
                            // gets this prompt; "Yes" opens the frequency page through the
                            // permission check, and "No" still lets the user pick another
                            // signature type.
                            bool flagFrequency = await CallingPage.DisplayAlert("Confirm", "Oops! You already submitted a signature page for the eval. We need you to submit a frequency for approval. Do this now?", "Yes", "No");
                            if (flagFrequency)
                            {
                                await FrequencyAsync(CallingPage);
                            }
                            else
                            {
                                await PatientSignatureTypeActions(CallingPage);
                            }
                        }
                        else
                        {
                            await PatientSignatureTypeActions(CallingPage);
                        }
                    }
                    else
                    {
                        await PatientSignatureTypeActions(CallingPage);
                    }
                }

            else if (actionText == "Confirmed Signatures")
            {
                await CallingPage.Navigation.PushAsync(new SignatureList());
            }

            else if (actionText == "Home Exercises")
            {
                await CallingPage.Navigation.PushAsync(new PatientExerciseList());
            }
        }

        public async static Task PatientSignatureTypeActions(ContentPage CallingPage)
        {
            // Precondition: CallingPage must be a PatientDetailView, because the cast throws
            // InvalidCastException for any other page type. The patient status is read from that
            // view's view model, not from the status passed to PatientActions.
            PatientDetailView patientDetailView = (PatientDetailView)CallingPage;
            PatientDetailEntity patientDetail = patientDetailView._PatientDetailViewModel.PatientDetail;

            string[] actions = new string[] {"Regular", "Re-Eval", "Re-Eval with ROC", "Discharge", "Discharge OASIS" };
            // Pending-evaluation patients get the evaluation types in place of the re-eval types.
            // Every other status keeps the default five.
            if( patientDetail.PatientStatus == (int)PageEnumeration.PatientStatus.PendingEvaluation)
                actions = new string[] { "Evaluation", "Evaluation with SOC", "Regular", "Discharge", "Discharge OASIS" };

            var actionText = await CallingPage.DisplayActionSheet("Select Signature Type", "Cancel", null, actions);

            // Cancel or dismissal leaves SignatureActionType as it was and opens no pad.
            if (actionText != null && actionText != "Cancel")
            {
                // Stored globally so that CheckSignatureType can read it again after the pad page
                // has closed.
                App.SignatureActionType = actionText;
                PatientSignature(CallingPage);
            }
        }

        /// <summary>
        /// Runs only when a signature type is stored, and resets the type and the saved flag on
        /// every path through the if/else chain. Example: type "Re-Eval" with SignatureSaved false
        /// skips the re-eval block, fails both discharge tests and reaches the final else, so the
        /// state is cleared without a prompt. Example: "Evaluation" with SignatureSaved true clears
        /// the state inside its block, so the later tests see an empty type and the final else
        /// clears it again with no effect.
        /// </summary>
        public async static void CheckSignatureType(ContentPage CallingPage)
        {
            try
            {
                if (!String.IsNullOrEmpty(App.SignatureActionType))
                {
                    // Both evaluation types share one follow-up, a prompt to submit a frequency.
                    if(App.SignatureActionType == "Evaluation" || App.SignatureActionType == "Evaluation with SOC")
                    {
                        if (App.SignatureSaved)
                        {
                            // State is cleared before the dialog is awaited, so the checks further
                            // down see an empty type and cannot start a second prompt for the same
                            // save.
                            App.SignatureActionType = "";
                            App.SignatureSaved = false;
                            var isOK = await CallingPage.DisplayAlert("Confirm", "Patient needs a frequency to be approved before the next visit. Do this now?", "Yes", "No");
                            if (isOK)
                            {
                                await CallingPage.Navigation.PushAsync(new FrequencyDetail());
                            }
                        }
                    }
                    if(App.SignatureActionType == "Re-Eval" || App.SignatureActionType == "Re-Eval with ROC")
                    {
                        if (App.SignatureSaved)
                        {
                            App.SignatureActionType = "";
                            App.SignatureSaved = false;
                            // The message is empty; the accept button "Continue with same freq."
                            // returns true, so only "Enter New Frequency" opens FrequencyDetail.
                            var isOK = await CallingPage.DisplayAlert("Confirm", "", "Continue with same freq.", "Enter New Frequency");
                            if (!isOK)
                            {
                                await CallingPage.Navigation.PushAsync(new FrequencyDetail());
                            }
                        }
                    }
                    // Discharge needs SignatureSaved as well; an unsaved discharge falls to the
                    // final else and is only cleared.
                    if (App.SignatureActionType == "Discharge" && App.SignatureSaved)
                    {
                        App.SignatureActionType = "";
                        App.SignatureSaved = false;
                        var isOK = await CallingPage.DisplayAlert("Confirm", "Discharge Patient Now?", "Yes", "No");
                        if (isOK)
                        {
                            // PatientDischarge applies its own permission check before opening the
                            // discharge comment page.
                            PatientDischarge(CallingPage);
                        }
                    }
                    else if (App.SignatureActionType == "Discharge OASIS" && App.SignatureSaved)
                    {
                        App.SignatureActionType = "";
                        App.SignatureSaved = false;
                        var isOK = await CallingPage.DisplayAlert("Confirm", "Discharge Patient Now?", "Yes", "No");
                        if (isOK)
                        {
                            PatientDischarge(CallingPage);
                        }
                    }
                    else
                    {
                        // Final reset for every other case, including types such as "Regular" that
                        // have no follow-up step.
                        App.SignatureActionType = "";
                        App.SignatureSaved = false;
                    }
                }
                
            }
            catch (Exception ex)
            {
                // The method is async void, so this catch is the only place its exceptions are
                // handled; they are logged, and nothing is shown to the user.
                SendExceptionData("SharedUtility-CheckSignatureType", ex.ToString());
            }
        }
        
        /// <summary>
        /// Adds one toolbar item whose tap opens the settings sheet; showProfile is captured and
        /// passed on at tap time.
        /// </summary>
        public static void TopRightSignUpActionBar(ContentPage menuPage, bool showProfile)
        {
            menuPage.ToolbarItems.Add(new ToolbarItem("SignUpActionBar", "ic_more_vert_white.png", () => {
                SignUpActionBar(menuPage, showProfile);
            }, ToolbarItemOrder.Default, 0));
        }

        public async static void SignUpActionBar(ContentPage CallingPage,bool showProfile)
        {
            // The sheet's order is fixed: Change Password, then Profile when showProfile is true,
            // then Sign Out.
            List<string> actions = new List<string>() { "Change Password" };
            if (showProfile)
                actions.Add("Profile");
            actions.Add("Sign Out");            

            var actionText = await CallingPage.DisplayActionSheet("SETTINGS", "Cancel", null, actions.ToArray());

            if (actionText == "Change Password")
            {
                await CallingPage.Navigation.PushAsync(new ChangePassword());
            }
            else if (actionText == "Profile")
            {
                await CallingPage.Navigation.PushAsync(new SignUpProfile());
            }            
            else if (actionText == "Sign Out")
            {
                // Signing out calls only Logout, so the result depends entirely on
                // App.SetMainPage.
                SharedUtility.Logout();
            }
        }
        
        /// <summary>
        /// Permission rule used across this class: UserType must be false and the open patient's
        /// therapist must be the signed-in therapist. Example: TherapistId 12 with
        /// CurrentPatientTherapistId 15 shows the error toast for 2500 ms and navigates nowhere.
        /// </summary>
        public async static Task FrequencyAsync(ContentPage CallingPage)
        {
            if ( !(App.UserType == true) && App.CurrentPatientTherapistId == App.TherapistId )
                await CallingPage.Navigation.PushAsync(new FrequencyDetail());
            else
                ShowError("You do not have permission.", 2500);
        }

        /// <summary>
        /// Same rule as FrequencyAsync, but the patient's therapist id is passed in rather than
        /// read from App.CurrentPatientTherapistId.
        /// </summary>
        public async static Task OfflineFrequencyAsync(ContentPage CallingPage, int currentPatientTherapistId)
        {
            if (!(App.UserType == true) && currentPatientTherapistId == App.TherapistId)
                await CallingPage.Navigation.PushAsync(new FrequencyDetail());
            else
                ShowError("You do not have permission.", 2500);
        }

        /// <summary>
        /// PushAsync is not awaited, so this method returns before navigation finishes. The page
        /// receives the Discharge update type as an int.
        /// </summary>
        public static void PatientDischarge(ContentPage CallingPage)
        {
            if ( !(App.UserType == true) && App.CurrentPatientTherapistId == App.TherapistId)
                CallingPage.Navigation.PushAsync(new PatientUpdateComment((int)PageEnumeration.PatientUpdateType.Discharge));
            else
                ShowError("You do not have permission.", 2500);
        }

        /// <summary>
        /// Same as PatientDischarge, but checks the passed therapist id rather than
        /// App.CurrentPatientTherapistId.
        /// </summary>
        public static void OfflinePatientDischarge(ContentPage CallingPage, int currentPatientTherapistId)
        {
            if (!(App.UserType == true) && currentPatientTherapistId == App.TherapistId)
                CallingPage.Navigation.PushAsync(new PatientUpdateComment((int)PageEnumeration.PatientUpdateType.Discharge));
            else
                ShowError("You do not have permission.", 2500);
        }

        /// <summary>
        /// Opens the comment page in Recertification mode. The overload taking a reason string
        /// below is the one that calls the server.
        /// </summary>
        public static void Recertification(ContentPage CallingPage)
        {
            if ( !(App.UserType == true) && App.CurrentPatientTherapistId == App.TherapistId )
                CallingPage.Navigation.PushAsync(new PatientUpdateComment((int)PageEnumeration.PatientUpdateType.Recertification));
            else
                ShowError("You do not have permission.", 2500);
        }

        /// <summary>
        /// Returns false both when the device is offline and when the server reports no signature,
        /// so callers cannot tell the two apart. The offline case also shows an alert before
        /// returning.
        /// </summary>
        public async static Task<bool> CheckPatientSignature(ContentPage CallingPage)
        {
            bool isReturn = false;
            if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
            {
                var webServices = new ObrotoServices();
                isReturn = Convert.ToBoolean(await webServices.CheckPatientSignature(Convert.ToInt32(App.PatientId), App.TherapistId));
            }
            else
            {
                await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
            }
            
            return isReturn;
        }

        /// <summary>
        /// Same as CheckPatientSignature, but the patient id comes from the caller instead of
        /// App.PatientId.
        /// </summary>
        public async static Task<bool> CheckPatientSignatureForOffline(ContentPage CallingPage, int patientId)
        {
            bool isReturn = false;
            if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
            {
                var webServices = new ObrotoServices();
                isReturn = Convert.ToBoolean(await webServices.CheckPatientSignature(patientId, App.TherapistId));
            }
            else
            {
                await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
            }

            return isReturn;
        }


        /// <summary>
        /// Checks that the therapist has a saved signature before any patient signature is taken.
        /// If not, it offers the therapist pad; otherwise it opens the patient pad.
        /// </summary>
        public async static void PatientSignature(ContentPage CallingPage)
        {
            if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
            {
                // GetCurrentLocation is async void and not awaited, so the location lookup runs
                // while the signature is fetched and may finish after the pad opens.
                GetCurrentLocation();
                // Assumed missing until proven otherwise: a non-OK response or an empty
                // SignaturePhoto both lead to the update prompt.
                Boolean signatureMissing = true;

                ObrotoServices webServices = new ObrotoServices();
                WebServiceResponseResult ResponseResult = await webServices.GetSignature(App.TherapistId);

                if (ResponseResult.responseCode == ResponseResultCode.OK)
                {
                    TherapistSignatureInfoEntity signatureInfo = JsonConvert.DeserializeObject<TherapistSignatureInfoEntity>(ResponseResult.responseData);
                    if (!String.IsNullOrEmpty(signatureInfo.SignaturePhoto))
                    {
                        signatureMissing = false;
                    }
                }

                if (signatureMissing)
                {
                    var actionText = await CallingPage.DisplayActionSheet("Please update your signature to proceed.", "Cancel", null, new string[] { "Update Signature" });
                    if (actionText == "Update Signature")
                    {
                        // After the therapist pad is pushed this method ends; it does not go on to
                        // open the patient pad.
                        await Signature(CallingPage, true);
                    }
                }
                else
                {               
                    await Signature(CallingPage, false);
                }
            }
            else
            {
                await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
            }
        }

        /// <summary>
        /// Confirm-then-call flow: permission check, confirmation, loading overlay, connectivity
        /// check, then the server call. Success means a non-empty response string.
        /// </summary>
        public async static void Activate(ContentPage CallingPage, int currentPatientTherapistId)
        {
            try
            {
                if( !(App.UserType == true) && currentPatientTherapistId == App.TherapistId )
                {
                    var isOK = await CallingPage.DisplayAlert("Confirm", "Are you sure you want to update the patient status to active?", "Yes", "No");
                    if (isOK)
                    {
                        ShowLoading("Loading...");
                        if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                        {
                            ObrotoServices webServices = new ObrotoServices();
                            string ResponseResult = await webServices.PatientActivated(App.PatientId, App.TherapistId);
                            // The overlay is hidden before the result is inspected, so the success
                            // or error toast is not covered by it.
                            HideLoading();

                            if (!string.IsNullOrEmpty(ResponseResult))
                            {
                                ShowSuccess("Patient has been successfully moved from Hospitalized.", 2500);
                                // On success the whole navigation stack is popped back to its root
                                // page.
                                await CallingPage.Navigation.PopToRootAsync();
                            }
                            else
                            {
                                HideLoading();
                                ShowError("Communication error, please try after some time.", 2500);
                            }
                        }
                        else
                        {
                            HideLoading();
                            await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                        }
                    }
                }
                else
                    ShowError("You do not have permission.", 2500);
            }
            catch (Exception ex)
            {
                // An exception may be thrown while the overlay is still up, so it is hidden here
                // before the error toast.
                HideLoading();
                ShowError("Communication error, please try after some time.", 2500);
                SendExceptionData("ButtonClicked-Activate", ex.ToString());
            }
        }
        
        /// <summary>
        /// Sends the discharge with the reason given by the caller. No permission check or
        /// confirmation happens here, so both must come before this call.
        /// </summary>
        public async static void Discharged(ContentPage CallingPage, string dischargeReason)
        {
            try
            {
                // The overlay is shown before the connectivity check, which is why the offline
                // branch also hides it.
                ShowLoading("Loading...");
                if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    ObrotoServices webServices = new ObrotoServices();
                    string ResponseResult = await webServices.PatientDischarge(App.PatientId, App.TherapistId, dischargeReason);
                    HideLoading();

                    if (!string.IsNullOrEmpty(ResponseResult))
                    {
                        ShowSuccess("Patient has been discharged successfully.", 2500);
                        await CallingPage.Navigation.PopToRootAsync();
                    }
                    else
                    {
                        ShowError("Communication error, please try after some time.", 2500);
                    }
                }
                else
                {
                    HideLoading();
                    await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
            }
            catch (Exception ex)
            {
                HideLoading();
                ShowError("Communication error, please try after some time.", 2500);
                SendExceptionData("ButtonClicked-Discharged", ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as Activate, but a successful update shows a toast and stays on the current
        /// page instead of popping to root.
        /// </summary>
        public async static void Hospitalized(ContentPage CallingPage, int currentPatientTherapistId)
        {
            try
            {
                if (!(App.UserType == true) && currentPatientTherapistId == App.TherapistId)
                {
                    var isOK = await CallingPage.DisplayAlert("Confirm", "Are you sure you want to update the patient status to hospitalized?", "Yes", "No");
                    if (isOK)
                    {
                        ShowLoading("Loading...");
                        if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                        {
                            ObrotoServices webServices = new ObrotoServices();
                            string responseResult = await webServices.PatientHospitalized(App.PatientId, App.TherapistId);
                            HideLoading();

                            if (!string.IsNullOrEmpty(responseResult))
                            {
                                ShowSuccess("Patient Status has been successfully updated to hospitalized.", 2500);
                            }
                            else
                            {
                                ShowError("Communication error, please try after some time.", 2500);
                            }
                        }
                        else
                        {
                            HideLoading();
                            await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                        }
                    }
                }
                else
                    ShowError("You do not have permission.", 2500);
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged here, not the full ex.ToString() that some other
                // handlers send.
                SendExceptionData("ButtonClicked-ButtonHospitalizedClicked", ex.Message);
            }
        }

        /// <summary>
        /// Sends the recertification, then updates the cached care start date and replaces the
        /// current page with FrequencyDetail. Only a non-empty response counts as success.
        /// </summary>
        public async static void Recertification(ContentPage CallingPage, string recertificationReason)
        {
            try
            {
                ShowLoading("Loading...");
                if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    ObrotoServices webServices = new ObrotoServices();
                    string responseResult = await webServices.PatientRecertification(App.PatientId, App.TherapistId, recertificationReason);
                    HideLoading();

                    if (!string.IsNullOrEmpty(responseResult))
                    {
                        ShowSuccess("Certificate period date has been extended successfully.", 2500);
                        // Keeps the 2500 ms success toast up for two seconds before the care date
                        // work and page swap begin.
                        await Task.Delay(2000);
                        try
                        {
                            // An empty CareStartDate is left unchanged. A value that parses as a
                            // date moves forward by 60 days and is formatted again through
                            // DataFormat.DateToString.
                            if(!String.IsNullOrEmpty( App.CareStartDate))
                            {
                                DateTime careStartDate;
                                if (DateTime.TryParse(App.CareStartDate, out careStartDate))
                                {
                                    App.CareStartDate = DataFormat.DateToString(careStartDate.AddDays(60).ToString());
                                }
                                else
                                {
                                    // Reached when the cached value does not parse, for example
                                    // one already written below with its "SOC: " or "ROC: "
                                    // prefix. The date is then rebuilt from fresh patient detail
                                    // instead.
                                    WebServiceResponseResult objWebServiceResponseResult = await webServices.PatientDetail(App.PatientId);

                                    if (objWebServiceResponseResult.responseCode == ResponseResultCode.OK)
                                    {
                                        PatientDetailEntity data = JsonConvert.DeserializeObject<PatientDetailEntity>(objWebServiceResponseResult.responseData);
                                        // The prefix is "ROC: " when the patient has an ROCDate
                                        // and "SOC: " otherwise, followed by the formatted
                                        // CareStartDate.
                                        App.CareStartDate = (string.IsNullOrEmpty(data.ROCDate) ? "SOC: " : "ROC: ") + DataFormat.DateToString(data.CareStartDate);
                                    }
                                }
                            }
                            
                        }
                        catch(Exception ex)
                        {
                            // A failure while updating the date is logged and does not stop the
                            // navigation that follows.
                            SendExceptionData("ButtonClicked-Recertification-CareStartDate", ex.Message);
                        }

                        // FrequencyDetail is inserted beneath the current page before it is
                        // popped, so the current page is replaced in place. Back navigation then
                        // skips it.
                        Page page = new FrequencyDetail();
                        CallingPage.Navigation.InsertPageBefore(page, CallingPage);
                        await CallingPage.Navigation.PopAsync().ConfigureAwait(false);
                    }
                    else
                    {
                        ShowError("Communication error, please try after some time.", 2500);
                    }
                }
                else
                {
                    HideLoading();
                    await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
            }
            catch (Exception ex)
            {
                SendExceptionData("ButtonClicked-Recertification", ex.Message);
            }
        }

        /// <summary>
        /// Sends the non-admit reason with the patient id converted to int. Any non-null, non-empty
        /// response is treated as success and pops to the root page.
        /// </summary>
        public async static void NonAdmit(ContentPage CallingPage, string nonAdmitReason)
        {
            try
            {
                ShowLoading("Loading...");
                if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    ObrotoServices webServices = new ObrotoServices();
                    var ResponseResult = await webServices.PatientNonAdmit(Convert.ToInt32(App.PatientId), nonAdmitReason);
                    HideLoading();

                    if (ResponseResult != null && ResponseResult != "")
                    {
                        ShowSuccess("Patient has been deleted successfully.", 2500);
                        await CallingPage.Navigation.PopToRootAsync();
                    }
                    else
                    {
                        ShowError("Communication error, please try after some time.", 2500);
                    }
                }
                else
                {
                    HideLoading();
                    await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
            }
            catch (Exception ex)
            {
                SendExceptionData("ButtonClicked-NonAdmit", ex.Message);
            }
        }

        /// <summary>
        /// Permission here requires only that UserType is false; unlike the other status actions,
        /// the patient's therapist is not compared.
        /// </summary>
        public async static void TaskCompleted(ContentPage CallingPage)
        {
            try
            {
                if (!(App.UserType == true))
                {
                    var isOK = await CallingPage.DisplayAlert("Confirm", "Are you sure you want to mark the frequency as Task Completed?", "Yes", "No");
                    if (isOK)
                    {
                        ShowLoading("Loading...");
                        if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                        {
                            ObrotoServices webServices = new ObrotoServices();
                            // Unlike the string-returning calls above, success is judged by the
                            // response code of a WebServiceResponseResult.
                            WebServiceResponseResult ResponseResult = await webServices.FrequencyTaskComplete(App.PatientId, (int)PageEnumeration.FrequencyStatus.TaskCompleteState,App.TherapistId);
                            HideLoading();

                            if (ResponseResult.responseCode == ResponseResultCode.OK)
                            {
                                ShowSuccess("Frequency info status has been successfully updated to Task Completed.", 2500);
                                await CallingPage.Navigation.PushAsync(new PatientInsuranceApprovalList());
                            }
                            else
                            {
                                // Error
                                ResponseErrorResult data = JsonConvert.DeserializeObject<ResponseErrorResult>(ResponseResult.responseData);
                                // On a non-OK code the body is read as a ResponseErrorResult and
                                // its Message is shown. If deserializing fails, the catch below
                                // only logs the error, and the overlay is already hidden.
                                ShowError(data.Message, 2500);
                            }
                        }
                        else
                        {
                            HideLoading();
                            await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                        }
                    }
                }
                else
                    ShowError("You do not have permission.", 2500);
            }
            catch (Exception ex)
            {
                SendExceptionData("ButtonClicked-TaskCompleted", ex.Message);
            }
        }

        /// <summary>
        /// Prepares shared state for the pad pages: App.CallingPage holds the page to return to,
        /// SignatureType names which pad is active, and SignatureSaved is reset so
        /// CheckSignatureType responds only to a save made after this point.
        /// </summary>
        public async static Task Signature(ContentPage CallingPage, bool isTherapistSignature)
        {
            try
            {
                App.CallingPage = CallingPage;
                App.SignatureType = "TherapistSignature";
                App.SignatureSaved = false;
                if (isTherapistSignature)
                {
                    await CallingPage.Navigation.PushAsync(new TherapistSignaturePad(false));
                }
                else
                {
                    // SignatureType starts as "TherapistSignature" and is overwritten only on the
                    // patient branch, using the exact spelling stored here.
                    App.SignatureType = "PatientSiganture";
                    await CallingPage.Navigation.PushAsync(new PatientSignaturePad());
                }
            }
            catch(Exception ex)
            {
                SendExceptionData("SharedUtility-Signature", ex.ToString());
                HideLoading();
            }
        }

        /// <summary>
        /// Writes App.CurrentLatitude and App.CurrentLongitude on success, or a message in
        /// App.LocationErrorComment otherwise. A success does not clear an earlier error message,
        /// and a failure leaves older coordinates in place.
        /// </summary>
        public static async void GetCurrentLocation()
        {
            try
            {
                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 100;

                if (locator.IsGeolocationAvailable && locator.IsGeolocationEnabled)
                {
                    // Waits up to 50 seconds for a fix; a timeout or permission failure lands in
                    // the catch below, and its message becomes the location error.
                    var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(50));
                    if (position != null)
                    {
                        App.CurrentLatitude = position.Latitude;
                        App.CurrentLongitude = position.Longitude;
                    }
                    else
                    {
                        App.LocationErrorComment = "Unable to get location.";
                    }
                }
                else
                {
                    App.LocationErrorComment = "Location is not enabled";
                }
            }
            catch(Exception ex)
            {
                App.LocationErrorComment = ex.Message;
            }
        }

        /// <summary>
        /// The page id is stored in App.PatientListPageId before Redirect builds the new main page.
        /// </summary>
        public static void SetAndRedirect(int PageId)
        {
            App.PatientListPageId = PageId;
            Redirect(PageId);
        }

        /// <summary>
        /// Builds an error report and hands it to EmailManager. The title gets the
        /// Constants.WebVersion prefix, and the body gets therapist id, therapist name, platform
        /// and a fixed version string, separated by "&lt;br&gt;" tags.
        /// </summary>
        public async static void SendExceptionData(string ExceptionTitle, string ExceptionMessage)
        {
            string appVersion = "54";
            // Android reports its own fixed version string, and every other platform gets the
            // default.
            if (Device.RuntimePlatform == Device.Android)
                appVersion = "57";
            ExceptionTitle = Constants.WebVersion + ExceptionTitle;
            ExceptionMessage = ExceptionMessage + "<br><br>TherapistId:" + App.TherapistId;
            ExceptionMessage = ExceptionMessage + "<br>Therapist Name:" + App.TherapistName;
            ExceptionMessage = ExceptionMessage + "<br>Device Type: " + Device.RuntimePlatform ;
            ExceptionMessage = ExceptionMessage + "<br>App Version: " + appVersion ;
            await Services.EmailManager.SendExceptionData(ExceptionTitle, ExceptionMessage);
        }



        public static void ShowLoading(string message)
        {
            UserDialogs.Instance.ShowLoading(message);
        }

        public static void HideLoading()
        {
            UserDialogs.Instance.HideLoading();
        }

        public static void ShowSuccess(string message, int timeInMiliSecond = 2500)
        {
            // .Result blocks the calling thread until the icon has loaded, then shows it with the
            // message for the given number of milliseconds.
            var icon = Splat.BitmapLoader.Current.LoadFromResource("success.png", null, null).Result;
            UserDialogs.Instance.ShowImage(icon, message, timeInMiliSecond);
        }

        public static void ShowError(string message, int timeInMiliSecond = 2500)
        {
            // Same as ShowSuccess but with the error icon, loaded through the same blocking
            // .Result call.
            var icon = Splat.BitmapLoader.Current.LoadFromResource("error.png", null, null).Result;
            UserDialogs.Instance.ShowImage(icon, message, timeInMiliSecond);
        }

        public static void Redirect(Object PageId)
        {
            int intPageId;
            // A null id becomes 0 and goes through the same switch as any other value; a
            // non-numeric or out-of-range value makes Convert.ToInt16 throw.
            if (PageId == null)
                intPageId = 0;
            else
                intPageId = Convert.ToInt16(PageId);

            // Every branch that assigns a page wraps it in a new MainPage, replacing the whole
            // navigation root. Several list ids share PatientList.
            switch (intPageId)
            {
                case (int)PageEnumeration.ListPageId.NewPatientRequested:
                    Application.Current.MainPage = new MainPage(new NewPatientRequested());
                    break;
                case (int)PageEnumeration.ListPageId.PendingEvaluation:
                    Application.Current.MainPage = new MainPage(new PatientList());
                    break;
                case (int)PageEnumeration.ListPageId.PatientActive:
                    Application.Current.MainPage = new MainPage(new PatientList());
                    break;
                case (int)PageEnumeration.ListPageId.PatientHospitalized:
                    Application.Current.MainPage = new MainPage(new PatientList());
                    break;
                case (int)PageEnumeration.ListPageId.PatientMissedVisitLastWeek:
                    Application.Current.MainPage = new MainPage(new MissedVisitReport());
                    break;
                case (int)PageEnumeration.ListPageId.PatientFrequencyEnding:
                    Application.Current.MainPage = new MainPage(new PatientList());
                    break;
                case (int)PageEnumeration.ListPageId.PatientThirtyDayReEval:
                    Application.Current.MainPage = new MainPage(new PatientList());
                    break;
                case (int)PageEnumeration.ListPageId.WeeklyInvoiceCompleted:
                    Application.Current.MainPage = new MainPage(new WeeklyInvoiceCompleted());
                    break;
                case (int)PageEnumeration.ListPageId.SignatureListByWeek:
                    Application.Current.MainPage = new MainPage(new DemoCalendar());
                    break;
                case (int)PageEnumeration.ListPageId.PendingApproval:
                    Application.Current.MainPage = new MainPage(new PatientInsuranceApprovalList());
                    break;
                // TimesheetList and AskQuestion break without assigning, so the current main page
                // stays in place.
                case (int)PageEnumeration.ListPageId.TimesheetList:
                    break;
                case (int)PageEnumeration.ListPageId.AskQuestion:
                    break;

                // Any id not listed, including an unknown one, falls back to the patient list.
                default:
                    Application.Current.MainPage = new MainPage(new PatientList());
                    break;
            }
        }

        /// <summary>
        /// The address is URL-encoded into a platform-specific map URI: a web map query on iOS, a
        /// geo: URI on Android, and a maps URI on Windows Phone. Any other platform matches no case
        /// and nothing opens.
        /// </summary>
        public static void OpenMap(string address)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    Device.OpenUri(
                      new Uri(
                        string.Format("http://maps.google.com/?q={0}", WebUtility.UrlEncode(address))));
                    break;
                case Device.Android:
                    Device.OpenUri(
                        new Uri(
                            string.Format("geo:0,0?q={0}", WebUtility.UrlEncode(address))));
                    break;
                case Device.WinPhone:
                    Device.OpenUri(
                      new Uri(
                        string.Format("bingmaps:?where={0}", Uri.EscapeDataString(address))));
                    break;
            }
        }

        /// <summary>
        /// The user confirms first. If no IDependencyServices implementation is registered, the
        /// confirmed call is skipped without any message.
        /// </summary>
        public async static void OpenPhoneCall(string PhoneNumber, Page PageReferrer)
        {
            var isOK = await PageReferrer.DisplayAlert("Dial a Number", "Call " + PhoneNumber + "?", "Yes", "No");
            if (isOK)
            {
                var dialer = DependencyService.Get<IDependencyServices>();
                if (dialer != null)
                    dialer.PhoneDialer(PhoneNumber);
            }
        }

        /// <summary>
        /// Timesheets are read from App.Directory plus "/patientSigned", and OpenWebURI then adds
        /// the Constants.WebURIPath prefix.
        /// </summary>
        public static void OpenTimesheetURI(string fileName)
        {
            OpenWebURI(fileName, App.Directory + "/patientSigned");
        }


        /// <summary>
        /// documentType "download" selects the documents folder, and every other value, including
        /// null, selects therapist. Example: "download" with "a.pdf" opens WebURIPath +
        /// App.Directory + "/documents/a.pdf".
        /// </summary>
        public static void OpenDocumentURI(string fileName, string documentType)
        {
            string folderName = "therapist";
            if (documentType == "download")
                folderName = "documents";
            folderName = App.Directory + "/" + folderName;
            OpenWebURI(fileName, folderName);
        }

        /// <summary>
        /// WebURIPath must be an absolute URI; the Uri constructor throws UriFormatException
        /// otherwise.
        /// </summary>
        public static void OpenWebURI(string WebURIPath)
        {
            Device.OpenUri(
                        new Uri(WebURIPath));
        }

        /// <summary>
        /// Reports that notifications were seen, using device code "A" on Android and "O" on every
        /// other platform. It is async void without try/catch, so a failure in the call is not
        /// logged through SendExceptionData.
        /// </summary>
        public async static void NotificationViewed()
        {
            string deviceType = "O";
            if (Device.RuntimePlatform == Device.Android)
                deviceType = "A";
            
            ObrotoServices webServices = new ObrotoServices();
            await webServices.NotificationViewed(App.TherapistId,deviceType,App.DeviceId);
        }

        /// <summary>
        /// Joins the parts by plain concatenation with no encoding, so a fileName with spaces or
        /// reserved characters reaches the Uri constructor unchanged.
        /// </summary>
        public static void OpenWebURI(string fileName, string folderName)
        {
            Device.OpenUri(
                        new Uri( Constants.WebURIPath +   folderName + "/" + fileName  ));
        }

        /// <summary>
        /// Maps known extensions, case-insensitively, to "Image", "PDF" or "DOC". Any other
        /// extension comes back lowercased, so ".TXT" returns ".txt". A null argument throws
        /// NullReferenceException at ToLower.
        /// </summary>
        public static string FileType(string fileExtension)
        {
            string fileType = fileExtension.ToLower();
            if (fileType == ".jpg" || fileType == ".png" || fileType == ".gif" || fileType == ".tif" || fileType == ".jpeg")
            {
                fileType = "Image";
            }
            else if (fileType == ".pdf")
            {
                fileType = "PDF";
            }
            else if (fileType == ".doc" || fileType == ".docx")
            {
                fileType = "DOC";
            }
            return fileType;
        }

        /// <summary>
        /// Returns a new list of eight strings, "0" through "7", on each call, so callers may
        /// change it freely.
        /// </summary>
        public static List<string> DayList()
        {
            return new List<string>() { "0", "1", "2", "3", "4", "5", "6", "7" };
        }

        /// <summary>
        /// Returns a new list of nine strings, "1" through "9", on each call.
        /// </summary>
        public static List<string> WeekList()
        {
            return new List<string>() { "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        }

        /// <summary>
        /// Display strings for frequency statuses. The SendBack constant holds the text
        /// "Modification Requested", so comparisons must use that text, not the constant's name.
        /// </summary>
        public class PatientFrequencyStatusCode
        {
            public const string PendingApproval = "Pending Approval";
            public const string SendBack = "Modification Requested";
            public const string Resubmitted = "Resubmitted";
        }
    }
}
