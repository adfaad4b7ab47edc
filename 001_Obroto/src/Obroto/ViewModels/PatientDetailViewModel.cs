/*
 * Backs the patient detail page. On construction it loads four things from ObrotoServices, one
 * after another: the patient record, the frequency list, the therapist document list and the
 * therapist group chart. Results fill observable collections and a set of Show* flags the page
 * binds to, while some visibility and height values are written straight onto named controls of
 * the PatientDetailView it holds. The patient record also refreshes shared App fields, including
 * App.PatientId, which the later requests then use. IsBusy is shared by the load, the document
 * refresh and the phone tap, so while one runs the others return at once.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Obroto.Views;

namespace Obroto.ViewModels
{
    public class PatientDetailViewModel : ObrotoBaseViewModel
    {
        /// <summary>
        /// The page must be non-null, because LoadDataAsync writes to its controls. Title starts as
        /// the passed name and is replaced by the server's display name once the record loads.
        /// </summary>
        public PatientDetailViewModel(PatientDetailView page, string patientName)
        {
            Title = patientName;
            CurrentPage = page;

            // The collections are created once here and later filled with ReplaceRange, so bound
            // views keep the same instances across reloads.
            FrequencyDataList = new ObservableRangeCollection<GetFrequencyDetail>();
            PatientTherapistDocumentDataList = new ObservableRangeCollection<PatientTherapitFileEntity>();
            PatientGroupChart = new ObservableRangeCollection<PatientGroupChartEntity>();

            // An empty record lets bindings read PatientDetail before the first response arrives.
            PatientDetail = new PatientDetailEntity();

            TapGestureonPatientGroupPhoneCommand = new Xamarin.Forms.Command(TapGestureonPatientGroupPhone);
            // Started without awaiting, so the constructor returns while the requests are still
            // running; errors are caught and reported inside LoadDataAsync.
            LoadDataAsync();
        }

        PatientDetailEntity _patientDetail;
        public PatientDetailEntity PatientDetail
        {
            get { return _patientDetail; }
            set { SetProperty(ref _patientDetail, value); }
        }

        ObservableRangeCollection<GetFrequencyDetail> frequencyDataList;
        public ObservableRangeCollection<GetFrequencyDetail> FrequencyDataList
        {
            get { return frequencyDataList; }
            set { SetProperty(ref frequencyDataList, value); }
        }

        PatientDetailView patientDetailView;
        private PatientDetailView CurrentPage
        {
            get { return patientDetailView; }
            set { SetProperty(ref patientDetailView, value); }
        }

        public int FrequencyTempCount { get; set; }

        public int FrequencyCount { get; set; }

        /// <summary>
        /// The visibility flags from here down are only ever set to true, by LoadDataAsync, each
        /// when its backing field on PatientDetail is non-empty; a later reload does not set them
        /// back to false.
        /// </summary>
        bool _showPhoneIcon;
        public bool ShowPhoneIcon
        {
            get { return _showPhoneIcon; }
            set { SetProperty(ref _showPhoneIcon, value); }
        }

        bool _showAddressIcon;
        public bool ShowAddressIcon
        {
            get { return _showAddressIcon; }
            set { SetProperty(ref _showAddressIcon, value); }
        }

        bool _show30DayReeval;
        public bool Show30DayReeval
        {
            get { return _show30DayReeval; }
            set { SetProperty(ref _show30DayReeval, value); }
        }

        bool _showEmergencyContactInfo;
        public bool ShowEmergencyContactInfo
        {
            get { return _showEmergencyContactInfo; }
            set { SetProperty(ref _showEmergencyContactInfo, value); }
        }

        bool _showEmergencyContactName;
        public bool ShowEmergencyContactName
        {
            get { return _showEmergencyContactName; }
            set { SetProperty(ref _showEmergencyContactName, value); }
        }

        bool _showEmergencyContactPhone;
        public bool ShowEmergencyContactPhone
        {
            get { return _showEmergencyContactPhone; }
            set { SetProperty(ref _showEmergencyContactPhone, value); }
        }

        bool _showRNPhoneIcon;
        public bool ShowRNPhoneIcon
        {
            get { return _showRNPhoneIcon; }
            set { SetProperty(ref _showRNPhoneIcon, value); }
        }


        bool _showAgencyPhoneIcon;
        public bool ShowAgencyPhoneIcon
        {
            get { return _showAgencyPhoneIcon; }
            set { SetProperty(ref _showAgencyPhoneIcon, value); }
        }

        bool _showTherapistPhoneIcon;
        public bool ShowTherapistPhoneIcon
        {
            get { return _showTherapistPhoneIcon; }
            set { SetProperty(ref _showTherapistPhoneIcon, value); }
        }

        bool _showAssistantPhoneIcon;
        public bool ShowAssistantPhoneIcon
        {
            get { return _showAssistantPhoneIcon; }
            set { SetProperty(ref _showAssistantPhoneIcon, value); }
        }


        bool _showDoctorPhoneIcon;
        public bool ShowDoctorPhoneIcon
        {
            get { return _showDoctorPhoneIcon; }
            set { SetProperty(ref _showDoctorPhoneIcon, value); }
        }

        bool _showDoctorName;
        public bool ShowDoctorName
        {
            get { return _showDoctorName; }
            set { SetProperty(ref _showDoctorName, value); }
        }

        bool _showSOCDate;
        public bool ShowSOCDate
        {
            get { return _showSOCDate; }
            set { SetProperty(ref _showSOCDate, value); }
        }

        bool _showROCDate;
        public bool ShowROCDate
        {
            get { return _showROCDate; }
            set { SetProperty(ref _showROCDate, value); }
        }


        ObservableRangeCollection<PatientTherapitFileEntity> patientTherapistDocumentDataList;
        public ObservableRangeCollection<PatientTherapitFileEntity> PatientTherapistDocumentDataList
        {
            get { return patientTherapistDocumentDataList; }
            set { SetProperty(ref patientTherapistDocumentDataList, value); }
        }

        bool _showPatientTherapistDocumentList;
        public bool ShowPatientTherapistDocumentList
        {
            get { return _showPatientTherapistDocumentList; }
            set { SetProperty(ref _showPatientTherapistDocumentList, value); }
        }

        ObservableRangeCollection<PatientGroupChartEntity> patientGroupChart;
        public ObservableRangeCollection<PatientGroupChartEntity> PatientGroupChart
        {
            get { return patientGroupChart; }
            set { SetProperty(ref patientGroupChart, value); }
        }

        /// <summary>
        /// Bound to taps on phone numbers in the group chart; the command parameter is the number
        /// to dial.
        /// </summary>
        public ICommand TapGestureonPatientGroupPhoneCommand { get; }



        /// <summary>
        /// Loads all four sections in order. A non-OK status on one request only skips or hides
        /// that section and the next request still runs; an exception stops the remaining requests
        /// and goes to the catch. Returns at once if IsBusy is already set.
        /// </summary>
        protected async void LoadDataAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                FrequencyDataList.Clear();
                PatientTherapistDocumentDataList.Clear();

                ObrotoServices webService = new ObrotoServices();
                // App.PatientId is read here, before the record below overwrites it with the
                // server's value.
                WebServiceResponseResult ResponseResult = await webService.PatientDetail(App.PatientId);
                if (ResponseResult.responseCode == (int)HttpStatusCode.OK)
                {

                    PatientDetail = JsonConvert.DeserializeObject<PatientDetailEntity>(ResponseResult.responseData);
                    Title = PatientDetail.PatientDisplayName;
                    // These App fields are shared state; the manual signature list, for one, reads
                    // App.PatientName and App.PatientId.
                    App.CurrentPatientTherapistId = PatientDetail.TherapistId;
                    App.PatientId = PatientDetail.PatientId;
                    App.PatientName = PatientDetail.PatientDisplayName;
                    // Starts with an SOC prefix and is replaced with an ROC prefix below when the
                    // record has an ROCDate; both are formatted from CareStartDate.
                    App.CareStartDate = "SOC: " + DataFormat.DateToString(PatientDetail.CareStartDate);
                    App.PatientStatus = PatientDetail.PatientStatus;

                    if (!string.IsNullOrEmpty(PatientDetail.PatientAddress))
                        ShowAddressIcon = true;

                    // Counts the four phone fields; any non-empty one is enough to show the phone
                    // icon.
                    int iPhoneNo = 0;
                    if (!string.IsNullOrEmpty(PatientDetail.PhoneNo))
                        ++iPhoneNo;

                    if (!string.IsNullOrEmpty(PatientDetail.PhoneNo2))
                        ++iPhoneNo;

                    if (!string.IsNullOrEmpty(PatientDetail.PhoneNo3))
                        ++iPhoneNo;

                    if (!string.IsNullOrEmpty(PatientDetail.PhoneNo4))
                        ++iPhoneNo;

                    if (iPhoneNo > 0)
                        ShowPhoneIcon = true;

                    if (PatientDetail.EvalDate30 != null)
                        Show30DayReeval = true;

                    // Concatenating the fields makes the test true when any one of them is
                    // non-empty, since null parts concatenate as empty strings.
                    if (!string.IsNullOrEmpty(PatientDetail.AltContactName + PatientDetail.AltContactRelation + PatientDetail.AltContactPhone))
                        ShowEmergencyContactInfo = true;
                    if (!string.IsNullOrEmpty(PatientDetail.AltContactName + PatientDetail.AltContactRelation))
                        ShowEmergencyContactName = true;

                    if (!string.IsNullOrEmpty(PatientDetail.AltContactPhone))
                        ShowEmergencyContactPhone = true;



                    // Either RN number is enough to show the RN phone icon.
                    if (!string.IsNullOrEmpty(PatientDetail.RNContactPhone))
                        ShowRNPhoneIcon = true;
                    if (!string.IsNullOrEmpty(PatientDetail.RNContactPhone2))
                        ShowRNPhoneIcon = true;

                    if (!string.IsNullOrEmpty(PatientDetail.AgencyPhoneNumber))
                        ShowAgencyPhoneIcon = true;

                    if (!string.IsNullOrEmpty(PatientDetail.TherapistPhone))
                        ShowTherapistPhoneIcon = true;

                    if (!string.IsNullOrEmpty(PatientDetail.AssistantPhone))
                        ShowAssistantPhoneIcon = true;

                    if (!string.IsNullOrEmpty(PatientDetail.SOCDate))
                        ShowSOCDate = true;

                    if (!string.IsNullOrEmpty(PatientDetail.ROCDate))
                    {
                        ShowROCDate = true;
                        App.CareStartDate = "ROC: " + DataFormat.DateToString(PatientDetail.CareStartDate);
                    }

                    // Builds a "Last, First" doctor name in DoctorLastFirstName. First "Ann" and
                    // last "Lee" give "Lee, Ann"; only last "Lee" gives "Lee"; only first "Ann"
                    // gives "Ann". When the first name is empty, any value the server sent in
                    // DoctorLastFirstName is kept and gets the last name prefixed.
                    if (!string.IsNullOrEmpty(PatientDetail.DoctorFirstName))
                        PatientDetail.DoctorLastFirstName = PatientDetail.DoctorFirstName;

                    if (!string.IsNullOrEmpty(PatientDetail.DoctorLastFirstName))
                    {
                        if (!string.IsNullOrEmpty(PatientDetail.DoctorLastName))
                            PatientDetail.DoctorLastFirstName = PatientDetail.DoctorLastName + ", " + PatientDetail.DoctorLastFirstName;
                    }
                    else
                        PatientDetail.DoctorLastFirstName = PatientDetail.DoctorLastName;



                    if (!string.IsNullOrEmpty(PatientDetail.DoctorLastFirstName))
                        ShowDoctorName = true;


                    if (!string.IsNullOrEmpty(PatientDetail.DoctorPhone1))
                        ShowDoctorPhoneIcon = true;

                    if (!string.IsNullOrEmpty(PatientDetail.DoctorPhone2))
                        ShowDoctorPhoneIcon = true;

                    // Hidden first, then shown only when ShowAgencyInfo equals 1.
                    CurrentPage.RSLAgencyInfo.IsVisible = false;
                    if (PatientDetail.ShowAgencyInfo == 1)
                    {
                        CurrentPage.RSLAgencyInfo.IsVisible = true;
                    }
                }

                // Requested whether or not the record call succeeded.
                ResponseResult = await webService.GetFrequencyData(App.PatientId);
                if (ResponseResult.responseCode == (int)HttpStatusCode.OK)
                {
                    var frequencyList = JsonConvert.DeserializeObject<ObservableRangeCollection<GetFrequencyDetail>>(ResponseResult.responseData);
                    string lastEvaluationDate = "";
                    for (int i = 0; i < frequencyList.Count; ++i)
                    {
                        var evaluationdate = DataFormat.DateToString(frequencyList[i].EvaluationDate);
                        var effectivedate = DataFormat.DateToString(frequencyList[i].EffectiveDate);

                        // A formatted evaluation date of "01/01/0001" is treated as missing and
                        // blanked, and a blank evaluation date also blanks that row's effective
                        // date.
                        evaluationdate = evaluationdate == "01/01/0001" ? "" : evaluationdate;
                        effectivedate = evaluationdate == "" ? "" : effectivedate;

                        frequencyList[i].EvaluationDate = evaluationdate;
                        frequencyList[i].EffectiveDate = effectivedate;
                        frequencyList[i].EndDate = DataFormat.DateToString(frequencyList[i].EndDate);

                        // lastEvaluationDate holds the most recent non-empty evaluation date, so
                        // this can only fire after a dated row has been seen, which keeps i - 1 at
                        // 0 or more. Every undated row after that point clears the previous row's
                        // end date; for rows dated, blank, blank, the end dates of rows 0 and 1
                        // are cleared.
                        if (lastEvaluationDate != evaluationdate && string.IsNullOrEmpty(evaluationdate))
                            frequencyList[i - 1].EndDate = "";

                        if (!string.IsNullOrEmpty(evaluationdate))
                            lastEvaluationDate = evaluationdate;
                    }

                    // The height is a base of 30 plus 135 per row, so 3 rows give 30 + 405 = 435.
                    CurrentPage.StackLayoutControl.HeightRequest = (30 + (frequencyList.Count * 135));

                    // An empty list hides the frequency section, as a non-OK response does below.
                    if (frequencyList.Count == 0)
                        CurrentPage.RSLFrequency.IsVisible = false;

                    FrequencyDataList.ReplaceRange(frequencyList);
                }
                else
                    CurrentPage.RSLFrequency.IsVisible = false;

                PatientTherapistDocumentDataList.Clear();
                var therapistDocuments = new ObservableRangeCollection<PatientTherapitFileEntity>();
                ResponseResult = await webService.PatientTherapistFileList(Convert.ToInt32(App.PatientId), App.Directory);
                if (ResponseResult.responseCode == (int)HttpStatusCode.OK)
                {
                    therapistDocuments = JsonConvert.DeserializeObject<ObservableRangeCollection<PatientTherapitFileEntity>>(ResponseResult.responseData);
                    PatientTherapistDocumentDataList.ReplaceRange(therapistDocuments);

                    // The document list is shown only when documents exist. Its height is 60 plus
                    // 102 per document, so 2 documents give 264.
                    CurrentPage.LTherapistDocumentListView.IsVisible = therapistDocuments.Count > 0;
                    CurrentPage.StackLayoutControlTherapistDocument.HeightRequest = (60 + (therapistDocuments.Count * 102));

                }
                else
                    CurrentPage.LTherapistDocumentListView.IsVisible = false;

                // A non-OK response leaves the group section's visibility and height unchanged.
                var lstPatientGroupChart = new ObservableRangeCollection<PatientGroupChartEntity>();
                ResponseResult = await webService.GetPatientGroupChart(Convert.ToInt32(App.PatientId));
                if (ResponseResult.responseCode == (int)HttpStatusCode.OK)
                {
                    lstPatientGroupChart = JsonConvert.DeserializeObject<ObservableRangeCollection<PatientGroupChartEntity>>(ResponseResult.responseData);

                    PatientGroupChart.ReplaceRange(lstPatientGroupChart);


                    CurrentPage.RSLTherapitGroup.IsVisible = lstPatientGroupChart.Count > 0;

                    // The height starts at 35. Each group adds 240 with an assistant row or 120
                    // without, 35 more when it has any frequencies, and 130 per frequency. One
                    // group with an assistant and 2 frequencies gives 35 + 240 + 35 + 260 = 570.
                    int iHeight = 35;
                    foreach (var objEntity in lstPatientGroupChart)
                    {
                        iHeight = iHeight + (objEntity.ShowAssistantSL ? 240 : 120);

                        if (objEntity.FrequencyList.Count > 0)
                            iHeight = iHeight + 35;
                        iHeight = iHeight + (130 * objEntity.FrequencyList.Count);

                    }
                    CurrentPage.StackLayoutControlTherapistGroup.HeightRequest = iHeight;
                }
            }
            catch (Exception ex)
            {
                // The error is reported under this screen and function name. The finally block
                // hides the loading indicator again and clears IsBusy so later loads can run.
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData(EnumManager.ScreenName.PatientDetailViewModel + "-" + EnumManager.FuncitonName.LoadData, ex.Message);
            }
            finally
            {
                SharedUtility.HideLoading();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Refreshes only the therapist document section. It returns at once while any other IsBusy
        /// operation is running. Its height formula is 55 plus 100 per document, so 2 documents
        /// give 255, a different figure from the 60 plus 102 used in LoadDataAsync.
        /// </summary>
        public async Task BindTherapistDocumentList()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                PatientTherapistDocumentDataList.Clear();

                ObrotoServices webService = new ObrotoServices();
                ObservableRangeCollection<PatientTherapitFileEntity> therapistDocuments = new ObservableRangeCollection<PatientTherapitFileEntity>();
                WebServiceResponseResult ResponseResult = await webService.PatientTherapistFileList(Convert.ToInt32(App.PatientId), App.Directory);
                if (ResponseResult.responseCode == (int)HttpStatusCode.OK)
                {
                    therapistDocuments = JsonConvert.DeserializeObject<ObservableRangeCollection<PatientTherapitFileEntity>>(ResponseResult.responseData);
                    PatientTherapistDocumentDataList.ReplaceRange(therapistDocuments);

                    CurrentPage.LTherapistDocumentListView.IsVisible = therapistDocuments.Count > 0;
                    CurrentPage.StackLayoutControlTherapistDocument.HeightRequest = (55 + (therapistDocuments.Count * 100));
                }
                else
                    CurrentPage.LTherapistDocumentListView.IsVisible = false;

            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData(EnumManager.ScreenName.PatientViewModel + "-" + EnumManager.FuncitonName.ExecuteLoadItemsCommand, ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Asks for confirmation on the calling page, then checks the connection before calling the
        /// delete service. On success it shows a message and restarts the full LoadDataAsync
        /// without awaiting it. On any other status the response body is deserialized as a JSON
        /// string and shown as the error. This method does not check IsBusy.
        /// </summary>
        public async Task DeletePatientTherapistDOcument(int fileId, ContentPage _CallingPage)
        {
            try
            {
                if (await _CallingPage.DisplayAlert("Confirm", "are you sure you want to delete document?", "Yes", "No"))
                {
                    if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                    {
                        SharedUtility.ShowLoading("Loading...");
                        ObrotoServices webService = new ObrotoServices();
                        WebServiceResponseResult ResponseResult = await webService.PatientTherapistFileDelete(fileId);
                        // Hidden before the status check, so the indicator goes away on both
                        // outcomes.
                        SharedUtility.HideLoading();
                        if (ResponseResult.responseCode == (int)HttpStatusCode.OK)
                        {
                            SharedUtility.ShowSuccess("Record has been successfully deleted.", 2500);
                            LoadDataAsync();
                        }
                        else
                            SharedUtility.ShowError(JsonConvert.DeserializeObject<String>(ResponseResult.responseData), 2500);
                    }
                    else
                    {
                        await _CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                    }
                }

            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData(EnumManager.ScreenName.PatientDetailViewModel + "-" + EnumManager.FuncitonName.DeletePatientTherapistDOcument, ex.Message);
            }
        }

        /// <summary>
        /// Ignored while IsBusy is set, so a tap during the page load does nothing. A null or empty
        /// parameter places no call.
        /// </summary>
        void TapGestureonPatientGroupPhone(object objParameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                string _strPhone = objParameter != null ? Convert.ToString(objParameter) : "";
                if (!string.IsNullOrEmpty(_strPhone))
                {
                    SharedUtility.OpenPhoneCall(_strPhone, CurrentPage);
                }
                // The finally block still runs after this return, so IsBusy is cleared.
                return;

            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData(EnumManager.ScreenName.PatientDetailViewModel + "-" + EnumManager.FuncitonName.TapGestureonPatientGroupPhone, ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
