/*
 * A Xamarin.Forms page that loads one patient's record from the web service and lets the user edit
 * it and save it back. Each time the page appears, Layout resets the pickers, checks the
 * connection, fetches the patient by App.PatientId, deserializes the JSON and copies each field
 * into its control. While the user edits, unfocus handlers reformat phone entries and text-changed
 * handlers cap the length of the insurance, diagnosis and notes fields. ButtonSaveClicked checks
 * the fields in a fixed order and stops at the first failure. If all pass, it builds an update
 * entity from trimmed values, posts it, and shows either success or the server's error message.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientUpdate : ContentPage
    {
        /// <summary>
        /// Client used by Layout to fetch the patient; the save handler creates its own instance
        /// instead.
        /// </summary>
        ObrotoServices service = new ObrotoServices();
        public PatientUpdate()
        {
            InitializeComponent();
            // An empty title means pages pushed on top of this one show a back button with no
            // label.
            NavigationPage.SetBackButtonTitle(this, "");
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so coming back to this page fetches the record again and
            // overwrites any unsaved edits. Layout is async void, so OnAppearing returns at its
            // first await.
            Layout();
        }
        /// <summary>
        /// Declared async void, so no caller can observe its exceptions; the surrounding try/catch
        /// is the only place they are handled.
        /// </summary>
        private async void Layout()
        {
            try
            {
                SharedUtility.ShowLoading("Loading...");

                // Clearing NullableDate means a patient with no stored birth date stays undated,
                // and save then omits DateofBirth because it checks HasValue. MaximumDate stops a
                // future date from being picked.
                PickerBirthDate.NullableDate = null;
                PickerBirthDate.MaximumDate = System.DateTime.Now;
                // Items are cleared first so repeated appearances don't add duplicate options.
                // These exact strings are matched against the server's Gender value below and are
                // also what save sends back.
                PickerGender.Items.Clear();
                PickerGender.Items.Add("Male");
                PickerGender.Items.Add("Female");
                // DependencyService resolves the platform's ICheckInternet implementation.
                if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    WebServiceResponseResult result = await service.PatientDetail(App.PatientId);
                    if (result.responseCode == ResponseResultCode.OK)
                    {
                        PatientDetailEntity PatientDetailJsonResponce = JsonConvert.DeserializeObject<PatientDetailEntity>(result.responseData);

                        txFirstName.Text = PatientDetailJsonResponce.PatientName;
                        txLastName.Text = PatientDetailJsonResponce.PatientLastName;
                        // Date is assigned only when the server sent a value. Convert.ToDateTime
                        // parses with the current culture, and an unparsable string throws into
                        // the catch, which leaves every later field unfilled.
                        if (!string.IsNullOrEmpty(PatientDetailJsonResponce.DateofBirth))
                        {
                            PickerBirthDate.Date = Convert.ToDateTime(PatientDetailJsonResponce.DateofBirth);
                        }
                        if (!string.IsNullOrEmpty(PatientDetailJsonResponce.Gender))
                        {
                            // IndexOf is exact and case-sensitive. A value other than "Male" or
                            // "Female" gives -1, which leaves nothing selected, and save then
                            // sends no Gender.
                            PickerGender.SelectedIndex = PickerGender.Items.IndexOf(PatientDetailJsonResponce.Gender);
                        }
                        txEmail.Text = PatientDetailJsonResponce.PatientEmail;
                        txStreetAddress.Text = PatientDetailJsonResponce.StreetAddress;
                        txAptUnit.Text = PatientDetailJsonResponce.AptUnit;
                        txCity.Text = PatientDetailJsonResponce.PatientCity;
                        txZipCode.Text = PatientDetailJsonResponce.ZipCode;
                        EntryPhone1.Text = PatientDetailJsonResponce.PhoneNo;
                        EntryPhone2.Text = PatientDetailJsonResponce.PhoneNo2;
                        EntryPhone3.Text = PatientDetailJsonResponce.PhoneNo3;
                        EntryPhone4.Text = PatientDetailJsonResponce.PhoneNo4;
                        EntryEmergencyContactName.Text = PatientDetailJsonResponce.AltContactName;
                        EntryRelationship.Text = PatientDetailJsonResponce.AltContactRelation;
                        EntryEmergencyPhone.Text = PatientDetailJsonResponce.AltContactPhone;
                        txDoctorFirstName.Text = PatientDetailJsonResponce.DoctorFirstName;
                        txDoctorLastName.Text = PatientDetailJsonResponce.DoctorLastName;
                        EntryDoctorPhone1.Text = PatientDetailJsonResponce.DoctorPhone1;
                        EntryDoctorPhone2.Text = PatientDetailJsonResponce.DoctorPhone2;
                        txRNName.Text = PatientDetailJsonResponce.RNName;
                        EntryRNPhone1.Text = PatientDetailJsonResponce.RNContactPhone;
                        EntryRNPhone2.Text = PatientDetailJsonResponce.RNContactPhone2;
                        EntryTypeofInsurance.Text = PatientDetailJsonResponce.InsuranceAuthorization;
                        EditorDiagnosis.Text = PatientDetailJsonResponce.Diagnosis;
                        EditorPatientSpecificNotes.Text = PatientDetailJsonResponce.PatientSpecificNotes;
                        // The loading indicator is hidden only after every field has been copied.
                        SharedUtility.HideLoading();
                    }
                    else
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                    // Without a connection nothing is loaded, and hiding Save keeps the empty form
                    // from being submitted.
                    ButtonSave.IsVisible = false;

                }


            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                // Failures are reported under this tag, and no message is shown to the user here.
                SharedUtility.SendExceptionData("PatientUpdate-Layout", ex.ToString());
            }
        }
        /// <summary>
        /// Only the exact empty string is skipped, so a null Text is still passed to
        /// FormatPhoneNumber. The same pattern repeats for every phone entry below.
        /// </summary>
        void EntryPhone1_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryPhone1.Text != "")
            {
                EntryPhone1.Text = Validators.FormatPhoneNumber(EntryPhone1.Text);
            }
        }
        void EntryPhone2_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryPhone2.Text != "")
            {
                EntryPhone2.Text = Validators.FormatPhoneNumber(EntryPhone2.Text);
            }
        }
        void EntryPhone3_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryPhone3.Text != "")
            {
                EntryPhone3.Text = Validators.FormatPhoneNumber(EntryPhone3.Text);
            }
        }
        void EntryPhone4_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryPhone4.Text != "")
            {
                EntryPhone4.Text = Validators.FormatPhoneNumber(EntryPhone4.Text);
            }
        }
        /// <summary>
        /// Formats the emergency contact's phone the same way as the patient phones.
        /// </summary>
        void EntryEmergencyPhone_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryEmergencyPhone.Text != "")
            {
                EntryEmergencyPhone.Text = Validators.FormatPhoneNumber(EntryEmergencyPhone.Text);
            }
        }
        /// <summary>
        /// Formats the doctor's phones the same way as the patient phones.
        /// </summary>
        void EntryDoctorPhone1_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryDoctorPhone1.Text != "")
            {
                EntryDoctorPhone1.Text = Validators.FormatPhoneNumber(EntryDoctorPhone1.Text);
            }
        }
        void EntryDoctorPhone2_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryDoctorPhone2.Text != "")
            {
                EntryDoctorPhone2.Text = Validators.FormatPhoneNumber(EntryDoctorPhone2.Text);
            }
        }
        /// <summary>
        /// Formats the RN's phones the same way as the patient phones.
        /// </summary>
        void EntryRNPhone1_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryRNPhone1.Text != "")
            {
                EntryRNPhone1.Text = Validators.FormatPhoneNumber(EntryRNPhone1.Text);
            }
        }
        void EntryRNPhone2_Unfocused(object sender, FocusEventArgs e)
        {
            if (EntryRNPhone2.Text != "")
            {
                EntryRNPhone2.Text = Validators.FormatPhoneNumber(EntryRNPhone2.Text);
            }
        }

        void EntryTypeofInsurance_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The sender is cast with as, so wiring this handler to a control that isn't an Entry
            // passes null. The insurance field is limited to 150 characters.
            Validators.ValidateMaxLength(sender as Entry, 150);
        }

        void EditorDiagnosis_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Diagnosis is limited to 500 characters.
            Validators.ValidateMaxLength(sender as Editor, 500);
        }

        void EditorPatientSpecificNotes_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Patient-specific notes are limited to 250 characters.
            Validators.ValidateMaxLength(sender as Editor, 250);
        }

        /// <summary>
        /// Checks run in order: first name, last name, email, address, then each phone. Only the
        /// names and address are required. Email and phones may be empty but must be valid when
        /// filled. Each failure shows its own message and returns without contacting the server.
        /// </summary>
        protected async void ButtonSaveClicked(object sender, EventArgs e)
        {
            try
            {
                // Loading is shown before validation, so every early return depends on
                // DisplayErrorMessage to hide it again.
                SharedUtility.ShowLoading("Loading...");
                if (string.IsNullOrEmpty(txFirstName.Text))
                {
                    DisplayErrorMessage("First name required.");
                    return;
                }
                if (string.IsNullOrEmpty(txLastName.Text))
                {
                    DisplayErrorMessage("Last name required.");
                    return;
                }
                // An empty email is accepted; only a non-empty one must pass Validators.Email.
                if (!string.IsNullOrEmpty(txEmail.Text) && !Validators.Email(txEmail.Text))
                {
                    DisplayErrorMessage("Valid email required.");
                    return;
                }
                if (string.IsNullOrEmpty(txStreetAddress.Text))
                {
                    DisplayErrorMessage("Address required.");
                    return;
                }
                if (!string.IsNullOrEmpty(EntryPhone1.Text) && !Validators.Phone(EntryPhone1.Text))
                {
                    DisplayErrorMessage("Required valid phone number 1 XXX-XXX-XXXX.");
                    return;
                }
                if (!string.IsNullOrEmpty(EntryPhone2.Text) && !Validators.Phone(EntryPhone2.Text))
                {
                    DisplayErrorMessage("Required valid phone number 2 XXX-XXX-XXXX.");
                    return;
                }
                if (!string.IsNullOrEmpty(EntryPhone3.Text) && !Validators.Phone(EntryPhone3.Text))
                {
                    DisplayErrorMessage("Required valid phone number 3 XXX-XXX-XXXX.");
                    return;
                }
                if (!string.IsNullOrEmpty(EntryPhone4.Text) && !Validators.Phone(EntryPhone4.Text))
                {
                    DisplayErrorMessage("Required valid phone number 4 XXX-XXX-XXXX.");
                    return;
                }
                if (!string.IsNullOrEmpty(EntryEmergencyPhone.Text) && !Validators.Phone(EntryEmergencyPhone.Text))
                {
                    DisplayErrorMessage("Required valid emergency phone number XXX-XXX-XXXX.");
                    return;
                }
                if (!string.IsNullOrEmpty(EntryDoctorPhone1.Text) && !Validators.Phone(EntryDoctorPhone1.Text))
                {
                    DisplayErrorMessage("Required valid Doctor phone number 1 XXX-XXX-XXXX.");
                    return;
                }
                if (!string.IsNullOrEmpty(EntryDoctorPhone2.Text) && !Validators.Phone(EntryDoctorPhone2.Text))
                {
                    DisplayErrorMessage("Required valid Doctor phone number 2 XXX-XXX-XXXX.");
                    return;
                }
                if (!string.IsNullOrEmpty(EntryRNPhone1.Text) && !Validators.Phone(EntryRNPhone1.Text))
                {
                    DisplayErrorMessage("Required valid RN phone number 1 XXX-XXX-XXXX.");
                    return;
                }
                if (!string.IsNullOrEmpty(EntryRNPhone2.Text) && !Validators.Phone(EntryRNPhone2.Text))
                {
                    DisplayErrorMessage("Required valid RN phone number 2 XXX-XXX-XXXX.");
                    return;
                }
                // The required fields are trimmed without ?. because they were checked non-null
                // above, though a whitespace-only name still passes and trims to "". Optional
                // fields keep null as null. A non-numeric App.PatientId makes Convert.ToInt32
                // throw into the catch.
                PatientUpdateEntity p = new PatientUpdateEntity
                {
                    PatientId = Convert.ToInt32(App.PatientId),
                    PatientName = txFirstName.Text.Trim(),
                    PatientLastName = txLastName.Text.Trim(),
                    PatientEmail = txEmail.Text?.Trim(),
                    StreetAddress = txStreetAddress.Text.Trim(),
                    AptUnit = txAptUnit.Text?.Trim(),
                    PatientCity = txCity.Text?.Trim(),
                    ZipCode = txZipCode.Text?.Trim(),
                    PhoneNo = EntryPhone1.Text?.Trim(),
                    PhoneNo2 = EntryPhone2.Text?.Trim(),
                    PhoneNo3 = EntryPhone3.Text?.Trim(),
                    PhoneNo4 = EntryPhone4.Text?.Trim(),
                    AltContactName = EntryEmergencyContactName.Text?.Trim(),
                    AltContactRelation = EntryRelationship.Text?.Trim(),
                    AltContactPhone = EntryEmergencyPhone.Text?.Trim(),
                    DoctorFirstName = txDoctorFirstName.Text?.Trim(),
                    DoctorLastName = txDoctorLastName.Text?.Trim(),
                    DoctorPhone1 = EntryDoctorPhone1.Text?.Trim(),
                    DoctorPhone2 = EntryDoctorPhone2.Text?.Trim(),
                    RNName = txRNName.Text?.Trim(),
                    RNContactPhone = EntryRNPhone1.Text?.Trim(),
                    RNContactPhone2 = EntryRNPhone2.Text?.Trim(),
                    InsuranceAuthorization = EntryTypeofInsurance.Text?.Trim(),
                    Diagnosis = EditorDiagnosis.Text?.Trim(),
                    PatientSpecificNotes = EditorPatientSpecificNotes.Text?.Trim(),
                };
                if (PickerBirthDate.NullableDate.HasValue)
                {
                    // The picker's current Date is used only when a birth date is set. In a custom
                    // format the slash is replaced by the culture's date separator; with "/" as
                    // separator, 4 March 1990 becomes "03/04/1990".
                    p.DateofBirth = PickerBirthDate.Date.ToString("MM/dd/yyyy");
                }
                if (PickerGender.SelectedIndex != -1)
                {
                    // A SelectedIndex of -1 means no choice, and Gender is then left unset on the
                    // entity.
                    p.Gender = PickerGender.Items[PickerGender.SelectedIndex];
                }

                ObrotoServices service = new ObrotoServices();
                WebServiceResponseResult result = await service.PatientProfileUpdateByTherapist(p);
                // Loading is hidden before either outcome message is shown.
                SharedUtility.HideLoading();

                if (result.responseCode == ResponseResultCode.OK)
                {
                    SharedUtility.ShowSuccess("Record has been successfully saved.", 2500);
                }
                else
                {
                    // A failed response is expected to carry JSON with a Message. If responseData
                    // isn't such JSON, the exception falls into the catch and the generic error is
                    // shown instead.
                    ResponseErrorResult errorResult = JsonConvert.DeserializeObject<ResponseErrorResult>(result.responseData);
                    SharedUtility.ShowError(errorResult.Message, 2500);
                }
            }
            catch (Exception ex)
            {
                // Any failure in validation, building the entity or the call ends here, showing a
                // generic message and reporting the details.
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("PatientUpdate-ButtonSaveClicked", ex.ToString());
            }
        }

        /// <summary>
        /// Declared async void, so the validation branches return at once while the alert is still
        /// open. It hides the loading indicator that ButtonSaveClicked showed before raising the
        /// alert.
        /// </summary>
        async void DisplayErrorMessage(string errorMessage)
        {
            UserDialogs.Instance.HideLoading();
            await DisplayAlert("Validation Error", errorMessage, "Cancel");
        }
    }
}
