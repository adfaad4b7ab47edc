/*
 * Lets the user turn a four-character login PIN on or off and save it, writing records through
 * App.Database. The constructor loads the stored pin record once; BindData copies its id into
 * pinId and its on/off state into the switch and SwitchStatusValue. SwitchToggled keeps
 * SwitchStatusValue in step with the switch and writes a cleared record as soon as the switch is
 * turned off. ButtonSaveClicked checks the entry and saves it only while the switch is on, passing
 * pinId as PinId in every write.
 */
using System;
using Obroto.ExtensionMethods;
using Obroto.Models;
using Obroto.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obroto.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PasscodeAddUpdate : ContentPage
	{
        /// <summary>
        /// Id of the loaded pin record, or zero when none was loaded; both writes pass it as PinId.
        /// </summary>
        private int pinId = 0;
        /// <summary>
        /// Mirrors the switch state; ButtonSaveClicked reads it to decide whether to check the
        /// entry.
        /// </summary>
        private bool SwitchStatusValue = false;

        public PasscodeAddUpdate()
		{
			InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            BindData();            
        }

        private void BindData()
        {
            try
            {
                PinSwitch.SwitchOffColor = Color.FromHex("#cccccc");
                PinSwitch.SwitchOnColor = Color.Green;

                // Waits for the database call; a null result leaves pinId at 0 and the switch at
                // its default state.
                var currentPin = App.Database.GetPin().Result;
                if (currentPin != null)
                {
                    // The title changes to the update wording only when a passcode is already
                    // stored.
                    if (!string.IsNullOrEmpty(currentPin.AppPassCode))
                    {
                        lbPinTitle.Text = "Update Login PIN";
                    }

                    pinId = currentPin.PinId;
                    PinSwitch.IsToggled = currentPin.IsPinSet;
                    SwitchStatusValue = currentPin.IsPinSet;
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("PasscodeUpdate-BindData", ex.ToString());
            }
        }

        private void SwitchToggled(object sender, ToggledEventArgs e)
        {
            SwitchStatusValue = e.Value;
            // Turning the switch off saves a record with IsPinSet false and an empty passcode at
            // once, without pressing save.
            if (!SwitchStatusValue)
            {
                var pin = new LDPinEntity
                {
                    PinId = pinId,
                    TherapistId = App.TherapistId,
                    IsPinSet = false,
                    AppPassCode = ""
                };

                var result = App.Database.AddUpdatePin(pin).Result;

                lbPinTitle.Text = "Set Login PIN";
                txPin.Text = "";
            }
            slTextbox.IsVisible = SwitchStatusValue;
        }

        private void ButtonSaveClicked(object sender, EventArgs e)
        {
            try
            {
                string pinVal = string.Empty;
                // When the switch is off, pinVal stays empty, so the flow falls through to the
                // "Required" alert in the else branch.
                if (SwitchStatusValue)
                {
                    if (string.IsNullOrEmpty(txPin.Text))
                    {
                        DisplayAlert("Login PIN", "Required", "Ok");
                        txPin.Focus(); return;
                    }

                    pinVal = txPin.Text.Trim();
                    // Length is checked after trimming, so " 12 " becomes "12" and fails; any four
                    // characters pass, since digits are not checked here.
                    if (pinVal.Length != 4)
                    {
                        DisplayAlert("Validation Error", "Required 4 digit pin", "Ok");
                        txPin.Focus(); return;
                    }
                }

                if (!string.IsNullOrEmpty(pinVal))
                {
                    var pin = new LDPinEntity
                    {
                        PinId = pinId,                        
                        IsPinSet = PinSwitch.IsToggled,
                        AppPassCode = pinVal,
                        TherapistId = App.TherapistId
                    };

                    var result = App.Database.AddUpdatePin(pin).Result;
                    // A positive return value is taken as success.
                    if (result > 0)
                    {
                        SharedUtility.ShowSuccess("Pin has been set successfully.", 2500);
                    }
                    else
                    {
                        SharedUtility.ShowError("Issue saving record. Please contact administrator.", 2500);
                    }
                }
                else
                {
                    DisplayAlert("Login PIN", "Required", "Ok");
                }
            }
            catch (Exception ex)
            {
                SharedUtility.ShowError("Issue saving record. Please contact administrator.", 2500);
                SharedUtility.SendExceptionData("PasscodeUpdate-ButtonSaveClicked", ex.ToString());
            }
        }

        private void TxPin_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as Entry;
            var val = entry.Text.Trim(); //removes whitespace from both ends of the string
            // Cuts the trimmed input to its first four characters, so "12345" becomes "1234";
            // setting Text raises this handler again, which then leaves the four-character value
            // unchanged.
            if (val.Length > 4) entry.Text = val.Substring(0, 4);
        }
    }
}
