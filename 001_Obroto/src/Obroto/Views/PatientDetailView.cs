/*
 * Shows one patient's details and routes taps on that screen to phone calls, maps, popups and
 * signature or frequency flows. OnAppearing builds a fresh PatientDetailViewModel from the stored
 * patient name and makes it the BindingContext, and every handler reads patient data from that
 * model's PatientDetail. The phone handlers collect non-empty numbers, dial a lone number directly
 * and show an action sheet when there are several. Therapist-document rows carry a file path or
 * FileId in each button's CommandParameter, which the click handlers turn into an opened URI, a
 * send popup or a delete request. Handlers that touch _PatientDetailViewModel depend on
 * OnAppearing having run first.
 */
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientDetailView : ContentPage
    {
        /// <summary>
        /// Stays null until the first OnAppearing and is replaced on each later appearance. The tap
        /// handlers dereference it without a null check, so they rely on the page having appeared.
        /// </summary>
        public PatientDetailViewModel _PatientDetailViewModel;
        /// <summary>
        /// These public fields point at controls declared under other names in the page's markup,
        /// so code that holds this page can reach those controls through them. The constructor
        /// fills them in.
        /// </summary>
        public CustomStackLayout.Forms.Plugin.RoundedStackLayout RSLAgencyInfo;
        public StackLayout StackLayoutControl;
        public CustomStackLayout.Forms.Plugin.RoundedStackLayout RSLFrequency;
        public StackLayout StackLayoutControlTherapistGroup;
        public CustomStackLayout.Forms.Plugin.RoundedStackLayout RSLTherapitGroup;
        public ListView LTherapistDocumentListView;
        public StackLayout StackLayoutControlTherapistDocument;
        /// <summary>
        /// Kept from the constructor so each OnAppearing can pass the same name to a new view
        /// model.
        /// </summary>
        public string PatientName;
        
        /// <summary>
        /// Chains to the parameterless constructor first, because the controls referenced below
        /// must already exist before bindings are set on them or their references are copied.
        /// </summary>
        public PatientDetailView(string patientName) : this()
        {
            #region SetBinding For therapist Document Update Delete Tap



            // The binding source is CurrentSelectedTherapistDocument on whatever BindingContext is
            // present. No context exists yet, so the binding resolves only after OnAppearing
            // assigns the view model. ObjectToBoolInvertedConverter turns that object into
            // IsVisible.
            StackAddUpdateDocument.SetBinding(StackLayout.IsVisibleProperty, new Binding("CurrentSelectedTherapistDocument", mode: BindingMode.TwoWay,
                                              converter: new ObjectToBoolInvertedConverter()));


            // The label text comes from the same source property, run through
            // UpdateTherapistDocumentEnableConverter, so the label and the stack above it follow
            // one selection.
            LabelAddUpdateDocument.SetBinding(Label.TextProperty, new Binding("CurrentSelectedTherapistDocument", mode: BindingMode.TwoWay,
                                              converter: new UpdateTherapistDocumentEnableConverter()));
            #endregion
            // Stored in a static App member, so any code that reads App.CallingPage afterwards
            // gets this page until something else assigns it.
            App.CallingPage = this;
            PatientName = patientName;
            // An empty back-button title sets the text of the back button on pages pushed on top
            // of this one.
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");           
            Obroto.Utility.SharedUtility.ToolbarTopRight(this, true);
            // Copies references to the named controls into the public fields declared above. Later
            // changes to a control's name in markup have to be made here too.
            RSLAgencyInfo = SLAgencyInfo;
            StackLayoutControl = StackLayoutFrequencyView;
            RSLFrequency = SLFrequency;
            StackLayoutControlTherapistGroup = StackLayoutTherapistGroup;
            RSLTherapitGroup = SLTherapitGroup;
            LTherapistDocumentListView = TherapistDocumentListView;
            StackLayoutControlTherapistDocument = StackLayoutTherapistDocument;

        }

        /// <summary>
        /// Runs on every appearance, including a return from a pushed page or popup, so the page
        /// always rebinds to newly built state.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The loading indicator covers only the synchronous view-model constructor.
            // HideLoading runs as soon as the constructor returns, and nothing here awaits further
            // loading.
            SharedUtility.ShowLoading("Loading...");
            // The page passes itself in, so the view model can use this page, for example through
            // the public control fields.
            _PatientDetailViewModel = new PatientDetailViewModel(this, PatientName);
            BindingContext = _PatientDetailViewModel;
            
            SharedUtility.HideLoading();

        }
        /// <summary>
        /// Collects up to four patient numbers in the order PhoneNo, PhoneNo2, PhoneNo3, PhoneNo4
        /// and skips null or empty ones.
        /// </summary>
        private async void ImagePhone_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                // count always equals arrPhoneNumbers.Count. phoneNumber ends up holding the last
                // number added.
                int count = 0;
                string phoneNumber = "";
                System.Collections.Generic.List<string> arrPhoneNumbers = new System.Collections.Generic.List<string>();
                
                if (!string.IsNullOrEmpty(_PatientDetailViewModel.PatientDetail.PhoneNo))
                {
                    phoneNumber = _PatientDetailViewModel.PatientDetail.PhoneNo;
                    arrPhoneNumbers.Add(phoneNumber);
                    count++;
                }
                if (!string.IsNullOrEmpty(_PatientDetailViewModel.PatientDetail.PhoneNo2))
                {
                    phoneNumber = _PatientDetailViewModel.PatientDetail.PhoneNo2;
                    arrPhoneNumbers.Add(phoneNumber);
                    count++;
                }
                if (!string.IsNullOrEmpty(_PatientDetailViewModel.PatientDetail.PhoneNo3))
                {
                    phoneNumber = _PatientDetailViewModel.PatientDetail.PhoneNo3;
                    arrPhoneNumbers.Add(phoneNumber);
                    count++;
                }
                if (!string.IsNullOrEmpty(_PatientDetailViewModel.PatientDetail.PhoneNo4))
                {
                    phoneNumber = _PatientDetailViewModel.PatientDetail.PhoneNo4;
                    arrPhoneNumbers.Add(phoneNumber);
                    count++;
                }
                // When no number is filled in, the tap does nothing.
                if (count > 0)
                {
                    // With exactly one number, phoneNumber is that number. For example, if only
                    // PhoneNo3 is set, count is 1 and PhoneNo3 is dialed without showing a sheet.
                    if (count == 1)
                    {
                        SharedUtility.OpenPhoneCall(phoneNumber, this);
                    }
                    else
                    {
                        // The action sheet lists the numbers in collection order and returns the
                        // chosen string, or the cancel text "Cancel".
                        string action = await DisplayActionSheet("PHONE NUMBERS", "Cancel", null, arrPhoneNumbers.ToArray());
                        // Only a result other than the cancel text is dialed, and the selected
                        // number string is passed through unchanged.
                        if (action != "Cancel")
                        {
                            SharedUtility.OpenPhoneCall(action, this);
                        }
                    }

                }
            }

            catch (System.Exception ex)
            {
                // Only the exception message is reported, under a tag naming this page and
                // handler. The user sees nothing.
                SharedUtility.SendExceptionData("PatientDetailView-ImagePhone_Tapped", ex.Message);

            }
        }
        /// <summary>
        /// Hands the patient's address straight to SharedUtility.OpenMap without checking for an
        /// empty value.
        /// </summary>
        private void ImageMap_Tapped(object sender, System.EventArgs e)
        {
            SharedUtility.OpenMap(_PatientDetailViewModel.PatientDetail.PatientAddress);
        }
        /// <summary>
        /// Passes the patient status from the view model's PatientDetail, so the actions offered
        /// follow that record's status.
        /// </summary>
        private async void ImageSetting_Tapped(object sender, System.EventArgs e)
        {
           await SharedUtility.PatientActions(this, _PatientDetailViewModel.PatientDetail.PatientStatus);
        }

       
        /// <summary>
        /// Dials the alternate contact only when that field has text. Otherwise the tap has no
        /// effect.
        /// </summary>
        private void ImageAltContactPhone_Tapped(object sender, System.EventArgs e)
        {
            var AltContactPhone = _PatientDetailViewModel.PatientDetail.AltContactPhone;
            if (!string.IsNullOrEmpty(AltContactPhone))
            {
                SharedUtility.OpenPhoneCall(AltContactPhone, this);
            }

        }

        /// <summary>
        /// Follows the same pattern as ImagePhone_Tapped with two RN numbers. A single filled
        /// number is dialed directly, and two filled numbers bring up a sheet titled for RN
        /// numbers.
        /// </summary>
        private async void ImageRNPhone_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                int count = 0;
                string phoneNumber = "";
                System.Collections.Generic.List<string> arrPhoneNumbers = new System.Collections.Generic.List<string>();

                if (!string.IsNullOrEmpty(_PatientDetailViewModel.PatientDetail.RNContactPhone))
                {
                    phoneNumber = _PatientDetailViewModel.PatientDetail.RNContactPhone;
                    arrPhoneNumbers.Add(phoneNumber);
                    count++;
                }
                if (!string.IsNullOrEmpty(_PatientDetailViewModel.PatientDetail.RNContactPhone2))
                {
                    phoneNumber = _PatientDetailViewModel.PatientDetail.RNContactPhone2;
                    arrPhoneNumbers.Add(phoneNumber);
                    count++;
                }

                // If both RN fields are empty, count stays 0 and nothing happens.
                if (count > 0)
                {
                    if (count == 1)
                    {
                        SharedUtility.OpenPhoneCall(phoneNumber, this);
                    }
                    else
                    {
                        string action = await DisplayActionSheet("RN PHONE NUMBERS", "Cancel", null, arrPhoneNumbers.ToArray());
                        if (action != "Cancel")
                        {
                            SharedUtility.OpenPhoneCall(action, this);
                        }
                    }

                }
            }

            catch (System.Exception ex)
            {
                SharedUtility.SendExceptionData("PatientDetailView-ImageRNPhone_Tapped", ex.Message);

            }
        }

        /// <summary>
        /// Handles DoctorPhone1 and DoctorPhone2 with the same one-or-many rule as the other
        /// multi-number handlers.
        /// </summary>
        private async void ImageDoctorPhone_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                int count = 0;
                string phoneNumber = "";
                System.Collections.Generic.List<string> arrPhoneNumbers = new System.Collections.Generic.List<string>();

                // For example, with DoctorPhone1 empty and DoctorPhone2 set, count is 1 and
                // phoneNumber is DoctorPhone2, which is dialed directly.
                if (!string.IsNullOrEmpty(_PatientDetailViewModel.PatientDetail.DoctorPhone1))
                {
                    phoneNumber = _PatientDetailViewModel.PatientDetail.DoctorPhone1;
                    arrPhoneNumbers.Add(phoneNumber);
                    count++;
                }
                if (!string.IsNullOrEmpty(_PatientDetailViewModel.PatientDetail.DoctorPhone2))
                {
                    phoneNumber = _PatientDetailViewModel.PatientDetail.DoctorPhone2;
                    arrPhoneNumbers.Add(phoneNumber);
                    count++;
                }

                if (count > 0)
                {
                    if (count == 1)
                    {
                        SharedUtility.OpenPhoneCall(phoneNumber, this);
                    }
                    else
                    {
                        string action = await DisplayActionSheet("DOCTOR PHONE NUMBERS", "Cancel", null, arrPhoneNumbers.ToArray());
                        if (action != "Cancel")
                        {
                            SharedUtility.OpenPhoneCall(action, this);
                        }
                    }

                }
            }

            catch (System.Exception ex)
            {
                // Failures here are reported under this handler's own tag.
                SharedUtility.SendExceptionData("PatientDetailView-ImageDoctorPhone_Tapped", ex.Message);

            }
        }
        /// <summary>
        /// This handler and the therapist and assistant handlers below each dial one field when it
        /// is non-empty and have no try/catch.
        /// </summary>
        private void ImageAgencyPhone_Tapped(object sender, System.EventArgs e)
        {
            var AgencyPhoneNumber = _PatientDetailViewModel.PatientDetail.AgencyPhoneNumber;
            if (!string.IsNullOrEmpty(AgencyPhoneNumber))
            {
                SharedUtility.OpenPhoneCall(AgencyPhoneNumber, this);
            }
        }

        private void ImageTherapistPhone_Tapped(object sender, System.EventArgs e)
        {
            var TherapistPhone = _PatientDetailViewModel.PatientDetail.TherapistPhone;
            if (!string.IsNullOrEmpty(TherapistPhone))
            {
                SharedUtility.OpenPhoneCall(TherapistPhone, this);
            }
        }

        private void ImageAssistantPhone_Tapped(object sender, System.EventArgs e)
        {
            var AssistantPhone = _PatientDetailViewModel.PatientDetail.AssistantPhone;
            if (!string.IsNullOrEmpty(AssistantPhone))
            {
                SharedUtility.OpenPhoneCall(AssistantPhone, this);
            }
        }

        /// <summary>
        /// Clearing the selection removes the row highlight so the same row can be tapped again.
        /// The resulting selection change carries a null item and changes nothing further.
        /// </summary>
        private void FrequencyListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            FrequencyListView.SelectedItem = null;

        }

        /// <summary>
        /// The popup receives this page so it can act on it. PushPopupAsync comes from the
        /// Rg.Plugins.Popup navigation extensions.
        /// </summary>
        private async void TapAddUpdateDocument_Tapped(object sender, System.EventArgs e)
        {
            PatientTherapistDocument PTDPopupPage = new PatientTherapistDocument(this);
            await Navigation.PushPopupAsync(PTDPopupPage);
        }

        /// <summary>
        /// In the document template this button's CommandParameter is bound to the row's
        /// TherapistFilePath.
        /// </summary>
        private void ButtonViewTherapistDocument_Clicked(object sender, System.EventArgs e)
        {
            var button = (Button)sender;
            // A missing or empty path is ignored, and the check uses the null-conditional operator
            // so a null parameter does not throw.
            if (button != null && !string.IsNullOrEmpty(button.CommandParameter?.ToString()))
            {
                // The path must be an absolute URI for the System.Uri constructor. Device.OpenUri
                // hands it to the platform to open.
                Device.OpenUri(new System.Uri(button.CommandParameter.ToString()));
            }
            
                                     
        }

        /// <summary>
        /// In the template this button's CommandParameter is bound to the row's FileId.
        /// </summary>
        private async void ButtonSendTherapistDocument_Clicked(object sender, System.EventArgs e)
        {
            var button = (Button)sender;
            if (button != null)
            {

                try
                {
                    // Convert.ToInt32 turns a null parameter into 0 and throws FormatException for
                    // text that is not a number. The signed-in App.UserName goes to the send popup
                    // with the ID.
                    PatientTherapistDocumentSend  PTDPopupPage = new PatientTherapistDocumentSend(System.Convert.ToInt32(button.CommandParameter), App.UserName);
                    await Navigation.PushPopupAsync(PTDPopupPage);
                }
                catch (System.Exception ex)
                {
                    // Unlike the phone handlers, this reports ex.ToString(), so the stack trace is
                    // included.
                    SharedUtility.SendExceptionData("PatientDetailView-ButtonSendTherapistDocument_Clicked", ex.ToString());

                }
            }


        }

        /// <summary>
        /// Clears the selection for the same reason as the frequency list.
        /// </summary>
        private void PatientGroupChartListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            PatientGroupChartListView.SelectedItem = null;
        }

        private void TherapistDocumentListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            TherapistDocumentListView.SelectedItem = null;
        }

        /// <summary>
        /// In the template this button's CommandParameter is bound to FileId, and the button is
        /// shown only when the row's IsVisibleDeleteButton is true.
        /// </summary>
        private async void ButtonDeleteTherapistDocument_Clicked(object sender, System.EventArgs e)
        {
            var button = (Button)sender;
            if (button != null)
            {
                try
                {
                    // The ID and this page go to the view model's DeletePatientTherapistDOcument,
                    // which does the deletion work.
                    int DocumentID = button != null ? System.Convert.ToInt32(button.CommandParameter) : 0;
                    await _PatientDetailViewModel.DeletePatientTherapistDOcument(DocumentID, this);
                }
                catch (System.Exception ex)
                {
                    // Hides any loading indicator that may still be showing when the delete
                    // throws, then reports the full exception text.
                    SharedUtility.HideLoading();
                    SharedUtility.SendExceptionData("PatientDetailView-ButtonSendTherapistDocument_Clicked", ex.ToString());

                }
            }
        }

        /// <summary>
        /// Chooses a signature flow. When App.UserType is true, the regular signature page opens at
        /// once. Otherwise the patient status is checked.
        /// </summary>
        private async void ImageSignature_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                if(App.UserType)
                {
                    // SignatureActionType is a static App setting, and it is assigned before
                    // PatientSignature is called.
                    App.SignatureActionType = "Regular";
                    SharedUtility.PatientSignature(this);
                }
                else
                {
                    // Compares against App.PatientStatus, the static app value, and not the status
                    // held in this page's view model.
                    if (App.PatientStatus == (int)PageEnumeration.PatientStatus.PendingEvaluation)
                    {
                        // Only a pending-evaluation patient whose signature check returns true
                        // gets the confirm prompt.
                        if (await SharedUtility.CheckPatientSignature(this) == true)
                        {
                            // Yes goes to the frequency flow. No falls back to the same
                            // signature-type actions used on every other branch.
                            if (await DisplayAlert("Confirm", "Oops! You already submitted a signature page for the eval. We need you to submit a frequency for approval. Do this now?", "Yes", "No") == true)
                            {
                                await SharedUtility.FrequencyAsync(this);
                            }
                            else
                            {
                                await SharedUtility.PatientSignatureTypeActions(this);
                            }
                        }
                        else
                        {
                            await SharedUtility.PatientSignatureTypeActions(this);
                        }

                    }
                    else
                    {
                        // Any status other than pending evaluation goes straight to the
                        // signature-type actions.
                        await SharedUtility.PatientSignatureTypeActions(this);
                    }
                }

            }
            
            catch (System.Exception ex)
            {
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("PatientDetailView-ImageSignature_Tapped", ex.ToString());

            }
        }

        /// <summary>
        /// Selections in this list are left as they are, so the row stays highlighted.
        /// </summary>
        private void OtherFrequencyListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        /// <summary>
        /// Builds a ViewCell with four stacked labels: frequency code and evaluation, effective and
        /// end dates. Each label uses a Binding stringFormat, so a FrequencyCode of 3 shows as
        /// "Frequency: 3".
        /// </summary>
        private static DataTemplate CreateFrequencyItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var frequencyLabel = new Label();
                // Dates are formatted by string.Format with the bound value's default text form,
                // because no date format is given.
                frequencyLabel.SetBinding(Label.TextProperty, new Binding("FrequencyCode", stringFormat: "Frequency: {0}"));

                var evaluationDateLabel = new Label();
                evaluationDateLabel.SetBinding(Label.TextProperty, new Binding("EvaluationDate", stringFormat: "Eval. Date: {0}"));

                var effectiveDateLabel = new Label();
                effectiveDateLabel.SetBinding(Label.TextProperty, new Binding("EffectiveDate", stringFormat: "Effective Date: {0}"));

                var endDateLabel = new Label();
                endDateLabel.SetBinding(Label.TextProperty, new Binding("EndDate", stringFormat: "End  Date: {0}"));

                var itemLayout = new StackLayout
                {
                    Padding = new Thickness(10),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                itemLayout.Children.Add(frequencyLabel);
                itemLayout.Children.Add(evaluationDateLabel);
                itemLayout.Children.Add(effectiveDateLabel);
                itemLayout.Children.Add(endDateLabel);

                return new ViewCell { View = itemLayout };
            });
        }

        /// <summary>
        /// Binds the same four labels as CreateFrequencyItemTemplate. Only the padding differs: 25
        /// on the left and none elsewhere, instead of 10 on every side.
        /// </summary>
        private DataTemplate CreateFrequencyTemplate()
        {
            return new DataTemplate(() =>
            {
                var frequencyLabel = new Label();
                frequencyLabel.SetBinding(Label.TextProperty, new Binding("FrequencyCode", stringFormat: "Frequency: {0}"));

                var evaluationDateLabel = new Label();
                evaluationDateLabel.SetBinding(Label.TextProperty, new Binding("EvaluationDate", stringFormat: "Eval. Date: {0}"));

                var effectiveDateLabel = new Label();
                effectiveDateLabel.SetBinding(Label.TextProperty, new Binding("EffectiveDate", stringFormat: "Effective Date: {0}"));

                var endDateLabel = new Label();
                endDateLabel.SetBinding(Label.TextProperty, new Binding("EndDate", stringFormat: "End  Date: {0}"));

                var layout = new StackLayout
                {
                    Padding = new Thickness(25, 0, 0, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.Children.Add(frequencyLabel);
                layout.Children.Add(evaluationDateLabel);
                layout.Children.Add(effectiveDateLabel);
                layout.Children.Add(endDateLabel);

                return new ViewCell { View = layout };
            });
        }

        /// <summary>
        /// Builds one cell per therapist document with a white caption and a centered row of view,
        /// send and delete buttons. It is an instance method because the buttons subscribe to this
        /// page's handlers.
        /// </summary>
        private DataTemplate CreateTherapistDocumentTemplate()
        {
            return new DataTemplate(() =>
            {
                var captionLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.White
                };
                captionLabel.SetBinding(Label.TextProperty, new Binding("TherapistFileCaption"));

                var buttonViewTherapistDocument = new Button
                {
                    Image = "view_files.png",
                    HeightRequest = 40,
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.Transparent
                };
                buttonViewTherapistDocument.SetBinding(Button.CommandParameterProperty, new Binding("TherapistFilePath"));
                // The factory lambda runs once for each cell the list creates, so each cell's
                // buttons get their own handler subscription.
                buttonViewTherapistDocument.Clicked += ButtonViewTherapistDocument_Clicked;

                var buttonSendTherapistDocument = new Button
                {
                    Image = "send_mail.png",
                    HeightRequest = 40,
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.Transparent
                };
                // The send and delete buttons both carry FileId, and the handlers convert it to an
                // int.
                buttonSendTherapistDocument.SetBinding(Button.CommandParameterProperty, new Binding("FileId"));
                buttonSendTherapistDocument.Clicked += ButtonSendTherapistDocument_Clicked;

                var buttonDeleteTherapistDocument = new Button
                {
                    BackgroundColor = Color.Transparent,
                    Image = "delete_button.png"
                };
                // Delete visibility comes from each row's IsVisibleDeleteButton, so rows can show
                // or hide delete independently.
                buttonDeleteTherapistDocument.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleDeleteButton"));
                buttonDeleteTherapistDocument.SetBinding(Button.CommandParameterProperty, new Binding("FileId"));
                buttonDeleteTherapistDocument.BorderColor = Color.Transparent;
                buttonDeleteTherapistDocument.Clicked += ButtonDeleteTherapistDocument_Clicked;

                var buttonsLayout = new StackLayout
                {
                    Padding = new Thickness(5),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center
                };
                buttonsLayout.Children.Add(buttonViewTherapistDocument);
                buttonsLayout.Children.Add(buttonSendTherapistDocument);
                buttonsLayout.Children.Add(buttonDeleteTherapistDocument);

                var layout = new StackLayout
                {
                    Padding = new Thickness(5),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.Children.Add(captionLabel);
                layout.Children.Add(buttonsLayout);

                return new ViewCell { View = layout };
            });
        }
    }
}
