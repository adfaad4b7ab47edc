/*
 * Loads the signed-in therapist's profile and the lookup lists from the web service into this
 * sign-up form, lets the user pick a gallery photo, and posts the edited profile back. The
 * constructor starts Layout, which fills each picker with a "Select" placeholder at index 0
 * followed by the server values. Validation in SaveDetail relies on that placeholder, treating any
 * index of 0 or below as no choice. Branch names are mapped back to ids through GetBranchDetails,
 * which Layout fills. Photo bytes picked by ButtonUploadClicked wait in ProfileImage until a save
 * sends them.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpProfile : ContentPage
    {
        int branchId;
        /// <summary>
        /// Bytes of a photo picked during this visit; stays null until the platform service reads a
        /// picked file, and only a non-null value is attached on save.
        /// </summary>
        byte[] ProfileImage;
        /// <summary>
        /// Stored photo value from the loaded profile, sent back as ProfilePhoto on every save
        /// alongside any new bytes.
        /// </summary>
        string SavedProfileImage;
        ObrotoServices service = new ObrotoServices();
        /// <summary>
        /// Id and name pairs in the same order as the branch picker items after "Select", used to
        /// turn the chosen name back into an id.
        /// </summary>
        List<BranchInfoEntity> GetBranchDetails = new List<BranchInfoEntity>();

        public SignUpProfile()
        {
            InitializeComponent();
            // The empty title applies to the back button shown on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");

            SharedUtility.TopRightSignUpActionBar(this, false);

            // Layout is async void, so the constructor returns before any data arrives; the
            // pickers stay empty until its awaits complete.
            Layout();
        }

        /// <summary>
        /// Lookups run one after another, each awaited, and only after the profile itself loads. If
        /// the profile call fails, no picker gets items, every SelectedIndex stays -1, and a save
        /// stops at "Branch required." A failed lookup is tolerated: that picker then holds only
        /// "Select".
        /// </summary>
        private async void Layout()
        {
            SharedUtility.ShowLoading("Loading...");
            try
            {
                if (Xamarin.Forms.DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    WebServiceResponseResult WebServiceResponse = await service.TherapistProfileDetail(App.TherapistId);
                    if (WebServiceResponse.responseCode == ResponseResultCode.OK)
                    {
                        TherapistProfile ProfileDetail = JsonConvert.DeserializeObject<TherapistProfile>(WebServiceResponse.responseData);

                        // The placeholder must be inserted before the server items so it sits at
                        // index 0 for the "<= 0" checks in SaveDetail.
                        PkrBranch.Items.Insert(0, "Select");
                        WebServiceResponse = await service.GetBranch();
                        if (WebServiceResponse.responseCode == ResponseResultCode.OK)
                        {
                            List<BranchInfoEntity> lstBranch = JsonConvert.DeserializeObject<List<BranchInfoEntity>>(WebServiceResponse.responseData);
                            foreach (var Branch in lstBranch)
                            {
                                // Only id and name are copied from each server entry.
                                BranchInfoEntity branchEntity = new BranchInfoEntity()
                                {
                                    BranchId = Branch.BranchId,
                                    BranchName = Branch.BranchName
                                };

                                GetBranchDetails.Add(branchEntity);
                                PkrBranch.Items.Add(Branch.BranchName);
                            }
                        }
                        branchId = ProfileDetail.BranchId;
                        if (!string.IsNullOrEmpty(ProfileDetail.BranchName))
                        {
                            // IndexOf gives -1 when the saved name is not in the list, for example
                            // when GetBranch failed, leaving no selection so save reports the
                            // branch as required.
                            PkrBranch.SelectedIndex = PkrBranch.Items.IndexOf(ProfileDetail.BranchName);
                        }
                        else
                        {
                            PkrBranch.SelectedIndex = 0;
                        }

                        PkrTherapistType.Items.Insert(0, "Select");
                        WebServiceResponse = await service.GetTherapistType();
                        if (WebServiceResponse.responseCode == ResponseResultCode.OK)
                        {
                            List<TherapistTypeInfoEntity> lstTherapistType = JsonConvert.DeserializeObject<List<TherapistTypeInfoEntity>>(WebServiceResponse.responseData);
                            foreach (var therapistType in lstTherapistType)
                            {
                                PkrTherapistType.Items.Add(therapistType.TypeName);
                            }
                        }

                        if (!string.IsNullOrEmpty(ProfileDetail.TherapistType))
                        {
                            PkrTherapistType.SelectedIndex = PkrTherapistType.Items.IndexOf(ProfileDetail.TherapistType);
                            // Once a clinician type is stored on the profile, the picker is locked
                            // and the loaded value is what gets saved.
                            PkrTherapistType.IsEnabled = false;
                        }
                        else
                        {
                            PkrTherapistType.SelectedIndex = 0;
                        }

                        PkrDiscipline.Items.Insert(0, "Select");
                        WebServiceResponse = await service.GetDiscipline();
                        if (WebServiceResponse.responseCode == ResponseResultCode.OK)
                        {
                            List<DisciplineInfoEntity> lstDiscipline = JsonConvert.DeserializeObject<List<DisciplineInfoEntity>>(WebServiceResponse.responseData);
                            foreach (var discipline in lstDiscipline)
                            {
                                PkrDiscipline.Items.Add(discipline.DisciplineName);
                            }
                        }

                        if (!string.IsNullOrEmpty(ProfileDetail.Discipline))
                        {
                            PkrDiscipline.SelectedIndex = PkrDiscipline.Items.IndexOf(ProfileDetail.Discipline);
                        }
                        else
                        {
                            PkrDiscipline.SelectedIndex = 0;
                        }

                        PkrState.Items.Insert(0, "Select");
                        WebServiceResponse = await service.GetState();
                        if (WebServiceResponse.responseCode == ResponseResultCode.OK)
                        {
                            List<StateInfoEntity> lstState = JsonConvert.DeserializeObject<List<StateInfoEntity>>(WebServiceResponse.responseData);
                            foreach (var state in lstState)
                            {
                                PkrState.Items.Add(state.StateCode);
                            }
                        }

                        if (!string.IsNullOrEmpty(ProfileDetail.StateCode))
                        {
                            PkrState.SelectedIndex = PkrState.Items.IndexOf(ProfileDetail.StateCode);
                        }
                        else
                        {
                            PkrState.SelectedIndex = 0;
                        }

                        TxFirstName.Text = ProfileDetail.FirstName;
                        TxLastName.Text = ProfileDetail.LastName;
                        TxEmail.Text = ProfileDetail.ContactEmail;
                        TxAddress.Text = ProfileDetail.ContactAddress;
                        TxCity.Text = ProfileDetail.City;
                        TxPhone.Text = ProfileDetail.PhoneNumber;
                        TxZip.Text = ProfileDetail.ZipCode;
                        SavedProfileImage = ProfileDetail.ProfilePhoto;

                        // Only an exact empty string skips the image; any other value, null
                        // included, assigns the URL.
                        if (ProfileDetail.ProfilePhoto != "")
                        {
                            ImgProfile.Source = ProfileDetail.ProfilePhotoUrl;
                        }

                        SharedUtility.HideLoading();
                    }
                    else
                    {
                        SharedUtility.HideLoading();
                    }
                }
                else
                {
                    // Offline, no lookups are loaded, so the form stays blank and cannot pass
                    // validation.
                    UserDialogs.Instance.HideLoading();
                    await this.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
            }
            catch (Exception ex)
            {
                // Any exception during loading hides the spinner, shows a toast for 2500 ms and
                // reports the full exception text with the platform name.
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("SignupProfile-Layout()", "Device Type:" + Xamarin.Forms.Device.RuntimePlatform + "<br>" + ex.ToString());
            }
        }

        /// <summary>
        /// Reformats the phone text when the entry loses focus, skipping an empty string so a blank
        /// field is left for validation to report.
        /// </summary>
        private void TxPhoneUnfocused(object sender, FocusEventArgs e)
        {
            if (TxPhone.Text != "")
            {
                SharedUtility.ShowLoading("Loading...");
                TxPhone.Text = Validators.FormatPhoneNumber(TxPhone.Text);
                SharedUtility.HideLoading();
            }
        }

        /// <summary>
        /// Picks from the gallery only. Cancelling the picker returns with no change. A picked file
        /// updates the preview and, if the platform service exists, ProfileImage.
        /// </summary>
        protected async void ButtonUploadClicked(object sender, EventArgs e)
        {
            try
            {
                /*
                * Simply get an image from camera or gallery.
                * In this case from gallery.
                */
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                    return;
                }

                //Choose existing photo
                var file = await CrossMedia.Current.PickPhotoAsync();

                if (file == null)
                {
                    return;
                }

                // The stream factory opens the file's stream and disposes the MediaFile before
                // handing the stream to the image.
                ImgProfile.Source = ImageSource.FromStream(() => { var stream = file.GetStream(); file.Dispose(); return stream; });

                // This local shadows the page's service field; it is the platform dependency that
                // reads file bytes by path. If none is registered, the preview changes but
                // ProfileImage keeps its earlier value.
                var service = DependencyService.Get<IDependencyServices>();
                if (service != null)
                {
                    ProfileImage = service.GetDataAsByte(file.Path);
                }
            }
            catch (Exception ex)
            {
                // Any failure while picking or reading shows the exception message as it is.
                await this.DisplayAlert("Alert", ex.Message, "Ok");
            }
        }

        protected async void ButtonSaveClicked(object sender, EventArgs e)
        {
            // The bool result of SaveDetail is not used here; the page gives feedback through its
            // own toasts and alerts.
            await SaveDetail(false);
        }

        protected async void ButtonSaveAndNextClicked(object sender, EventArgs e)
        {
            // Same save, but marks the profile status as 1 and moves on to certificate upload on
            // success.
            await SaveDetail(true);
        }

        /// <summary>
        /// async void, so callers return right away; the alert appears after SaveDetail has already
        /// returned false.
        /// </summary>
        private async void DisplayErrorMessage(string errorMessage)
        {
            UserDialogs.Instance.HideLoading();
            await this.DisplayAlert("Validation Error", errorMessage, "Cancel");
        }

        /// <summary>
        /// Returns true only when the update call answers OK. The spinner is shown before
        /// validation, and each failing check hides it through DisplayErrorMessage. Checks run in
        /// form order and stop at the first failure: with both first name and email empty, only
        /// "First name required." appears. Validation runs even offline; the connection result is
        /// acted on only afterwards.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> SaveDetail(bool isSaveNext)
        {
            bool blResult = false;
            try
            {
                // Connectivity is read once, before validation, and not checked again before the
                // upload.
                bool InternetConnection = Xamarin.Forms.DependencyService.Get<ICheckInternet>().CheckInternetConnection();

                UserDialogs.Instance.ShowLoading("Loading...");

                if (PkrBranch.SelectedIndex <= 0)
                {
                    DisplayErrorMessage("Branch required.");
                    return blResult;
                }

                if (PkrTherapistType.SelectedIndex <= 0)
                {
                    DisplayErrorMessage("Clinician type required.");
                    return blResult;
                }

                if (PkrDiscipline.SelectedIndex <= 0)
                {
                    DisplayErrorMessage("Discipline required.");
                    return blResult;
                }

                if (string.IsNullOrEmpty(TxFirstName.Text))
                {
                    DisplayErrorMessage("First name required.");
                    return blResult;
                }

                if (string.IsNullOrEmpty(TxLastName.Text))
                {
                    DisplayErrorMessage("Last name required.");
                    return blResult;
                }

                if (string.IsNullOrEmpty(TxEmail.Text))
                {
                    DisplayErrorMessage("Email required.");
                    return blResult;
                }

                // The format check comes after the empty check, so Validators.Email never receives
                // null or "".
                if (!Validators.Email(TxEmail.Text))
                {
                    DisplayErrorMessage("Valid email required.");
                    return blResult;
                }

                if (string.IsNullOrEmpty(TxAddress.Text))
                {
                    DisplayErrorMessage("Address required.");
                    return blResult;
                }

                if (string.IsNullOrEmpty(TxCity.Text))
                {
                    DisplayErrorMessage("City required.");
                    return blResult;
                }

                if (PkrState.SelectedIndex <= 0)
                {
                    DisplayErrorMessage("State required.");
                    return blResult;
                }

                if (string.IsNullOrEmpty(TxZip.Text))
                {
                    DisplayErrorMessage("Zip code required.");
                    return blResult;
                }

                if (string.IsNullOrEmpty(TxPhone.Text))
                {
                    DisplayErrorMessage("Phone number required.");
                    return blResult;
                }

                // The message tells the user the expected XXX-XXX-XXXX layout.
                if (!Validators.Phone(TxPhone.Text))
                {
                    DisplayErrorMessage("Required valid phone number XXX-XXX-XXXX.");
                    return blResult;
                }

                if (InternetConnection)
                {
                    // Text values are trimmed here; a field of only spaces passes the
                    // IsNullOrEmpty checks and is sent as an empty string. ProfileStatus is 1 for
                    // Save and Next and 0 for a plain save.
                    TherapistProfile therapistProfile = new TherapistProfile()
                    {
                        TherapistId = App.TherapistId,
                        TherapistType = PkrTherapistType.Items[PkrTherapistType.SelectedIndex],
                        Discipline = PkrDiscipline.Items[PkrDiscipline.SelectedIndex],
                        FirstName = TxFirstName.Text.Trim(),
                        LastName = TxLastName.Text.Trim(),
                        ContactEmail = TxEmail.Text.Trim(),
                        ContactAddress = TxAddress.Text.Trim(),
                        City = TxCity.Text.Trim(),
                        StateCode = PkrState.Items[PkrState.SelectedIndex],
                        ZipCode = TxZip.Text.Trim(),
                        PhoneNumber = TxPhone.Text.Trim(),
                        Directory = App.Directory,
                        ProfilePhoto = SavedProfileImage,                        
                        ProfileStatus = isSaveNext ? 1 : 0,
                    };

                    var branchName = PkrBranch.Items[PkrBranch.SelectedIndex];
                    // Matches on trimmed names, so " North " equals "North". If several branches
                    // share a name the last one wins; with no match BranchId keeps whatever the
                    // new object holds.
                    foreach (var branchData in GetBranchDetails.Where(i => i.BranchName.Trim() == branchName.Trim()).ToList())
                    {
                        therapistProfile.BranchId = branchData.BranchId;
                    }

                    // Without a newly picked photo only the stored ProfilePhoto value goes out.
                    if (ProfileImage != null)
                    {
                        therapistProfile.ProfilePhotoByte = ProfileImage;
                    }

                    // A fresh service instance; this local shadows the page field of the same
                    // name.
                    var service = new ObrotoServices();
                    WebServiceResponseResult WebServiceResponse = await service.TherapistProfileUpdate(therapistProfile);
                    // The spinner is hidden before the response is checked, so both the success
                    // toast and the error toast show without it.
                    UserDialogs.Instance.HideLoading();
                    if (WebServiceResponse.responseCode == ResponseResultCode.OK)
                    {
                        blResult = true;
                        SharedUtility.ShowSuccess("Record has been successfully saved.", 2500);
                        if (isSaveNext)
                        {
                            // Navigation happens only after a successful save with isSaveNext, and
                            // is awaited before SaveDetail returns true.
                            await this.Navigation.PushAsync(new SignUpCertificateUploadList());
                        }
                    }
                    else
                    {
                        // A failed update is expected to carry a JSON error body whose Message is
                        // shown for 2500 ms; if that body fails to parse, the catch below reports
                        // a communication error.
                        var responseSerializeData = JsonConvert.DeserializeObject<ResponseErrorResult>(WebServiceResponse.responseData);
                        SharedUtility.ShowError(responseSerializeData.Message, 2500);
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await this.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from navigation or error parsing, hides the
                // spinner, shows a generic toast and reports the details; the method then returns
                // false unless blResult was already set.
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("SignUpProfile-SaveDetail", "Device Type:" + Xamarin.Forms.Device.RuntimePlatform + "<br>" + ex.ToString());
            }
            return blResult;
        }
    }
}
