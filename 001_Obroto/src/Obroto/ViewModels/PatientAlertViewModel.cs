/*
 * Builds the therapist's patient alert list with section headers and handles two row actions.
 * Tapping a name opens the patient detail view, and the non-admit action opens a comment page.
 * Both actions store the row's patient id in App.PatientId before navigating, and the next page
 * reads it from there. The load and both actions share the IsBusy flag, so a tap during a refresh
 * is ignored. Navigation uses the page passed to the constructor.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Obroto.Views;

namespace Obroto.ViewModels
{
    public class PatientAlertViewModel : ObrotoBaseViewModel
    {
        /// <summary>
        /// The page whose navigation stack both row actions push onto.
        /// </summary>
        private ContentPage CurrentPage = null;
        public ObservableRangeCollection<PatientAlertDisplayInfoEntity> LstPatient { get; set; }
        public Command LoadItemsCommand { get; set; }
        public ICommand NonAdmitCommand { get; }
        public ICommand TapGestureonNameCommand { get; }

        public PatientAlertViewModel(ContentPage page = null)
        {
            CurrentPage = page;
            LstPatient = new ObservableRangeCollection<PatientAlertDisplayInfoEntity>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            NonAdmitCommand = new Command(NonAdmitItemsCommand);
            TapGestureonNameCommand = new Command(TapGestureonName);

        }

        private async void TapGestureonName(object objParameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                // The command parameter is the row's patient id. A null parameter becomes 0.
                App.PatientId = objParameter != null ? Convert.ToInt64(objParameter) : 0;
                // The displayed name is looked up in the loaded list. If no row matches, the
                // resulting exception is caught and reported below.
                string objPatientName = LstPatient.Where(x => x.PatientId == App.PatientId).FirstOrDefault().PatientLastFirstName;
                await CurrentPage.Navigation.PushAsync(new PatientDetailView(objPatientName));
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("PatientAlertViewModel-TapGestureonName", ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void NonAdmitItemsCommand(object objParameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
              {
                App.PatientId = objParameter != null ? Convert.ToInt64(objParameter) : 0;
                // The update page learns which kind of update to make from the NonAdmit
                // enumeration value, cast to int.
                await CurrentPage.Navigation.PushAsync(new PatientUpdateComment ((int)PageEnumeration.PatientUpdateType.NonAdmit));
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("PatientAlertViewModel-NonAdmitItemsCommand", ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ExecuteLoadItemsCommand()
        {
            await BindPatientList();
        }

        public async Task BindPatientList()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                LstPatient.Clear();
                // Holds the previous row's ListType. Because it starts at 0, the first row shows a
                // header whenever its type is nonzero.
                int PreListType = 0;
                ObservableRangeCollection<PatientAlertInfoEntity> InfoDataList = new ObservableRangeCollection<PatientAlertInfoEntity>();
                ObservableRangeCollection<PatientAlertDisplayInfoEntity> InfoDataDisplayList = new ObservableRangeCollection<PatientAlertDisplayInfoEntity>();

                ObrotoServices service = new ObrotoServices();

                var res = await service.PatientListAlert(App.TherapistId);
                if (res.responseCode == ResponseResultCode.OK)
                {
                    InfoDataList = JsonConvert.DeserializeObject<ObservableRangeCollection<PatientAlertInfoEntity>>(res.responseData);
                  
                    foreach (var item in InfoDataList)
                    {
                        // A header shows wherever ListType changes from the previous row. ListType
                        // 1 is titled "Patient Alerts", and any other value "Missed 30th Day". For
                        // example, types 1, 1, 2 give headers on the first and third rows, so rows
                        // of one type form a single section only if they arrive together.
                        var _PatientAlertDisplayInfoEntity = new PatientAlertDisplayInfoEntity()
                        {
                            PatientId = item.PatientId,
                            PatientDisplayNo = item.PatientDisplayNo,
                            PatientName = item.PatientName,
                            PatientLastName = item.PatientLastName,
                            CareStartDate = item.CareStartDate,
                            CareEndDate = item.CareEndDate,
                            CertificationCount = item.CertificationCount,
                            CertificateDate = item.CertificateDate,
                            TherapistName = item.TherapistName,
                            AssistantName = item.AssistantName,
                            TherapistNote = item.TherapistNote,
                            ReEvalDate = item.ReEvalDate,
                            HeaderVisible = item.ListType == PreListType ? false : true,
                            HeaderName = item.ListType == 1 ? "Patient Alerts" : "Missed 30th Day"
                        };
                        PreListType = item.ListType;
                        InfoDataDisplayList.Add(_PatientAlertDisplayInfoEntity);
                    }
                }

                // When the response is not OK, the empty display list replaces the contents.
                LstPatient.ReplaceRange(InfoDataDisplayList);

            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("PatientAlertViewModel-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
