/*
 * Loads the therapist's patient list for the list type held in App.PatientListPageId, and routes a
 * tap on a patient either to a detail page or to the non-admit reason page. The constructor builds
 * the week choices and preselects the first week, but only for the frequency-ending and thirty-day
 * re-eval list types. BindPatientList then sends that week's dates, or empty strings for other
 * types, to PatientListByType. Both tap commands store the chosen id in the shared App.PatientId
 * before navigating. IsBusy guards all three handlers, so a tap made while the list is loading is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telerik.XamarinForms.DataControls;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Obroto.Views;

namespace Obroto.ViewModels
{
    public class PatientViewModel : ObrotoBaseViewModel
    {
        /// <summary>
        /// This is the page whose Navigation stack the tap commands push onto. The constructor lets
        /// it be null.
        /// </summary>
        ContentPage CurrentPage;
        public ObservableRangeCollection<TimesheetWeekSelectInfoEntity> LstTimesheetWeek { get; set; }
        public ObservableRangeCollection<PatientInfoEntity> LstPatient { get; set; }
        public TimesheetWeekSelectInfoEntity SelectedWeekDate { get; set; }
        public Command LoadItemsCommand { get; set; }
        public ICommand NonAdmitCommand { get; }
        public ICommand TapGestureonNameCommand { get; }

        public PatientViewModel(ContentPage page = null)
        {
            CurrentPage = page;
            
            Title = PageTitlePatient.ListPage();

            LstTimesheetWeek = TherapistInfoProvider.CurrentWeekToNextThreeWeek();
            LstPatient = new ObservableRangeCollection<PatientInfoEntity>();

            if (App.PatientListPageId == (int)PageEnumeration.ListPageId.PatientFrequencyEnding || App.PatientListPageId == (int)PageEnumeration.ListPageId.PatientThirtyDayReEval)
            {
                // SelectedWeekDate has no initializer and is null on a new instance, so only the
                // non-empty week list decides whether the first week is preselected.
                if (SelectedWeekDate == null && LstTimesheetWeek.Count > 0)
                {
                    SelectedWeekDate = LstTimesheetWeek.FirstOrDefault();
                }
            }

            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            NonAdmitCommand = new Command(NonAdmitItemsCommand);
            TapGestureonNameCommand = new Command(TapGestureonName);
        }

        /// <summary>
        /// The command parameter is the tapped patient's id, and null maps to 0. The display name
        /// comes from LstPatient by that id. If the id is not in the current list, FirstOrDefault
        /// gives null, the property read throws, and the catch only reports it.
        /// </summary>
        private async void TapGestureonName(object objParameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                App.PatientId = objParameter != null ? Convert.ToInt64(objParameter) : 0;
                string _patientLastFirstName = LstPatient.Where(x => x.PatientId == App.PatientId).FirstOrDefault().PatientLastFirstName;
                await CurrentPage.Navigation.PushAsync(new PatientDetailView(_patientLastFirstName));
            }
            catch (Exception e)
            {
                SharedUtility.SendExceptionData("PatientViewModel-TapGestureonName", e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Stores the tapped patient's id in App.PatientId, then opens the comment page in NonAdmit
        /// mode.
        /// </summary>
        private async void NonAdmitItemsCommand(object objParameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                App.PatientId = objParameter != null ? Convert.ToInt64(objParameter) : 0;
                await CurrentPage.Navigation.PushAsync(new PatientUpdateComment((int)PageEnumeration.PatientUpdateType.NonAdmit));
            }
            catch (Exception e)
            {
                SharedUtility.SendExceptionData("PatientViewModel-NonAdmitItemsCommand", e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async System.Threading.Tasks.Task ExecuteLoadItemsCommand()
        {
            await BindPatientList();
        }

        /// <summary>
        /// This method is public, so a page can call it directly as well as through
        /// LoadItemsCommand. Both paths share the IsBusy guard, so a call made while a load is
        /// running returns at once.
        /// </summary>
        public async System.Threading.Tasks.Task BindPatientList()
        {

            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                string _dateFrom = string.Empty;
                string _dateTo = string.Empty;

                // The list is cleared before the request, so old patients disappear during the
                // load. If the request fails, the list stays empty.
                LstPatient.Clear();

                // Only the two week-based list types send a date range. All other types send two
                // empty strings.
                if (App.PatientListPageId == (int)PageEnumeration.ListPageId.PatientFrequencyEnding || App.PatientListPageId == (int)PageEnumeration.ListPageId.PatientThirtyDayReEval)
                {
                    if (SelectedWeekDate != null)
                    {
                        // Dates are formatted with the invariant culture as M/d/yyyy, with no
                        // leading zeros on month or day, whatever the device culture is.
                        _dateFrom = SelectedWeekDate.DateFrom.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        _dateTo = SelectedWeekDate.DateTo.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                List<PatientInfoEntity> InfoDataList = new List<PatientInfoEntity>();

                ObrotoServices webService = new ObrotoServices();
                WebServiceResponseResult ResponseResult = await webService.PatientListByType(App.TherapistId, App.PatientListPageId, _dateFrom, _dateTo);

                if (ResponseResult.responseCode == ResponseResultCode.OK)
                {
                    //list data convert into the list 
                    InfoDataList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PatientInfoEntity>>(ResponseResult.responseData);
                    // Patients are sorted by PatientLastName and then by PatientName, so patients
                    // who share a last name are ordered within that group.
                    InfoDataList = InfoDataList.OrderBy(x => x.PatientLastName).ThenBy(x => x.PatientName).ToList();
                }
                else
                {
                    // On a non-OK code, InfoDataList is still the empty list, so the ReplaceRange
                    // below leaves LstPatient empty.
                    SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                }

                LstPatient.ReplaceRange(InfoDataList);
            }
            catch (Exception e)
            {
                // Any thrown error, whether from the network or from JSON parsing, shows the same
                // message as a bad response code, and the list stays cleared.
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("PatientViewModel-ExecuteLoadItemsCommand", e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
