/*
 * Code-behind for a Telerik RadCalendar page that switches between a month view and a
 * Sunday-to-Saturday week view and loads the data for the range on screen. OnAppearing creates the
 * AppointmentModel binding context and applies the platform's cell styles. Both the calendar's
 * display-date event and the toggle button go through BindData, which computes the range, asks the
 * view model to load it, and then publishes it to App.CalStartDate and App.CalEndDate. The toggle
 * button's text is the shared mode flag: when it reads "W", month ranges and titles are used, and
 * otherwise week ranges are used. MonthStartDate and WeekStartDate remember where each mode last
 * was, so toggling can return there.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.ExtensionMethods;
using Obroto.Models;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DemoCalendar : ContentPage
    {
        /// <summary>
        /// Null until BindData or the toggle sets it. In month mode it holds the first day of the
        /// loaded month, and in week mode it holds the exact date passed to BindData rather than
        /// that week's Sunday.
        /// </summary>
        private DateTime? MonthStartDate;
        /// <summary>
        /// Set by week-mode BindData to the date it loads, or by the toggle to now when no week has
        /// been shown yet; used to reopen the week view at the same place.
        /// </summary>
        private DateTime? WeekStartDate;
        /// <summary>
        /// Counts DisplayDateChanged events for the page's lifetime and is never reset, so the iOS
        /// skip in calendar_DisplayDateChanged applies only to the page's first event.
        /// </summary>
        private int displayChangeCount = 0;
        /// <summary>
        /// Assigned in OnAppearing; BindData calls into it, so a display-date change before the
        /// page appears ends in BindData's catch block.
        /// </summary>
        private AppointmentModel viewModel;
        public DemoCalendar()
        {
            InitializeComponent();
            // Turns off the master-detail swipe gesture on iOS; the cast throws if the main page
            // is not a MasterDetailPage.
            if (Device.RuntimePlatform == Device.iOS)
            {
                ((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = false;
            }
            NavigationPage.SetBackButtonTitle(this, "");
            SharedUtility.ToolbarTopRight(this);

        }
        /// <summary>
        /// This method is used to set the properties of the calendar control.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Title = "Confirmed Signatures";
            // The title is built from the button's current text alone, so it can be set before the
            // view model exists.
            BindTitle(DateTime.Now, false);
            // Each appearance replaces the binding context with a fresh AppointmentModel, dropping
            // any state the previous instance held.
            BindingContext = viewModel = new AppointmentModel(this);

            // Only Android gets the padded, centred styles; every other platform falls through to
            // the iOS set.
            if (Device.RuntimePlatform == Device.Android)
            {
                SetCellStyles();
            }
            else
            {
                SetCellStylesIOS();
            }
        }

        /// <summary>
        /// Matches SetCellStyles except that day cells have no padding or text alignment and
        /// selected cells always use white text.
        /// </summary>
        private void SetCellStylesIOS()
        {
            calendar.DayNameCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BackgroundColor = Color.FromHex("EEEEEE"),
                BorderColor = Color.Transparent,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("999999")
            };
            calendar.WeekNumberCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BackgroundColor = Color.FromHex("E5E5E5"),
                BorderColor = Color.Transparent,
                FontSize = 12,
                TextColor = Color.FromHex("A9A9A9")
            };
            calendar.DayCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BackgroundColor = Color.FromHex("EEEEEE"),
                BorderColor = Color.FromHex("CCCCCC"),
                BorderThickness = new Thickness(0, 0, 0, 1),
                FontSize = 12,
                TextColor = Color.FromHex("333333"),
            };
            calendar.TodayCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BackgroundColor = Color.FromHex("EEEEEE"),
                BorderColor = Color.FromHex("CCCCCC"),
                BorderThickness = new Thickness(0, 0, 0, 1),
                FontSize = 12,
                TextColor = Color.FromHex("333333"),
                FontAttributes = FontAttributes.Bold
            };
            calendar.OtherMonthCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BorderColor = Color.FromHex("CCCCCC"),
                BorderThickness = new Thickness(0, 0, 0, 1),
                FontSize = 12,
                TextColor = Color.FromHex("999999"),
                BackgroundColor = Color.FromHex("E5E5E5")
            };
            calendar.SelectedCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BackgroundColor = Color.FromHex("EEEEEE"),
                BorderColor = Color.FromHex("CCCCCC"),
                BorderThickness = new Thickness(0, 0, 0, 1),
                FontSize = 12,
                TextColor = Color.White              
            };
        }

        /// <summary>
        /// The Android variant adds padding and centred text to day cells. Because it is only
        /// called on Android, the selected-cell colour test below always yields black.
        /// </summary>
        private void SetCellStyles()
        {
            calendar.DayNameCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BackgroundColor = Color.FromHex("EEEEEE"),
                BorderColor = Color.Transparent,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("999999")
            };
            calendar.WeekNumberCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BackgroundColor = Color.FromHex("E5E5E5"),
                BorderColor = Color.Transparent,
                FontSize = 12,
                TextColor = Color.FromHex("A9A9A9")
            };
            calendar.DayCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                Padding = new Thickness(10, 10),
                BackgroundColor = Color.FromHex("EEEEEE"),
                BorderColor = Color.FromHex("CCCCCC"),
                BorderThickness = new Thickness(0, 0, 0, 1),
                FontSize = 12,
                TextColor = Color.FromHex("333333"),
                HorizontalTextAlignment = TextAlignment.Center,
            };
            calendar.TodayCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BackgroundColor = Color.FromHex("EEEEEE"),
                BorderColor = Color.FromHex("CCCCCC"),
                BorderThickness = new Thickness(0, 0, 0, 1),
                FontSize = 12,
                TextColor = Color.FromHex("333333"),
                FontAttributes = FontAttributes.Bold
            };
            calendar.OtherMonthCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BorderColor = Color.FromHex("CCCCCC"),
                BorderThickness = new Thickness(0, 0, 0, 1),
                FontSize = 12,
                TextColor = Color.FromHex("999999"),
                BackgroundColor = Color.FromHex("E5E5E5")
            };
            calendar.SelectedCellStyle = new Telerik.XamarinForms.Input.CalendarCellStyle
            {
                BackgroundColor = Color.FromHex("EEEEEE"),
                BorderColor = Color.FromHex("CCCCCC"),
                BorderThickness = new Thickness(0, 0, 0, 1),
                FontSize = 12,
                TextColor = Device.RuntimePlatform == Device.Android ? Color.Black : Color.White
            };
        }

        protected override bool OnBackButtonPressed()
        {
           
            // PopAsync is not awaited. Returning true tells the platform the press was handled, so
            // its default back behaviour does not run as well.
            Navigation.PopAsync();
            return true;
        }

        /// <summary>
        /// This method is used to show the calendar in week view once the native control is loaded.
        /// </summary>
        private void calendar_NativeControlLoaded(object sender, EventArgs e)
        {
            (sender as Telerik.XamarinForms.Input.RadCalendar).TrySetViewMode(Telerik.XamarinForms.Input.CalendarViewMode.Week, false);
        }
        /// <summary>
        /// This method is used to bind the current month title & year, on loading of the Calendar.
        /// </summary>
        private void BindTitle(DateTime currentDate, bool isDisplayChange = false)
        {
            try
            {
                // "W" means the month layout is active, so the header shows the full month name
                // and four-digit year for the current culture.
                if (btnViewChange.Text == "W")
                {
                    lbCalendarTitle.Text = currentDate.ToString("MMMM") + " " + currentDate.ToString("yyyy");
                }
                else
                {
                    // Days since the previous Sunday, always 0 to 6: for a Wednesday, (7 + 3) % 7
                    // = 3, so the week runs from three days earlier through the following
                    // Saturday.
                    int diff = (7 + (currentDate.DayOfWeek - DayOfWeek.Sunday)) % 7;
                    DateTime startOfWeek = currentDate.AddDays(-1 * diff);
                    DateTime endOfWeek = startOfWeek.AddDays(6);
                    lbCalendarTitle.Text = startOfWeek.ToString("MM/dd/yyyy") + " - " + endOfWeek.ToString("MM/dd/yyyy");
                }
            }
            catch (Exception ex)
            {
                // Failures are reported and swallowed, which leaves the previous title on screen.
                SharedUtility.SendExceptionData("DemoCalendar-BindTitle", ex.Message);
            }
        }

        /// <summary>
        /// This method is used to fire async whenever month is changed on Forward/Back button click, or when clicking on next/previous month dates.
        /// </summary>
        private async void calendar_DisplayDateChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<object> e)
        {
            try
            {
                displayChangeCount++;
                // The event value is boxed; anything that is not convertible to a date throws and
                // is reported by the catch below.
                DateTime myDate = Convert.ToDateTime(e.NewValue);

                // On iOS the very first display-date change does not load data, while Android
                // loads on every change.
                if (Device.RuntimePlatform == Device.iOS && displayChangeCount > 1)
                {
                    await BindData(myDate);
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    await BindData(myDate);
                }
                // The title is refreshed on every platform, even when iOS skipped loading.
                BindTitle(myDate, true);
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("DemoCalendar-calendar_DisplayDateChanged", ex.Message);
            }
        }

        /// <summary>
        /// This method is used to get the start date & end dates based on the current date & view type i.e. Week/Month.
        /// </summary>
        private async Task BindData(DateTime myDate)
        {
            try
            {
                DateTime startOfMonth, endOfMonth;
                // Month mode covers the first through the last day of the month: a date in a
                // 30-day month gives the 1st, and AddMonths(1).AddDays(-1) gives the 30th.
                if (btnViewChange.Text == "W")
                {
                    MonthStartDate = new DateTime(myDate.Year, myDate.Month, 1);
                    startOfMonth = (DateTime)MonthStartDate;
                    endOfMonth = startOfMonth.AddMonths(1).AddDays(-1);
                }
                else
                {
                    int diff = (7 + (myDate.DayOfWeek - DayOfWeek.Sunday)) % 7;
                    // Both remembered dates get the passed date itself, not the computed Sunday.
                    MonthStartDate = WeekStartDate = myDate;
                    startOfMonth = myDate.AddDays(-1 * diff);
                    endOfMonth = startOfMonth.AddDays(6);
                }
                // Awaited first so the App range and selected date change only after a successful
                // load; if it throws, the catch skips those assignments.
                await viewModel.BindDataonDisplayDateChange(startOfMonth, endOfMonth);

                App.CalStartDate = startOfMonth;
                App.CalEndDate = endOfMonth;
                // Selection moves to the first day of the new range.
                viewModel.SelectedDate = startOfMonth;
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("DemoCalendar-BindData", ex.Message);
            }
        }

        /// <summary>
        /// Absolute whole-month distance that ignores the day of the month: November of one year
        /// against February of the next gives (11 - 2) + 12 * (-1) = -3, returned as 3.
        /// </summary>
        public int GetMonthDifference(DateTime startDate, DateTime endDate)
        {
            return Math.Abs((startDate.Month - endDate.Month) + 12 * (startDate.Year - endDate.Year));
        }

        /// <summary>
        /// This method is to set the view type i.e. current month view or week view and get the calendar data based both start & end date..
        /// </summary>
        private async void btnViewChange_Clicked(object sender, EventArgs e)
        {
            DateTime myDate = DateTime.Now;
            // The text is read before it is changed, so "W" means the page is switching from the
            // month view into the week view.
            if (btnViewChange.Text == "W")
            {
                calendar.TrySetViewMode(Telerik.XamarinForms.Input.CalendarViewMode.Week, false);
                btnViewChange.Text = "M";
                // Reopen at the last week shown, or at today if none has been, and remember that
                // choice.
                myDate = WeekStartDate == null ? myDate : Convert.ToDateTime(WeekStartDate);
                WeekStartDate = WeekStartDate == null ? myDate : WeekStartDate;

                // Moves the week's date by as many months as separate it from the month last
                // viewed, in that month's direction: a week two months before MonthStartDate is
                // shifted forward two months.
                int monthDifference = GetMonthDifference(Convert.ToDateTime(WeekStartDate), Convert.ToDateTime(MonthStartDate));
                if (monthDifference != 0)
                {
                    if (Convert.ToDateTime(MonthStartDate) > Convert.ToDateTime(WeekStartDate))
                    {
                        myDate = myDate.AddMonths(monthDifference);
                    }
                    else
                    {
                        myDate = myDate.AddMonths(monthDifference * -1);
                    }
                }

            }
            else
            {
                // Returning to month view uses the remembered month start, or today if there is
                // none.
                calendar.TrySetViewMode(Telerik.XamarinForms.Input.CalendarViewMode.Month, false);
                btnViewChange.Text = "W";
                myDate = MonthStartDate == null ? myDate : Convert.ToDateTime(MonthStartDate);
            }
            // BindData and BindTitle both read the button text changed above, so they compute the
            // range and the title for the new mode.
            await BindData(myDate);
            BindTitle(myDate);
        }


        /// <summary>
        /// This method is used to redirect to the SignatureListByWeek page.
        /// </summary>
        private void btnConfirmSignature_Clicked(object sender, EventArgs e)
        {
            // Push is not awaited; a new SignatureListByWeek page is created on every click.
            Navigation.PushAsync(new SignatureListByWeek());
        }
    }
}
