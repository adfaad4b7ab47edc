/*
 * Shows the offline signatures stored in the local database and lets the user merge or delete
 * them. Each time the page appears it builds a new view model, loads items if the list is empty,
 * and binds the view model to the page. It then asks the web service whether the therapist has a
 * signature photo and shows either the list or a button to add one. Row buttons pass the signature
 * id through CommandParameter to a merge popup or to a local delete that rebinds the list.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Obroto.Models;
using Obroto.Services;
using Obroto.ViewModels;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineSignatureList : ContentPage
    {
        public OfflineSignatureViewModel viewModel;
        public OfflineSignatureList()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            SharedUtility.ShowLoading("Loading...");
            // A new view model is built on every appearance, so the list is rebuilt when the page
            // is shown again after a popup closes.
            viewModel = new OfflineSignatureViewModel(this, true);
            await Task.Delay(500);
            // The load command runs only when the list is still empty after the half-second wait.
            if (viewModel.LstOfflineSignature.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }
            BindingContext = viewModel;

            // This call is async void and is not awaited, so HideLoading below runs before the
            // service reply arrives.
            CheckTherapistSignature();

            SharedUtility.HideLoading();
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection means tapping a row leaves no highlight.
            ItemsListView.SelectedItem = null;
        }

        private async void ButtonView_Clicked(object sender, EventArgs e)
        {
            var item = (Button)sender;
            // Convert.ToInt32 turns a null CommandParameter into 0.
            int signatureId = Convert.ToInt32(item.CommandParameter);
            await Navigation.PushPopupAsync(new OfflineSignatureMerge(signatureId, this),true);
        }

        /// <summary>
        /// Check therapist have already added signature or not
        /// </summary>
        private async void CheckTherapistSignature()
        {
            try
            {
                // Starting at true makes both a non-OK response and an empty SignaturePhoto show
                // the add-signature button.
                bool signatureMissing = true;
                ObrotoServices obrotoServices = new ObrotoServices();
                WebServiceResponseResult result = await obrotoServices.GetSignature(App.TherapistId);
                if (result.responseCode == ResponseResultCode.OK)
                {
                    TherapistSignatureInfoEntity signature = JsonConvert.DeserializeObject<TherapistSignatureInfoEntity>(result.responseData);
                    if (!string.IsNullOrEmpty(signature.SignaturePhoto))
                    {
                        signatureMissing = false;
                    }
                }
                if (signatureMissing)
                {
                    // The grid and the list are hidden together, leaving only the button.
                    GridSignature.IsVisible = ItemsListView.IsVisible = false;
                    BtnTherapistSignature.IsVisible = true;
                }
                else
                {
                    BtnTherapistSignature.IsVisible = false;
                    GridSignature.IsVisible = ItemsListView.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("OfflineSignatureList-CheckTherapistSignature", ex.ToString());
            }
        }

        private async void BtnTherapistSignature_Clicked(object sender, EventArgs e)
        {
            // SharedUtility is handed this page to add the therapist signature.
            await SharedUtility.Signature(this, true);
        }

        private async void BtnDelete_Clicked(object sender, EventArgs e)
        {
            try
            {
                bool blResult = await this.DisplayAlert("Confirm", "are you sure you want to delete signature?", "Yes", "No");
                if (blResult)
                {
                    SharedUtility.ShowLoading("Loading...");
                    var item = (Button)sender;
                    int signatureId = Convert.ToInt32(item.CommandParameter);
                    // Reading .Result blocks until the database task completes.
                    LDSignatureEntity entity = App.Database.GetSignature(signatureId).Result;
                    if (entity != null)
                    {
                        int result = App.Database.DeleteSignature(entity).Result;
                        // A positive count means a row was removed, and only then is the list
                        // rebound and a success message shown for 2500 ms.
                        if (result > 0)
                        {
                            await viewModel.BindOfflineSignatureList();
                            SharedUtility.HideLoading();
                            SharedUtility.ShowSuccess("Record has been successfully deleted.", 2500);
                        }
                    }
                    else
                    {
                        // No stored record matches the id, so only the loading indicator is
                        // cleared.
                        SharedUtility.HideLoading();
                    }
                }
            }
            catch(Exception ex)
            {
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("OfflineSignatureList-BtnDelete_Clicked()", ex.ToString());
            }
        }
    }
}
