/*
 * Shows a sign-up page for a therapist's contract. Each time it appears, it fetches the contract
 * record, adds the admin's comment to the HR note and shows controls by whether a signed contract
 * file exists. Without one, only the sign button shows; with one, the view link, comment entry and
 * submit button show. Taps open the admin's or the signed contract document, signing pushes a
 * signature pad page, and submit sends the trimmed comment to the view model.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpContractSigning : ContentPage
    {

        /// <summary>
        /// Set by LoadData on each appearance; the tap and click handlers read it, so they rely on
        /// OnAppearing having finished loading first.
        /// </summary>
        private TherapistContractInfoEntity _contractInfo;

        public SignUpContractSigning()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            SharedUtility.ShowLoading("Loading...");
            // Reloading on every appearance updates the visible controls after returning from the
            // signature pad.
            await LoadData();
            SharedUtility.HideLoading();
        }

        private async System.Threading.Tasks.Task LoadData()
        {      
            // Reset before appending, so repeated appearances do not stack the admin comment
            // twice.
            this.LbHRNotes.Text = "HR Note: ";
            this._contractInfo =await  SignUpContractSigningViewModel.LoadData();
            if(!string.IsNullOrEmpty(this._contractInfo.adminContractComment))
            {
                this.LbHRNotes.Text += this._contractInfo.adminContractComment;
            }

            // All four are hidden first so only one of the two states below ends up visible.
            this.LbViewSignedContract.IsVisible=this.ButtonSignContract.IsVisible = this.EntryComment.IsVisible=this.ButtonSubmit.IsVisible = false;

            if (string.IsNullOrEmpty(this._contractInfo.contractFile))
            {
                this.ButtonSignContract.IsVisible = true;
            }
            else
            {
                this.LbViewSignedContract.IsVisible=this.EntryComment.IsVisible=this.ButtonSubmit.IsVisible = true;
            }
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
          if (!string.IsNullOrEmpty(this._contractInfo.adminContractFile))
            {
                SharedUtility.OpenDocumentURI(this._contractInfo.adminContractFile, "therapist");
            }
        }

        void LbViewSignedContract_Tapped(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(this._contractInfo.contractFile))
            {
                SharedUtility.OpenDocumentURI(this._contractInfo.contractFile, "therapist");
            }
        }

        async void ButtonSignContract_Clicked(object sender, System.EventArgs e)
        {
            await this.Navigation.PushAsync(new TherapistSignaturePad(true));
        }

        void ButtonSubmit_Clicked(object sender, System.EventArgs e)
        {
            string comment = "";
            if (!string.IsNullOrEmpty(this.EntryComment.Text))
            {
                // Whitespace-only input trims to an empty string.
                comment = this.EntryComment.Text.Trim();
            }

            SignUpContractSigningViewModel.ExecuteSubmitCommand(comment, this);
        }
    }
}
