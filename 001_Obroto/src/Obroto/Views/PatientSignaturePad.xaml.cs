/*
 * Collects a patient's drawn signature and, unless App.SignatureActionType is "Regular", a visit
 * rating from 1 to 10, then uploads both for App.PatientId. The constructor fills the rating
 * picker and hides the rating section in Regular mode. Save checks the rating, renders the pad to
 * PNG bytes and sends them through PatientManager.SaveOnlineSignature. On success it sets
 * App.SignatureSaved (non-Regular only), waits three seconds, drops the top page and pushes
 * SignatureList through App.CallingPage's navigation.
 */
using SignaturePad.Forms;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientSignaturePad : ContentPage
    {
        #region Constructor

        public PatientSignaturePad()
        {
            InitializeComponent();

            // Items run from "10" down to "1", so index 0 holds 10; the rating is later parsed
            // from the item text, not taken from the index.
            for (int value = 10; value > 0; value--)
            {
                pkrRate.Items.Add(Convert.ToString(value));
            }

            if (App.SignatureActionType == "Regular")
            {
                this.StackRateVisit.IsVisible = false;
            }
        }

        #endregion

        #region Utility Method

        private void ButtonBack_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            // Both buttons stay disabled while saving so a second tap or a back tap cannot
            // interrupt the upload; the finally block re-enables them on every exit, including the
            // early returns.
            ButtonSave.IsEnabled = ButtonBack.IsEnabled = false;
            try
            {
                // SelectedIndex -1 means no rating was picked; Regular mode skips this check
                // because its rating section is hidden.
                if (App.SignatureActionType != "Regular" && pkrRate.SelectedIndex == -1)
                {
                    await DisplayAlert("Validation Error", "Please select rate this visit", "Cancel");
                    return;
                }

                var settings = new ImageConstructionSettings
                {
                    Padding = 12,
                    StrokeColor = Color.FromRgb(68, 68, 68),
                    BackgroundColor = Color.FromRgb(255, 250, 205),
                    DesiredSizeOrScale = 2.0f
                };
                // A null stream is treated as an empty pad.
                using var stream = await spSignature.GetImageStreamAsync(SignatureImageFormat.Png, settings);
                if (stream == null)
                {
                    SharedUtility.ShowError("Please sign above.", 2500);
                    return;
                }

                var imageData = StreamHelpers.ReadFully(stream);
                if (imageData == null)
                {
                    SharedUtility.ShowError("Please sign above.", 2500);
                }
                else
                {
                    int rating = 0;
                    if (App.SignatureActionType != "Regular")
                    {
                        // For example, SelectedIndex 2 holds "8", giving a rating of 8; in Regular
                        // mode the rating stays 0.
                        rating = Convert.ToInt32(this.pkrRate.Items[this.pkrRate.SelectedIndex]);
                    }
                    SharedUtility.ShowLoading("Loading...");
                    var isSaved = await PatientManager.SaveOnlineSignature(App.PatientId, imageData, rating);
                    if (isSaved)
                    {
                        if (App.SignatureActionType != "Regular")
                            App.SignatureSaved = true;

                        SharedUtility.HideLoading();
                        SharedUtility.ShowSuccess("Record has been saved successfully.", 3000);
                        // Nothing cancels this token, so the delay runs its full 3000 ms, matching
                        // how long the success message is shown.
                        var cancellationTokenSource = new CancellationTokenSource();
                        var token = cancellationTokenSource.Token;
                        //run the code after a 3000ms delay 
                        await Task.Delay(3000, token);

                        // The last page of this page's navigation stack is removed before
                        // SignatureList is pushed.
                        var p = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
                        Navigation.RemovePage(p);
                        await App.CallingPage.Navigation.PushAsync(new SignatureList());
                    }
                    else
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                    }
                }
            }
            catch (Exception ex)
            {
                // Loading may not have been shown yet if the exception came before it.
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("PatientSignaturePad-ButtonSave_Clicked", ex.ToString());
            }
            finally
            {
                ButtonSave.IsEnabled = ButtonBack.IsEnabled = true;
            }
        }
        #endregion
    }
}
