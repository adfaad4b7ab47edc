/*
 * Drives a calendar of signature entries for App.TherapistId. It fetches the entries for a date
 * range into Events, then copies into SelectedEvents those that fall on SelectedDate. Changing
 * SelectedDate or reloading Events recomputes SelectedEvents and raises a change for DayLabel,
 * whose text includes the count. The constructor loads the current week, Sunday to Saturday,
 * unless App.CalStartDate and App.CalEndDate hold a range, which it uses once and then clears.
 * Tapping a patient title sets App.PatientId and pushes the patient detail page.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Obroto.Views;
using Obroto.Helpers;
using System.Linq;

namespace Obroto.ViewModels
{
    public class AppointmentModel : ObrotoBaseViewModel
    {
        private ObservableCollection<EventData> events;
        private DateTime? selectedDate;
        ContentPage CallingPage;

        /// <summary>
        /// Built from the day of week, the current-culture month name and the day number, followed
        /// by the SelectedEvents count in parentheses. It is upper-cased on Android and null when
        /// no date is selected.
        /// </summary>
        public string DayLabel
        {
            get
            {
                if (this.SelectedDate.HasValue)
                {
                    var date = this.SelectedDate.Value;
                    
                    string textDate = string.Format("{0}, {1} {2}", date.DayOfWeek, CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(date.Month),date.Day);
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        textDate = textDate.ToUpper();
                    }
                     return textDate+ " (" + this.SelectedEvents.Count + ")";
                }

                return null;
            }
        }

        public ObservableCollection<EventData> Events
        {
            get => this.events;
            set => SetProperty(ref this.events, value);
        }

        public DateTime? SelectedDate
        {
            get => this.selectedDate;
            set
            {
                // Only a real change reloads the selection, so setting the same date raises no
                // notifications.
                if (this.selectedDate != value)
                {
                    this.selectedDate = value;
                    OnPropertyChanged("SelectedDate");
                    UpdateSelectedEvents(value);
                }
            }
        }

        public ObservableCollection<EventData> SelectedEvents { get; }

        public ICommand TapGestureonPatientTitleCommand { get; }

        public AppointmentModel(ContentPage _CallingPage)
        {
            CallingPage = _CallingPage;
            this.SelectedEvents = new ObservableCollection<EventData>();
            // Assigned to the field, not the property, so no filtering runs before Events has been
            // loaded.
            selectedDate = DateTime.Today;

            DateTime now = DateTime.Now;
            // DayOfWeek.Sunday is 0, so on a Wednesday _delta is 3 and the week starts three days
            // back. The end is six days later, on Saturday. Both keep the current time of day.
            int _delta = (now.DayOfWeek) - DayOfWeek.Sunday;
            DateTime startOfWeek = now.AddDays(-(_delta));
            DateTime endOfWeek = startOfWeek.AddDays(6);

            TapGestureonPatientTitleCommand = new Command(TapGestureonPatientTitle);

            // A range left in App is used once and then set to null, so later instances fall back
            // to the current week.
            if (App.CalStartDate != null && App.CalEndDate != null)
            {
                startOfWeek = Convert.ToDateTime(App.CalStartDate);
                endOfWeek = Convert.ToDateTime(App.CalEndDate);
                App.CalStartDate =  App.CalEndDate = null;
            }

            LoadSignatureData(startOfWeek, endOfWeek);
        }

        /// <summary>
        /// Lets the constructor start loading without awaiting. Exceptions are caught inside
        /// BindSignatureList.
        /// </summary>
        public async void LoadSignatureData(DateTime startOfMonth, DateTime endOfMonth)
        {
            await BindSignatureList(startOfMonth, endOfMonth);
        }

       
        /// <summary>
        /// Replaces Events with a fresh collection rather than appending to it. A non-OK or empty
        /// reply leaves Events empty. The loading indicator is shown only when online.
        /// </summary>
        public async Task BindSignatureList(DateTime startOfMonth, DateTime endOfMonth)
        {
            ObservableCollection<EventData> lstEvent = new ObservableCollection<EventData>();
            try
            {
                if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    SharedUtility.ShowLoading( "Loading...");
                    var service = new ObrotoServices();
                    var responseData = await service.SignatureListByWeekCal(App.TherapistId, startOfMonth, endOfMonth);
                    ObservableCollection<SignatureListInfoCalEntity> lstSignatures = new ObservableCollection<SignatureListInfoCalEntity>();
                    if (responseData.responseCode == ResponseResultCode.OK)
                    {
                        lstSignatures = JsonConvert.DeserializeObject<ObservableCollection<SignatureListInfoCalEntity>>(responseData.responseData);
                    }
                    if (lstSignatures != null && lstSignatures.Count > 0)
                    {
                        foreach (var lstSign in lstSignatures)
                        {
                            EventData eventData = new EventData(lstSign.PatientId, lstSign.PatientName, lstSign.SignatureDateCal, lstSign.PatientNameWithVisitType, Color.FromHex("59B6B8"), Color.White, true);
                            lstEvent.Add(eventData);
                        }                       
                    }
                    // The old collection is cleared before being replaced, so any view still
                    // holding it sees it emptied.
                    if (Events != null)
                    {
                        Events.Clear();
                    }
                    Events = lstEvent;
                    // Runs after Events is reassigned, so the selection is filtered against the
                    // newly loaded entries.
                    UpdateSelectedEvents(selectedDate);
                    SharedUtility.HideLoading();
                }
                else
                {
                    await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
            }
            catch (Exception ex)
            {
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("AppointmentModel-BindSignatureList", ex.Message);
            }
        }

        public async Task BindDataonDisplayDateChange(DateTime startOfMonth, DateTime endOfMonth)
        {
            await BindSignatureList(startOfMonth, endOfMonth);
        }

        void UpdateSelectedEvents(DateTime? value)
        {
            this.SelectedEvents.Clear();
            if (this.Events != null)
            {
                foreach (var eventData in this.Events)
                {
                    // Keeps events in the half-open window from the selected value up to one day
                    // later: the start is included and the next day's same instant is excluded.
                    if (eventData.StartDate.CompareTo(value.Value)>=0 && eventData.StartDate.CompareTo(value.Value.AddDays(1)) < 0 )
                    {
                        // The copies are built with false as the last argument, while the loaded
                        // events use true.
                        this.SelectedEvents.Add(new EventData(eventData.PatientId, eventData.PatientName, eventData.StartDate, eventData.Title, eventData.LeadBorderColor, eventData.ItemBackgroundColor, false));
                    }
                }
            }
            

            OnPropertyChanged("DayLabel");
        }

        /// <summary>
        /// The IsBusy guard ignores repeated taps while one navigation is in progress, and finally
        /// always releases it. A null parameter sets App.PatientId to 0. The name comes from the
        /// first selected event with that patient id.
        /// </summary>
        private async void TapGestureonPatientTitle(object objParameter)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            try
            {
                App.PatientId = (objParameter != null) ? Convert.ToInt32(objParameter) : 0;
                string PatientName = string.Empty;
                if (this.SelectedEvents.Count > 0)
                {
                    PatientName = this.SelectedEvents.Where(x => x.PatientId == App.PatientId).FirstOrDefault().PatientName;
                }                
                await CallingPage.Navigation.PushAsync(new PatientDetailView(PatientName));
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("AppointmentViewModel-TapGestureonPatientTitle", ex.Message);
            }
            finally
            {
                IsBusy = false;
            }

        }
    }
}
