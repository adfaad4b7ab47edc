/*
 * Static helpers for the contract step of sign-up: LoadData reads the therapist's profile detail
 * as contract info, and ExecuteSubmitCommand sends the comment and, on success, makes a thank-you
 * page the app's main page. Both use App.TherapistId, which has to be set first.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Obroto.Views;

namespace Obroto.ViewModels
{
    /// <summary>
    /// Sign-up step 3: the contract uploaded by the admin, and its submission.
    /// </summary>
    public class SignUpContractSigningViewModel
    {
        /// <summary>
        /// Therapist detail (/Detail/) holding adminContractFile, adminContractComment and contractFile.
        /// </summary>
        public static async Task<TherapistContractInfoEntity> LoadData()
        {
            try
            {
                var responseData = await new ObrotoServices().TherapistProfileDetail(App.TherapistId);
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    // Every path returns an entity: a null deserialisation, a non-OK response and
                    // an exception all end with an empty one, so callers need no null check.
                    return JsonConvert.DeserializeObject<TherapistContractInfoEntity>(responseData.responseData) ?? new TherapistContractInfoEntity();
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("SignUpContractSigningViewModel-LoadData", ex.Message);
            }
            return new TherapistContractInfoEntity();
        }

        /// <summary>
        /// Submits the signed contract with the comment, then thanks.
        /// </summary>
        public static async void ExecuteSubmitCommand(string comment, ContentPage page)
        {
            try
            {
                // The connection check comes before ShowLoading, so this early return has no
                // indicator to hide.
                if (!DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    await page.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                    return;
                }

                SharedUtility.ShowLoading("Loading...");
                // The comment is percent-encoded, e.g. a space becomes %20, and a null comment is
                // sent as empty text.
                var responseData = await new ObrotoServices().SubmitContract(App.TherapistId, Uri.EscapeDataString(comment ?? ""));
                // The indicator is hidden before the branch so both outcomes close it; the catch
                // covers a call that throws.
                SharedUtility.HideLoading();
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    // Setting MainPage replaces the whole navigation stack, so there is no way
                    // back to the sign-up pages.
                    Application.Current.MainPage = new Thankyou("Contract Submitted", MessageSuccess.ThankYouContractSignedLine1, MessageSuccess.ThankYouContractSignedLine2);
                }
                else
                {
                    SharedUtility.ShowError("Issue saving record. Please contact administrator.", 2500);
                }
            }
            catch (Exception ex)
            {
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("SignUpContractSigningViewModel-ExecuteSubmitCommand", ex.Message);
            }
        }
    }
}
