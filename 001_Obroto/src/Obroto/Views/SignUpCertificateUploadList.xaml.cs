/*
 * Shows the sign-up credential documents held by SignUpCredentialListViewModel and lets the user
 * upload, view or submit them. OnAppearing builds a new view model each time the page appears, so
 * the list is rebuilt after returning from the upload page. Upload buttons look up a document by
 * the id in their CommandParameter and push CredentialUpload for it. View buttons open their
 * CommandParameter as a URI. Submit checks that every required document has a file name, asks for
 * confirmation, checks connectivity and posts a status update for App.TherapistId. When the
 * response code is OK, the app's main page is replaced with a thank-you page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.ViewModels;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpCertificateUploadList : ContentPage
    {

        /// <summary>
        /// Replaced on every OnAppearing, and read by the button handlers for the current document
        /// list.
        /// </summary>
        private SignUpCredentialListViewModel _viewModel=null;

        public SignUpCertificateUploadList()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            SharedUtility.TopRightSignUpActionBar(this, true);
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            SharedUtility.ShowLoading("Loading...");

            // A fresh view model on each appearance picks up uploads made on the pushed
            // CredentialUpload page.
            _viewModel = new SignUpCredentialListViewModel();

            // Items are loaded only when the new view model's list starts out empty.
            if (_viewModel.DocumentInfoList.Count ==0)
            {
                _viewModel.LoadItemsCommand.Execute(null);
            }

            BindingContext = _viewModel;

            SharedUtility.HideLoading();
        }

        protected void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection keeps a tapped row from staying highlighted; row actions go
            // through the buttons instead.
            ItemsListView.SelectedItem = null;
        }

        private async void ButtonUpload_Clicked(object sender, EventArgs e)
        {

            var btn = (Button)sender;

            // A null sender gives id 0. FirstOrDefault then yields null when no document has that
            // id, and that null is passed on to CredentialUpload.
            int _documentId = (btn == null) ? 0 : Convert.ToInt32(btn.CommandParameter);

            var _uploadDocumentInfo = _viewModel.DocumentInfoList.Where(x => x.documentId == _documentId).FirstOrDefault();

            await Navigation.PushAsync(new CredentialUpload(_uploadDocumentInfo,true));
        }

        private void ButtonView_Clicked(object sender, EventArgs e)
        {
            var btn = (Button)sender;

            if (btn != null && !string.IsNullOrEmpty(btn.CommandParameter.ToString()))
            {
                Device.OpenUri(new Uri(btn.CommandParameter.ToString()));
            }
        }

        async void ButtonSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                int _DocumentCount = 0;
                int _TotalRequiredCount = 0;
                int _Submitted = 0;

                // Required documents are counted in total and with a file name; optional ones only
                // when they have a file name.
                foreach (var item in _viewModel.DocumentInfoList)
                {
                    if (item.isRequired)
                    {
                        _TotalRequiredCount = ++_TotalRequiredCount;

                        if (!string.IsNullOrEmpty(item.documentFileName)) 
                        {
                            _DocumentCount = ++_DocumentCount;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(item.documentFileName))
                        {
                            _Submitted = ++_Submitted;
                        }
                    }
                }

                // For example, 3 required documents with 3 file names pass, whatever the optional
                // count; 3 required with only 2 file names fall to the pending-documents alert.
                if (_TotalRequiredCount == _DocumentCount)
                {
                    int _therapistProfileStatus = 8;

                    // Status 3 is sent only when there are no required documents and no optional
                    // file was uploaded; otherwise 8 is sent.
                    if(_TotalRequiredCount == 0 && _Submitted == 0)
                    {
                        _therapistProfileStatus = 3;
                    }

                    var answer = await DisplayAlert("Confirm", "Are you sure you want to submit application?", "Yes", "No");
                    if (answer)
                    {
                    SharedUtility.ShowLoading("Loading...");

						if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
						{
							var _service = new ObrotoServices();

							WebServiceResponseResult ResultObj = await _service.TherapistStatusUpdateOnDocumentSubmit(App.TherapistId, _therapistProfileStatus, 1);

							// The spinner is hidden before either outcome message is shown.
							SharedUtility.HideLoading();

							if (ResultObj != null && ResultObj.responseCode == ResponseResultCode.OK)
							{
								// Setting MainPage instead of pushing drops the navigation stack,
								// so the user can't go back to this list.
								Application.Current.MainPage = new Thankyou("Documents Submitted", "Thank you for submitting your documents.", "We will verify these documents and notify you via email.");
							}
							else
							{
								SharedUtility.ShowError("Communication error, please try after some time.", 2500);
							}
						}
						else
						{
							SharedUtility.HideLoading();
							await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
						}
					}
                }
                else
                {
                    await DisplayAlert("Alert", "Please upload all required documents. Document marked with star are pending.", "Ok");
                }

            }
            catch (Exception ex)
            {
                // Loading may still be showing if the exception came after ShowLoading, so it is
                // hidden here too.
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("SignUpCertificateUploadList-ButtonSubmit_Clicked", ex.Message);
            }
        }

        
    }
}
