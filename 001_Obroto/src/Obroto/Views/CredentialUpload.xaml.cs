/*
 * Lets the user pick a photo for a credential document, check the expiry date when the document
 * needs one, and upload it through ObrotoServices.SaveSingleDocumentTemp. ButtonSelect_Clicked
 * reads the chosen file into _fileDataInByte and _fileType. ButtonSave_Clicked then validates them
 * against documentInfoData and sends them. The page shares only these fields, so a save can reuse
 * the file bytes from the latest successful pick. On success, Android replaces the page with a
 * list page and other platforms pop back. ButtonDownload_Clicked opens the document address held
 * in a button's CommandParameter.
 */
using CustomStackLayout.Forms.Plugin;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Services;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CredentialUpload : ContentPage
    {
        /// <summary>
        /// Document being edited; it is also the BindingContext, so the XAML bindings read from
        /// this same object.
        /// </summary>
        DocumentInfoEntity documentInfoData;
        /// <summary>
        /// Bytes of the picked photo, which stay null until a pick succeeds with a dependency
        /// service available.
        /// </summary>
        byte[] _fileDataInByte;
        string _fileType;
        /// <summary>
        /// Chooses the Android destination after a save: true leads to SignUpCertificateUploadList,
        /// false to CredentialList.
        /// </summary>
        bool _redirectPage = false;
        public CredentialUpload(DocumentInfoEntity _documentData, bool _redirect)
        {
            InitializeComponent();
            // Date picker text is black on iOS and white elsewhere, presumably to contrast with
            // each platform's picker background.
            dpExpiryDate.TextColor = Device.RuntimePlatform == Device.iOS ? Color.Black : Color.White;
            _redirectPage = _redirect;
            BindingContext = documentInfoData = _documentData;
        }

        protected async void ButtonSelect_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Ends early with an alert when the device reports that picking photos isn't
                // possible.
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync();

                // A null file means the user cancelled the picker, so the earlier selection is
                // kept unchanged.
                if (file == null)
                    return;

                var dependencyService = DependencyService.Get<Services.IDependencyServices>();
                if (dependencyService != null)
                {
                    // The platform service reads the file at this path into a byte array, and
                    // SharedUtility.FileType maps its extension to the type string sent on upload.
                    _fileDataInByte = dependencyService.GetDataAsByte(file.Path);
                    _fileType = Utility.SharedUtility.FileType(System.IO.Path.GetExtension(file.Path));
                }

                lbSelectedFile.Text = System.IO.Path.GetFileName(file.Path);
                // Releases the media file once its path, bytes and name have been read.
                file.Dispose();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "Ok");
            }
        }

        protected async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            Button btnSave = (Button)sender;

            string selectedDocumentDate = "";

            // Saving goes on when the document already has a stored file name or a new photo has
            // been picked.
            if (!string.IsNullOrEmpty(documentInfoData.documentFileName) || _fileDataInByte != null)
            {
                // With a stored file name, a date-required document can be saved with just a new
                // date; the other branch insists on new file bytes.
                if (documentInfoData.dateRequired)
                {
                    if (!string.IsNullOrEmpty(dpExpiryDate.Date.ToString()))
                    {
                        selectedDocumentDate = dpExpiryDate.Date.ToString("MM/dd/yyyy");
                    }
                    if (string.IsNullOrEmpty(selectedDocumentDate))
                    {
                        await DisplayAlert("Validation Error", "Date required.", "Ok");
                        return;
                    }
                    // The picker's Date has no time part, so today's date is before DateTime.Now
                    // and gets rejected; only a later day passes.
                    if (dpExpiryDate.Date < DateTime.Now)
                    {
                        await DisplayAlert("Validation Error", "Expiry Date should be greater than current date.", "Ok");
                        return;
                    }
                }
                else {
                    if (_fileDataInByte == null)
                    {
                        await DisplayAlert("Validation Error", "Please select file to upload", "Ok");
                        return;
                    }
                }

                try
                {
                    SharedUtility.ShowLoading("Loading...");
                    if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                    {
                        // fileByte stays null when only the date changes, and fileName keeps the
                        // stored name; fileType starts as "Image" and is replaced by the picked
                        // file's type if there is one.
                        DocumentUpdateInfoEntity documentUpdateInfoData = new DocumentUpdateInfoEntity()
                        {
                            therapistId = App.TherapistId,
                            Directory = App.Directory,
                            documentId = documentInfoData.documentId,
                            documentDate = selectedDocumentDate,
                            Status = 1,
                            Comment = "NEW",
                            fileByte = _fileDataInByte,
                            fileName = documentInfoData.documentFileName,
                            fileType = "Image"
                        };
                        if (!string.IsNullOrEmpty(_fileType))
                        {
                            documentUpdateInfoData.fileType = _fileType;
                        }

                        ObrotoServices obrotoServices = new ObrotoServices();
                        WebServiceResponseResult DocumentResultData = await obrotoServices.SaveSingleDocumentTemp(documentUpdateInfoData);

                        Utility.SharedUtility.HideLoading();
                        // A non-OK result is not thrown; the else branch reads the message from
                        // the response body.
                        if (DocumentResultData.responseCode == ResponseResultCode.OK)
                        {
                            Utility.SharedUtility.ShowSuccess("Thank you for uploading the credential", 2500);
                            // The short wait keeps the success toast visible before navigating
                            // away.
                            await System.Threading.Tasks.Task.Delay(2000);                            
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                ContentPage redirectPage = new CredentialList();
                                if (_redirectPage)
                                {
                                    redirectPage = new SignUpCertificateUploadList();
                                }
                                // With a stack of A, B and this page (count 3), the first call
                                // removes index 2, this page, and the second removes index 1, B.
                                // The new page is then pushed on top of A.
                                this.Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]);
                                this.Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]);
                                await this.Navigation.PushAsync(redirectPage);
                            }
                            else {
                                await this.Navigation.PopAsync();
                            }
                        }
                        else
                        {
                            // If responseData is not a ResponseErrorResult in JSON form, the
                            // exception lands in the catch below and shows the generic
                            // communication error.
                            string error = JsonConvert.DeserializeObject<ResponseErrorResult>(DocumentResultData.responseData).Message;
                            Utility.SharedUtility.ShowError(error, 2500);
                        }
                    }
                    else
                    {
                        Utility.SharedUtility.HideLoading();
                        await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                    }

                }
                catch (Exception ex)
                {
                    // Hides the loading indicator on every failure path so it does not stay on
                    // screen.
                    Utility.SharedUtility.HideLoading();
                    Utility.SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                    Utility.SharedUtility.SendExceptionData("CertificateUpload-ButtonSave_Clicked", ex.ToString());
                }
            }
            else
            {
                Utility.SharedUtility.ShowError("Please select file to upload", 2500);
            }

        }

        private void ButtonDownload_Clicked(object sender, EventArgs e)
        {
            Button btnDownload = (Button)sender;
            // The button's CommandParameter holds the document address. It is opened with
            // Device.OpenUri, so the platform's own handler displays or downloads it.
            if (btnDownload != null && !string.IsNullOrEmpty(btnDownload.CommandParameter.ToString()))
            {
                Device.OpenUri(new Uri(btnDownload.CommandParameter.ToString()));
            }
        }

    }
}
