/*
 * Popup page that sends one file, fixed by the id given at construction, to an email address
 * prefilled with the therapist's and editable by the user. The send handler validates the address,
 * checks connectivity through a platform dependency service, then calls the web service. The popup
 * closes only on success; any other outcome shows a message and leaves it open.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Services;
using Obroto.Utility;
using Newtonsoft.Json;

namespace Obroto.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientTherapistDocumentSend
	{
		private int FileId { get; set; }
		public PatientTherapistDocumentSend (int fileId,string TherapistEmail)
		{
			InitializeComponent ();
			FileId = fileId;
			txTherapistEmail.Text = TherapistEmail;
		}
		private async void OnClose(object sender, EventArgs e)
		{   
			await Navigation.PopPopupAsync();
		}

		private async void ButtonSend_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Null text becomes empty so Trim cannot throw, and blank input is caught below.
				string emailId = (txTherapistEmail.Text ?? string.Empty).Trim();
				if (string.IsNullOrWhiteSpace(emailId))
				{                    
					await DisplayAlert("Validation Error", "Email required.", "Ok");
					return;
				}
				if (!Validators.Email(emailId))
				{
					await DisplayAlert("Validation Error", "Valid email required.", "Ok");
					return;
				}
				// Every later path hides this indicator: offline, after the service replies, or in
				// the catch.
				SharedUtility.ShowLoading("Loading...");
				var service = Xamarin.Forms.DependencyService.Get<ICheckInternet>();
				bool IsNetConn = service.CheckInternetConnection();
				if (IsNetConn)
				{
					ObrotoServices TherapistServices = new ObrotoServices();
					WebServiceResponseResult DocumentResultData = await TherapistServices.PatientTherapistFileSend(FileId, emailId);
					SharedUtility.HideLoading();
					// On any other code, responseData is deserialized as a JSON string and shown
					// as the error text.
					if (DocumentResultData.responseCode == ResponseResultCode.OK)
					{
						SharedUtility.ShowSuccess("Document has been sent successfully", 2500);
						await Navigation.PopPopupAsync();
					}
					else
						SharedUtility.ShowError(JsonConvert.DeserializeObject<string>(DocumentResultData.responseData), 2500);
				}
				else
				{
					SharedUtility.HideLoading();
					await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
				}
			}
			catch (Exception ex)
			{
				SharedUtility.HideLoading();
				SharedUtility.ShowError("Communication error, please try after some time.", 2500);
				SharedUtility.SendExceptionData("PatientTherapistDocumentSend-ButtonSend_Clicked", ex.ToString());
			}
		}
	}
}
