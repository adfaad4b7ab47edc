/*
 * Takes a first and last name for a signature image captured elsewhere and saves them with a rate
 * value as a new record in the app database. The constructor keeps the signature bytes and rate.
 * The save handler checks the names, builds the entity, waits for the database call and, on
 * success, closes the popup and the page beneath it. The close handler only dismisses the popup.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineSignature
	{
        byte[] SignatureByte;
        int Rate;
        /// <summary>
        /// When the caller passes no rate, it defaults to 0, and that value is stored as RateCount.
        /// </summary>
        public OfflineSignature(byte[] _signatureFile,int _rate=0)
		{
			InitializeComponent ();
            SignatureByte = _signatureFile;
            Rate = _rate;
        }
        void BtnSave_Clicked(object sender, EventArgs e)
        {
            {
                try
                {
                    // The loading indicator is shown before the checks, so each early return below
                    // must hide it again.
                    SharedUtility.ShowLoading("Loading...");
                    if (string.IsNullOrWhiteSpace(txtFirstName.Text))
                    {
						SharedUtility.HideLoading();
                        DisplayAlert("Validation Error", "First name required.", "Cancel");
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(txtLastName.Text))
                    {
                        SharedUtility.HideLoading();
						DisplayAlert("Validation Error", "Last name required.", "Cancel");
                        return;
                    }
                    // Both names are trimmed, so surrounding spaces are not stored.
                    var objItem = new LDSignatureEntity
                    {
                        SignatureId = 0,
                        FirstName = txtFirstName.Text.Trim(),
                        LastName = txtLastName.Text.Trim(),
                        SignatureTypeAction = string.Empty,
                        SignatureDate = DateTime.Now,
                        IsFileTransferred = false,
                        RateCount=Rate,
                       SignatureFile= SignatureByte
                    };
                    
                    // Result waits synchronously for the database task. A positive count counts as
                    // success, and zero or less shows the error message.
                    if (App.Database.AddUpdateSignature(objItem).Result > 0)
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowSuccess("Record has been successfully saved.", 2500);
                        txtFirstName.Text = txtLastName.Text = "";
                        // The popup is removed first, then the page below it is popped off the
                        // navigation stack. Neither call is awaited.
                        Navigation.PopPopupAsync();
                        Navigation.PopAsync();
                    }
                    else
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Issue saving record. Please contact administrator.", 2500);
                    }
                }
                catch(Exception ex)
                {
                    // Any exception hides the indicator and is reported with a tag naming this
                    // handler.
                    SharedUtility.HideLoading();
                    SharedUtility.SendExceptionData("OffilneSignature-BtnSave_Clicked", ex.ToString());
                }
            }
        }
        private void BtnCloseClicked(object sender, EventArgs e)
        {
            {
                Navigation.PopPopupAsync();
            }
        }
    }
}
