/*
 * Popup that uploads one picked image with a caption for the current patient. ButtonSelect_Clicked
 * reads the picked file into bytes and records its type. ButtonSave_Clicked checks caption, file
 * and connection, builds the upload record from App state and sends it. The two fields carry the
 * file between the handlers, and a second pick replaces the first. After an OK response the popup
 * closes and the detail page given to the constructor reloads its document list.
 */
using System;
using Newtonsoft.Json;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    /// <summary>
    /// Adds a document (picked file + caption) to the patient of the chart, then refreshes the chart's document list.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientTherapistDocument : PopupPage
    {
        PatientDetailView pageReferrer;
        /// <summary>
        /// Null until a photo is picked; ButtonSave_Clicked tests it to refuse a save with no file.
        /// </summary>
        byte[] _fileDataInByte;
        /// <summary>
        /// Empty or null is sent as "Image".
        /// </summary>
        string _fileType;

        public PatientTherapistDocument(PatientDetailView page)
        {
            InitializeComponent();
            pageReferrer = page;
        }

        async void OnClose(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }

        async void ButtonSelect_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync();
                // A cancelled pick gives null and keeps any earlier selection.
                if (file == null)
                    return;

                // Bytes, type and name are all taken from the path before the MediaFile is
                // disposed.
                _fileDataInByte = DependencyService.Get<IDependencyServices>().GetDataAsByte(file.Path);
                _fileType = SharedUtility.FileType(System.IO.Path.GetExtension(file.Path));
                lbSelectedFile.Text = System.IO.Path.GetFileName(file.Path);
                file.Dispose();
            }
            catch (Exception ex)
            {
                // Errors while picking are shown to the user rather than reported.
                await DisplayAlert("Alert", ex.Message, "Ok");
            }
        }

        async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                string caption = (txCaption.Text ?? string.Empty).Trim();
                if (string.IsNullOrEmpty(caption))
                {
                    await DisplayAlert(ValidationError.Title, ValidationError.EnterDocumentName, "Ok");
                    return;
                }
                if (_fileDataInByte == null)
                {
                    await DisplayAlert(ValidationError.Title, "Please select file to upload", "Ok");
                    return;
                }
                if (!DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                    return;
                }

                SharedUtility.ShowLoading("Loading...");
                // FileId is 0 here and CreatedBy repeats the therapist id; a PatientId that
                // Convert.ToInt32 cannot read throws into the catch.
                var fileInfo = new PatientTherapitFileAddUpdate
                {
                    FileId = 0,
                    PatientId = Convert.ToInt32(App.PatientId),
                    TherapistId = App.TherapistId,
                    Directory = App.Directory,
                    FileType = string.IsNullOrEmpty(_fileType) ? "Image" : _fileType,
                    FileByte = _fileDataInByte,
                    CreatedBy = App.TherapistId,
                    TherapistFileCaption = caption
                };
                WebServiceResponseResult responseData = await new ObrotoServices().PatientTherapistFileAddUpdate(fileInfo);
                // Hidden before the branch so both outcomes close the indicator.
                SharedUtility.HideLoading();
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    SharedUtility.ShowSuccess(MessageSuccess.TherapistDocumentSaved, 2500);
                    await Navigation.PopPopupAsync();
                    // The popup is already closed, so the reload goes through the page kept in
                    // pageReferrer.
                    await pageReferrer._PatientDetailViewModel.BindTherapistDocumentList();
                }
                else
                {
                    SharedUtility.ShowError(JsonConvert.DeserializeObject<ResponseErrorResult>(responseData.responseData).Message, 2500);
                }
            }
            catch (Exception ex)
            {
                // The catch hides the indicator too, covering an exception thrown while it was
                // shown.
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("PatientTherapistDocument-ButtonSave_Clicked", ex.ToString());
            }
        }
    }
}
