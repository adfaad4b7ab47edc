/*
 * Lists saved signatures, lets the user delete one after confirming, and opens the signature pad
 * to take a new one. Each time the page appears it builds a fresh view model, runs its load
 * command only when that model's list starts empty, and then binds it. Deleting reads and removes
 * the record through App.Database and then asks the view model to rebuild its list, so the
 * viewModel field must already be set by OnAppearing.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.ViewModels;
using System.Net.Http;
using Obroto.Utility;
using Newtonsoft.Json;
using Acr.UserDialogs;
using Obroto.Services;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineSignatureListHome : ContentPage
    {
        public OfflineSignatureViewModel viewModel;
        public OfflineSignatureListHome()
        {
            InitializeComponent();


            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            SharedUtility.ShowLoading("Loading...");

            // The view model is created anew on every appearance rather than once in the
            // constructor.
            viewModel = new OfflineSignatureViewModel(this,false);

            await Task.Delay(500);

            if (viewModel.LstOfflineSignature.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }

            BindingContext = viewModel;

            

            SharedUtility.HideLoading();

        }
        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection straight away keeps a tapped row from staying highlighted.
            ItemsListView.SelectedItem = null;
        }

        async void BtnDelete_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (await this.DisplayAlert("Confirm", "are you sure you want to delete signature?", "Yes", "No"))
                {
                    SharedUtility.ShowLoading("Loading...");

                    // The button's CommandParameter carries the signature id; a null parameter
                    // becomes 0, and a non-numeric one throws into the catch below.
                    int SignatureId = Convert.ToInt32(((Button)sender).CommandParameter);

                    LDSignatureEntity signature = App.Database.GetSignature(SignatureId).Result;

                    if (signature != null)
                    {
                        int iResult = App.Database.DeleteSignature(signature).Result;

                        // A positive count means a row was removed, and only then is the list
                        // rebuilt and success shown.
                        if (iResult > 0)
                        {
                            await viewModel.BindOfflineSignatureList();

                            SharedUtility.HideLoading();

                            SharedUtility.ShowSuccess("Record has been successfully deleted.", 2500);
                        }
                    }
                    else
                    {
                        SharedUtility.HideLoading();
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();

                SharedUtility.SendExceptionData("OfflineSignatureListHome-OnSave()", ex.ToString());
            }
        }

        private void BtnTakeSignature_Clicked(object sender, EventArgs e)
        {

            Navigation.PushAsync(new OfflineSignaturePad());
        }
    }
}
