/*
 * Lists the signatures saved for App.PatientId and App.TherapistId. Each appearance reloads the
 * list, and right after a signature has been saved (App.SignatureSaved) the page hands over to
 * SharedUtility.CheckSignatureType. A row's delete button carries the signature id in
 * CommandParameter. After confirmation and an OK delete, the list is fetched again and a success
 * message is shown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    /// <summary>
    /// Confirmed signatures of the current patient (App.PatientId).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatureList : ContentPage
    {
        public SignatureList()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            SharedUtility.ToolbarTopRight(this, true);
            // Read once here, so the label is not refreshed if App.PatientName changes while the
            // page stays in the stack.
            LbPatientName.Text = App.PatientName;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited first, so the follow-up check runs after the list is bound.
            await BindSignatureList();

            // follow-ups of a just saved Evaluation / Re-Eval / Discharge signature
            if (App.SignatureSaved)
            {
                SharedUtility.CheckSignatureType(this);
            }
        }

        async Task BindSignatureList()
        {
            try
            {
                SharedUtility.ShowLoading("Loading...");
                // Starts empty so a non-OK response or a null body still binds an empty list and
                // shows LbNoRecord; only an exception leaves the old rows.
                List<SignatureInfoEntity> signatureList = new List<SignatureInfoEntity>();
                WebServiceResponseResult responseData = await new ObrotoServices().GetSignatureList(App.PatientId, App.TherapistId);
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    signatureList = JsonConvert.DeserializeObject<List<SignatureInfoEntity>>(responseData.responseData) ?? signatureList;
                }
                ItemsListView.ItemsSource = signatureList;
                LbNoRecord.IsVisible = signatureList.Count == 0;
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("SignatureList-BindSignatureList", ex.Message);
            }
            finally
            {
                // Hides the indicator on every path, including an exception.
                SharedUtility.HideLoading();
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection stops a row staying highlighted; this raises ItemSelected
            // again with null, which only clears it again.
            ItemsListView.SelectedItem = null;
        }

        async void ButtonDelete_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A null parameter converts to 0, and one that cannot convert throws into the
                // catch before the dialog shows.
                int signatureId = Convert.ToInt32(((Button)sender).CommandParameter);
                if (!await DisplayAlert("Confirm", "Are you sure you want to delete the signature?", "Yes", "No"))
                    return;

                if (!DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                    return;
                }

                SharedUtility.ShowLoading("Loading...");
                WebServiceResponseResult responseData = await new ObrotoServices().PatientSignatureDelete(signatureId);
                // Hidden before the branch; BindSignatureList then shows and hides its own
                // indicator.
                SharedUtility.HideLoading();
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    await BindSignatureList();
                    SharedUtility.ShowSuccess(MessageSuccess.Delete, 2500);
                }
                else
                {
                    SharedUtility.ShowError("Internal Server Error 500. Please contact administrator.", 2500);
                }
            }
            catch (Exception ex)
            {
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("SignatureList-ButtonDelete_Clicked", ex.ToString());
            }
        }
    }
}
