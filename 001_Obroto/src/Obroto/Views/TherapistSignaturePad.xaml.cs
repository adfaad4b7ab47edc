/*
 * Captures a drawn signature as a PNG and uploads it either as a contract signature or as a
 * signature update, chosen by the flag passed to the constructor. Save renders the pad, reads the
 * bytes, calls the matching TherapistManager method, and on an OK response pops back to the
 * previous page before showing a success message. Every failure after the loading indicator
 * appears hides it again and shows an error.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
  
    public partial class TherapistSignaturePad : ContentPage
	{
		/// <summary>
		/// Set once in the constructor, it chooses which TherapistManager upload Save calls.
		/// </summary>
		bool IsContractSignature;

		public TherapistSignaturePad(bool _IsContractSignature)
		{
            InitializeComponent();           
            IsContractSignature = _IsContractSignature;
        }

        void ButtonBack_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

		async void ButtonSave_Clicked(object sender, EventArgs e)
		{
			try
			{
				var signatureImageSetting = new SignaturePad.Forms.ImageConstructionSettings
				{
					Padding = 12,
					StrokeColor = Color.FromRgb(68, 68, 68),
					BackgroundColor = Color.FromRgb(255, 250, 205),
					DesiredSizeOrScale = 2.0f,
				};

				// The using declaration disposes the stream when the handler exits, on every
				// return path and when an exception is thrown.
				using var SignatureImageStream = await spSignature.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png, signatureImageSetting);
				// A null stream is treated as an unsigned pad, and this return happens before the
				// loading indicator is shown, so there is nothing to hide.
				if (SignatureImageStream == null)
				{
					SharedUtility.ShowError("Please sign above.", 2500);
					return;
				}

                SharedUtility.ShowLoading("Loading...");

				var signatureDataInByte = SignatureImageStream.ReadFully();

				if (signatureDataInByte != null)
				{
					WebServiceResponseResult WebServiceResponseTherapistSignature;
					if (IsContractSignature)
						WebServiceResponseTherapistSignature = await TherapistManager.ContractSignature(signatureDataInByte);
					else
						WebServiceResponseTherapistSignature = await TherapistManager.SignatureUpdate(signatureDataInByte);

					if (WebServiceResponseTherapistSignature != null)
					{
						if (WebServiceResponseTherapistSignature.responseCode == ResponseResultCode.OK)
						{
                            // The indicator is hidden before navigating, and the success message
                            // is shown only after the pop has been awaited.
                            SharedUtility.HideLoading();
							await Navigation.PopAsync();
                            SharedUtility.ShowSuccess("Record has been saved successfully.",3000);

						}
						else
						{
                            SharedUtility.HideLoading();
                            SharedUtility.ShowError("Issue saving record. Please contact administrator.", 2500);
						}
					}
					else
					{
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Issue saving record. Please contact administrator.", 2500);
                        // Only a null response is also sent as exception data; a non-OK code is
                        // reported to the user alone.
                        SharedUtility.SendExceptionData("TherapistSignaturePad-ButtonSave_Clicked", "No Function Called.");
					}
				}
				else
				{
                    SharedUtility.HideLoading();
                    SharedUtility.ShowError("Please sign above.", 2500);
				}
			}

			catch (Exception ex)
			{
				// Rendering, reading and upload failures all land here, and HideLoading runs even
				// if the indicator was never shown.
				SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("TherapistSignaturePad-ButtonSave_Clicked", ex.ToString());
			}
		}

	}
}
