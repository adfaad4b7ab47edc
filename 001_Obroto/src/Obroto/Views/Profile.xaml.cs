/*
 * A Xamarin.Forms page that loads the current therapist's profile and lets the user edit and save
 * it. Layout, started from the constructor, fetches the profile and four lookup lists: branch,
 * therapist type, discipline and state. Each list fills a picker that has a "Select" placeholder
 * at index 0, and the profile's current values are then preselected. A picked photo is kept as
 * bytes in a field until save. ButtonSaveClicked validates the controls in a fixed order and stops
 * at the first failure. It then builds a TherapistProfile, turns the branch name back into an id
 * using the branch list cached by Layout, and sends the update.
 */
using System;
using Xamarin.Forms;
using System.Net.Http;
using Obroto.Services;
using Newtonsoft.Json;
using Obroto.Models;
using Obroto.Utility;
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Linq;
using Plugin.Media;
using System.IO;
namespace Obroto.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Profile : ContentPage
    {
        ObrotoServices service = new ObrotoServices();
        int branchId;
        /// <summary>
        /// Id/name pairs cached from GetBranch in the order they were added to PkrBranch. Save
        /// looks up the branch id here by name, not by picker index.
        /// </summary>
        List<BranchInfoEntity> GetBranchDetails = new List<BranchInfoEntity>();
        /// <summary>
        /// ProfileImage stays null until a photo is picked on this page. SavedProfileImage holds
        /// the photo value from the loaded profile and is sent back unchanged on save.
        /// </summary>
        byte[] ProfileImage; string SavedProfileImage;
        public Profile()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // Layout is async void, so the constructor returns before any data arrives. Its
            // exceptions are caught and reported inside Layout itself.
            Layout();
        }
        private async void Layout()
        {
            try
            {
                // Every exit path below must hide this indicator. The offline and catch paths do
                // it through UserDialogs.Instance.HideLoading directly.
                SharedUtility.ShowLoading("Loading...");
                if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    var resultReponse = await service.TherapistProfileDetail(App.TherapistId);
                    if (resultReponse.responseCode == ResponseResultCode.OK)
                    {
                        var ProfileDetail = JsonConvert.DeserializeObject<TherapistProfile>(resultReponse.responseData);
                        // The placeholder is inserted before any service items, so index 0 always
                        // means nothing was chosen. Save rejects any index of 0 or less.
                        PkrBranch.Items.Insert(0, "Select");
                        var branch = await service.GetBranch();
                        if (branch.responseCode == ResponseResultCode.OK)
                        {
                            // If GetBranch fails, the picker keeps only "Select" and
                            // GetBranchDetails stays empty.
                            foreach (var branchItem in JsonConvert.DeserializeObject<List<BranchInfoEntity>>(branch.responseData))
                            {
                                BranchInfoEntity obj = new BranchInfoEntity { BranchId = branchItem.BranchId, BranchName = branchItem.BranchName };
                                GetBranchDetails.Add(obj);
                                PkrBranch.Items.Add(branchItem.BranchName);
                            }
                        }
                        branchId = ProfileDetail.BranchId;
                        if (!String.IsNullOrEmpty(ProfileDetail.BranchName))
                        {
                            // IndexOf returns -1 when the profile's branch name is not in the
                            // list, which leaves the picker with no selection. For example, with
                            // items ["Select","North","South"] and the name "South", the index is
                            // 2.
                            PkrBranch.SelectedIndex = PkrBranch.Items.IndexOf(ProfileDetail.BranchName);
                        }
                        else { PkrBranch.SelectedIndex = 0; }

                        PkrTherapistType.Items.Insert(0, "Select");
                        var type = await service.GetTherapistType();
                        if (type.responseCode == ResponseResultCode.OK)
                        {
                            foreach (var therapistTypeItem in JsonConvert.DeserializeObject<List<TherapistTypeInfoEntity>>(type.responseData))
                            {
                                PkrTherapistType.Items.Add(therapistTypeItem.TypeName);
                            }
                        }
                        if (!String.IsNullOrEmpty(ProfileDetail.TherapistType))
                        {
                            // Once the profile already has a type, the picker is locked, so an
                            // existing type cannot be changed on this page.
                            PkrTherapistType.SelectedIndex = PkrTherapistType.Items.IndexOf(ProfileDetail.TherapistType);
                            PkrTherapistType.IsEnabled = false;
                        }
                        else { PkrTherapistType.SelectedIndex = 0; }

                        PkrDiscipline.Items.Insert(0, "Select");
                        var discipline = await service.GetDiscipline();
                        if (discipline.responseCode == ResponseResultCode.OK)
                        {
                            foreach (var disciplineItem in JsonConvert.DeserializeObject<List<DisciplineInfoEntity>>(discipline.responseData))
                            {
                                PkrDiscipline.Items.Add(disciplineItem.DisciplineName);
                            }
                        }
                        if (!String.IsNullOrEmpty(ProfileDetail.Discipline))
                        {
                            PkrDiscipline.SelectedIndex = PkrDiscipline.Items.IndexOf(ProfileDetail.Discipline);
                        }
                        else { PkrDiscipline.SelectedIndex = 0; }

                        PkrState.Items.Insert(0, "Select");
                        var state = await service.GetState();
                        if (state.responseCode == ResponseResultCode.OK)
                        {
                            foreach (var stateItem in JsonConvert.DeserializeObject<List<StateInfoEntity>>(state.responseData))
                            {
                                // The state picker lists state codes rather than names, so it can
                                // match ProfileDetail.StateCode directly.
                                PkrState.Items.Add(stateItem.StateCode);
                            }
                        }
                        if (!String.IsNullOrEmpty(ProfileDetail.StateCode))
                        {
                            PkrState.SelectedIndex = PkrState.Items.IndexOf(ProfileDetail.StateCode);
                        }
                        else { PkrState.SelectedIndex = 0; }

                        TxFirstName.Text = ProfileDetail.FirstName;
                        TxLastName.Text = ProfileDetail.LastName;
                        TxEmail.Text = ProfileDetail.ContactEmail;
                        TxAddress.Text = ProfileDetail.ContactAddress;
                        TxCity.Text = ProfileDetail.City;
                        TxPhone.Text = ProfileDetail.PhoneNumber;
                        TxZip.Text = ProfileDetail.ZipCode;
                        EditorProfileNote.Text = ProfileDetail.ClinicianNotes;
                        SavedProfileImage = ProfileDetail.ProfilePhoto;
                        // Only an exact empty string skips setting the image; any other value uses
                        // ProfilePhotoUrl.
                        if (ProfileDetail.ProfilePhoto != "")
                        {
                            ImgProfile.Source = ProfileDetail.ProfilePhotoUrl;
                        }

                        SharedUtility.HideLoading();
                    }
                    else
                    {
                        // When the profile request does not return OK, the form stays empty and no
                        // message is shown.
                        SharedUtility.HideLoading();
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                // The report joins the platform name and the exception text with an HTML line
                // break.
                SharedUtility.SendExceptionData("Profile-Layout()", "Device Type:" + Device.RuntimePlatform + "<br>" + ex.ToString());
            }
        }
        private void TxPhoneUnfocused(object sender, FocusEventArgs e)
        {
            // Formatting runs only for a non-empty value. On save, Validators.Phone checks the
            // result against the XXX-XXX-XXXX format named in its error message.
            if (TxPhone.Text != "")
            {
                SharedUtility.ShowLoading("Loading...");
                TxPhone.Text = Validators.FormatPhoneNumber(TxPhone.Text);
                SharedUtility.HideLoading();
            }
        }
        private void EditorProfileNote_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every keystroke and keeps the note to at most 250 characters.
            Validators.ValidateMaxLength(sender as Editor, 250);
        }
        protected async void ButtonUploadClicked(object sender, EventArgs e)
        {
            try
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync();
                // A cancelled pick leaves both the shown image and ProfileImage as they were.
                if (file == null)
                    return;
                // The stream factory opens the stream and then disposes the media file. The bytes
                // for upload are read separately below, from file.Path.
                ImgProfile.Source = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    file.Dispose();
                    return stream;
                });

                var dependencyServices = DependencyService.Get<IDependencyServices>();
                if (dependencyServices != null)
                {
                    // If the dependency service is not registered, ProfileImage keeps its previous
                    // value and save sends no new bytes.
                    ProfileImage = dependencyServices.GetDataAsByte(file.Path);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "Ok");
            }
        }
        protected async void ButtonSaveClicked(object sender, EventArgs e)
        {
            try
            {
                SharedUtility.ShowLoading("Loading...");
                // Connectivity is checked up front but only consulted after every validation
                // passes.
                var result = DependencyService.Get<ICheckInternet>().CheckInternetConnection();
                // This chain stops at the first failing field. DisplayErrorMessage hides the
                // loading indicator, so no other cleanup is needed on these paths.
                if (PkrBranch.SelectedIndex <= 0)
                {
                    DisplayErrorMessage("Branch required.");
                }
                else if (PkrTherapistType.SelectedIndex <= 0)
                {
                    DisplayErrorMessage("Clinician type required.");
                }
                else if (PkrDiscipline.SelectedIndex <= 0)
                {
                    DisplayErrorMessage("Discipline required.");
                }
                else if (String.IsNullOrEmpty(TxFirstName.Text))
                {
                    DisplayErrorMessage("First name required.");
                }
                else if (String.IsNullOrEmpty(TxLastName.Text))
                {
                    DisplayErrorMessage("Last name required.");
                }
                else if (String.IsNullOrEmpty(TxEmail.Text))
                {
                    DisplayErrorMessage("Email required.");
                }
                else if (!Validators.Email(TxEmail.Text))
                {
                    DisplayErrorMessage("Valid email required.");
                }
                else if (String.IsNullOrEmpty(TxAddress.Text))
                {
                    DisplayErrorMessage("Address required.");
                }
                else if (String.IsNullOrEmpty(TxCity.Text))
                {
                    DisplayErrorMessage("City required.");
                }
                else if (PkrState.SelectedIndex <= 0)
                {
                    DisplayErrorMessage("State required.");
                }
                else if (String.IsNullOrEmpty(TxZip.Text))
                {
                    DisplayErrorMessage("Zip code required.");
                }
                else if (String.IsNullOrEmpty(TxPhone.Text))
                {
                    DisplayErrorMessage("Phone number required.");
                }
                else if (!Validators.Phone(TxPhone.Text))
                {
                    DisplayErrorMessage("Required valid phone number XXX-XXX-XXXX.");
                }
                else
                {
                    if (result)
                    {
                        // Each picker's SelectedIndex is above 0 here because of the checks above,
                        // so indexing Items returns a real entry, never the placeholder.
                        var profile = new TherapistProfile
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
                            ProfileStatus = 6,
                            ClinicianNotes = EditorProfileNote.Text?.Trim(),
                        };
                        // The name comes from the picker, and the id comes from the cached list.
                        // Both sides are trimmed before comparing.
                        string branchName = PkrBranch.Items[PkrBranch.SelectedIndex];
                        // If several cached branches share the name, the last match's id wins. If
                        // none match, profile.BranchId keeps its default.
                        foreach (var branchItem in GetBranchDetails.Where(i => i.BranchName.Trim() == branchName.Trim()).ToList())
                        {
                            profile.BranchId = branchItem.BranchId;
                        }
                        // New bytes are attached only when a photo was picked on this page;
                        // otherwise only the saved photo value is sent.
                        if (ProfileImage != null) { profile.ProfilePhotoByte = ProfileImage; }

                        // This local instance shadows the page's service field for the update
                        // call.
                        ObrotoServices service = new ObrotoServices();
                        var updateResponse = await service.TherapistProfileUpdate(profile);

                        SharedUtility.HideLoading();
                        if (updateResponse.responseCode == ResponseResultCode.OK)
                        {
                            SharedUtility.ShowSuccess("Record has been successfully saved.", 2500);
                        }
                        else
                        {
                            // The error text is read from responseData. If that JSON cannot be
                            // parsed, the exception goes to the catch below and is reported
                            // instead of shown.
                            SharedUtility.ShowError(JsonConvert.DeserializeObject<ResponseErrorResult>(updateResponse.responseData).Message, 2500);
                        }
                    }
                    else
                    {
                        SharedUtility.HideLoading();
                        // The loading indicator is hidden before the alert so the two do not
                        // overlap.
                        await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("Profile-ButtonSaveClicked", "Device Type:" + Device.RuntimePlatform + "<br>" + ex.ToString());
            }
        }
        /// <summary>
        /// Being async void, the caller does not wait for this. ButtonSaveClicked returns while the
        /// alert is still open.
        /// </summary>
        private async void DisplayErrorMessage(string errorMessage)
        {
            UserDialogs.Instance.HideLoading();
            await DisplayAlert("Validation Error", errorMessage, "Cancel");
        }
    }
}
