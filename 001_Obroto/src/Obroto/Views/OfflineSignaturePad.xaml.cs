/*
 * Collects a hand-drawn signature and a visit rating from 1 to 10, renders the signature to PNG
 * bytes, and passes the bytes and the rating to an OfflineSignature popup page.
 */
using Rg.Plugins.Popup.Extensions;
using SignaturePad.Forms;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineSignaturePad : ContentPage
    {
        
        public OfflineSignaturePad()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // Index 0 is a "Select" placeholder, so the ratings 10 down to 1 sit at indexes 1 to
            // 10.
            pkrRate.Items.Insert(0, "Select");
            for (int i = 10; i > 0; i--)
            {
                this.pkrRate.Items.Add(i.ToString());
            }
            // Starting on the placeholder makes the save handler refuse to continue until a real
            // rating is picked.
            pkrRate.SelectedIndex = 0;
        }
        private async Task OnClose(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync(true);
        }
        private async void BtnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Index 0 is the placeholder, not a rating, so saving stops here with an alert.
                if (pkrRate.SelectedIndex == 0)
                {
                    await DisplayAlert("Validation Error", "Please select rate this visit", "Cancel");
                    return;
                }
                ImageConstructionSettings img_setting= new ImageConstructionSettings();
                img_setting.Padding = 12;
                img_setting.StrokeColor = Color.FromRgb(68, 68, 68);
                img_setting.BackgroundColor = Color.FromRgb(255, 250, 205);
                img_setting.DesiredSizeOrScale = 2f;


                using Stream image_Stream = await spSignature.GetImageStreamAsync(SignatureImageFormat.Png, img_setting);
                // If no stream comes back, nothing is saved and no message is shown.
                if (image_Stream != null)
                {
                    byte[] sign = StreamHelpers.ReadFully(image_Stream);
                    // The chosen item's text is parsed back to a number; for example, index 3
                    // holds "8", so rate is 8.
                    int rate = Convert.ToInt32(pkrRate.Items[pkrRate.SelectedIndex]);
                    if(sign != null)
                    {
                        OfflineSignature signature = new OfflineSignature(sign, rate);
                        await Navigation.PushPopupAsync(signature);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported through SharedUtility and are not shown to the user.
                SharedUtility.SendExceptionData("OfflineSignaturePad-BtnSave_Clicked", ex.ToString());
            }
        }
        
        private void BtnBack_Clicked(object sender, EventArgs e)
        {
            // The pop is not awaited, so the handler returns before navigation finishes.
            Navigation.PopAsync();
        }
    }
}
