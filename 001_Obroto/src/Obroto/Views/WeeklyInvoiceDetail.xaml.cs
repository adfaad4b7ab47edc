/*
 * Loads the weekly detail for one timesheet from the service and builds the page from it: summary
 * labels, a per-day visit list, links to attached documents, a list of manual signatures and an
 * editable note. A save handler sends the edited note back. The constructor stores the timesheet
 * id in a field and then starts Layout without awaiting it, so the page appears first and is
 * filled in once the response arrives. Both the loader and the save handler follow the same
 * pattern. Each shows a loading dialog, checks connectivity through a dependency service, calls
 * the service, and hides the dialog on every branch, including the exception path.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Services;
using Obroto.Utility;
using Obroto.Models;
using Acr.UserDialogs;
using Newtonsoft.Json;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeeklyInvoiceDetail : ContentPage
    {
        /// <summary>
        /// Single service instance shared by the loader and the note-saving handler.
        /// </summary>
        ObrotoServices service = new ObrotoServices();
        /// <summary>
        /// Set once in the constructor and read by both Layout and btnSaveComment_Clicked, so both
        /// requests target the same timesheet.
        /// </summary>
        int TimesheetId;
        public WeeklyInvoiceDetail(int timesheetId)
        {
            // Must run before Layout, because Layout writes to the named controls that
            // InitializeComponent creates from the XAML.
            InitializeComponent();
            SharedUtility.ToolbarTopRight(this);
            this.Title = "Weekly Invoice Detail";
            this.TimesheetId = timesheetId;
            // Layout is async void, so the constructor returns before any data is bound. Errors
            // inside it are caught there rather than reaching the caller.
            Layout();
        }

        /// <summary>
        /// Fetches the timesheet detail and binds it to the page. It returns early with an alert
        /// when offline and shows the server's error message when the response code is not OK.
        /// </summary>
        protected async void Layout() 
        {

            try
            {
                UserDialogs.Instance.ShowLoading("Loading...");
                // When there is no connection, no request is made and only the alert at the end of
                // this branch is shown.
                if(DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    var result = await service.TimesheetDetail(this.TimesheetId);

                    if (result.responseCode == ResponseResultCode.OK)
                    {
                        // The response body is JSON. If it deserializes to null, nothing is bound,
                        // but the loading dialog is still hidden after this block.
                        var timesheetDetail = JsonConvert.DeserializeObject<InvoiceDetailInfoEntity>(result.responseData);
                        if (timesheetDetail != null)
                        {
                            lbInvoicePeriod.Text = timesheetDetail.InvoicePeriodText;
                            // The value is prefixed with ": " so the label reads as the second
                            // half of a caption and value pair.
                            lbTotalVisits.Text = ": " + timesheetDetail.TotalVisits.ToString();
                            lbVisitBySystem.Text = ":" + timesheetDetail.SystemWiseSubTotalText;

                            //Bind Visit Summary

                            List<TimesheetVisitInfoEntity> lRows = new List<TimesheetVisitInfoEntity>();

                            // With a null or empty detail list, lRows stays empty and the visit
                            // summary gets no labels.
                            if (timesheetDetail.TimeSheetDetailList != null && timesheetDetail.TimeSheetDetailList.Count > 0)
                            {
                                // There is one text accumulator per day of the week. Each collects
                                // the names of people visited on that day as " - name\n" lines,
                                // and stays empty when the day has no visits.
                                var sunday = "";
                                var monday = "";
                                var tue = "";
                                var wed = "";
                                var thu = "";
                                var fri = "";
                                var sat = "";

                                foreach (var i in timesheetDetail.TimeSheetDetailList)
                                {
                                    // Day1 through Day7 are flags, and a value of 1 marks a visit
                                    // on that day. For example, an item with Day1 = 1 and Day3 = 1
                                    // for "Doe, Jane" appends " - Doe, Jane\n" to both sunday and
                                    // tue.
                                    if (i.Day1 == 1)
                                    {
                                        sunday = sunday + " - " + i.PatientLastFirstName + "\n";
                                    }

                                    if (i.Day2 == 1)
                                    {
                                        monday = monday + " - " + i.PatientLastFirstName + "\n";
                                    }

                                    if (i.Day3 == 1)
                                    {
                                        tue = tue + " - " + i.PatientLastFirstName + "\n";
                                    }

                                    if (i.Day4 == 1)
                                    {
                                        wed = wed + " - " + i.PatientLastFirstName + "\n";
                                    }

                                    if (i.Day5 == 1)
                                    {
                                        thu = thu + " - " + i.PatientLastFirstName + "\n";
                                    }

                                    if (i.Day6 == 1)
                                    {
                                        fri = fri + " - " + i.PatientLastFirstName + "\n";
                                    }

                                    if (i.Day7 == 1)
                                    {
                                        sat = sat + " - " + i.PatientLastFirstName + "\n";
                                    }

                                }

                                //Sunday = 0
                                DateTime dayDate = DataFormat.ToDateTime(timesheetDetail.SheetDateFrom);
                                // dayDate starts at SheetDateFrom and stands for the first bucket.
                                // The weekday shown in the row text comes from DayOfWeek of the
                                // computed date itself, not from the name of the bucket.
                                if (!string.IsNullOrEmpty(sunday))
                                {
                                    var visitRow = new TimesheetVisitInfoEntity();
                                    visitRow.VisitedDate = dayDate.ToString("MM/dd/yyyy") + " - " + dayDate.DayOfWeek;
                                    visitRow.PatientName = sunday;
                                    lRows.Add(visitRow);
                                }
                                // The date advances whether or not a row was added, so each bucket
                                // keeps its fixed offset from SheetDateFrom: monday is +1, tue +2,
                                // and so on up to sat at +6.
                                dayDate = dayDate.AddDays(1);

                                //Monday = 1
                                if (!string.IsNullOrEmpty(monday))
                                {
                                    var visitRow = new TimesheetVisitInfoEntity();
                                    visitRow.VisitedDate = dayDate.ToString("MM/dd/yyyy") + " - " + dayDate.DayOfWeek;
                                    visitRow.PatientName = monday;
                                    lRows.Add(visitRow);
                                }
                                dayDate = dayDate.AddDays(1);

                                //Tue = 2
                                if (!string.IsNullOrEmpty(tue))
                                {
                                    var visitRow = new TimesheetVisitInfoEntity();
                                    visitRow.VisitedDate = dayDate.ToString("MM/dd/yyyy") + " - " + dayDate.DayOfWeek;
                                    visitRow.PatientName = tue;
                                    lRows.Add(visitRow);
                                }
                                dayDate = dayDate.AddDays(1);

                                //Wed = 3
                                if (!string.IsNullOrEmpty(wed))
                                {
                                    var visitRow = new TimesheetVisitInfoEntity();
                                    visitRow.VisitedDate = dayDate.ToString("MM/dd/yyyy") + " - " + dayDate.DayOfWeek;
                                    visitRow.PatientName = wed;
                                    lRows.Add(visitRow);
                                }
                                dayDate = dayDate.AddDays(1);

                                //Thursday = 4
                                if (!string.IsNullOrEmpty(thu))
                                {
                                    var visitRow = new TimesheetVisitInfoEntity();
                                    visitRow.VisitedDate = dayDate.ToString("MM/dd/yyyy") + " - " + dayDate.DayOfWeek;
                                    visitRow.PatientName = thu;
                                    lRows.Add(visitRow);
                                }
                                dayDate = dayDate.AddDays(1);

                                //Friday = 5
                                if (!string.IsNullOrEmpty(fri))
                                {
                                    var visitRow = new TimesheetVisitInfoEntity();
                                    visitRow.VisitedDate = dayDate.ToString("MM/dd/yyyy") + " - " + dayDate.DayOfWeek;
                                    visitRow.PatientName = fri;
                                    lRows.Add(visitRow);
                                }
                                dayDate = dayDate.AddDays(1);

                                //Saturday = 6
                                if (!string.IsNullOrEmpty(sat))
                                {
                                    var visitRow = new TimesheetVisitInfoEntity();
                                    visitRow.VisitedDate = dayDate.ToString("MM/dd/yyyy") + " - " + dayDate.DayOfWeek;
                                    visitRow.PatientName = sat;
                                    lRows.Add(visitRow);
                                }
                            }

                            // Each day row becomes two labels stacked in slVisitSummary: a bold
                            // date line, followed by the name lines for that day.
                            foreach (var r in lRows)
                            {
                                var lbDate = new Label { Text = r.VisitedDate, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Fill };
                                lbDate.TextColor = Color.FromHex("#D4D4D5");
                                lbDate.FontAttributes = FontAttributes.Bold;

                                slVisitSummary.Children.Add(lbDate);

                                // PatientName holds several newline-separated entries, so a single
                                // label shows every name recorded for that day.
                                var lbName = new Label { Text = r.PatientName, TextColor = Color.FromHex("#D4D4D5"), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Fill };
                                slVisitSummary.Children.Add(lbName);
                            }

                            // The link is shown only when a PDF location is present. It is hidden
                            // but still wired when the value is null or empty.
                            lbViewAutoGeneratedFile.IsVisible = !string.IsNullOrEmpty(timesheetDetail.AutoGeneratedPDF);
                            // The tap handler captures timesheetDetail, so tapping opens whatever
                            // location was loaded when the page was built.
                            lbViewAutoGeneratedFile.GestureRecognizers.Add(new TapGestureRecognizer
                            {
                                Command = new Command(() =>
                                {
                                    SharedUtility.OpenTimesheetURI(timesheetDetail.AutoGeneratedPDF);

                                })
                            });


                            //Kinser 
                            lbViewKinserDoc.IsVisible = !string.IsNullOrEmpty(timesheetDetail.KinserUpload);
                            // Same pattern as the PDF link, but using the KinserUpload location.
                            lbViewKinserDoc.GestureRecognizers.Add(new TapGestureRecognizer
                            {
                                Command = new Command(() =>
                                {
                                    SharedUtility.OpenTimesheetURI(timesheetDetail.KinserUpload);
                                })

                            });

                            // Same show-if-present and open-on-tap pattern, using the HCnetUpload
                            // location.
                            lbViewHCnetDoc.IsVisible = !string.IsNullOrEmpty(timesheetDetail.HCnetUpload);
                            lbViewHCnetDoc.GestureRecognizers.Add(new TapGestureRecognizer
                            {
                                Command = new Command(() =>
                                {
                                    SharedUtility.OpenTimesheetURI(timesheetDetail.HCnetUpload);
                                })

                            });


                            //Bind Manual Signature Data

                                var lstManualSignature = timesheetDetail.ManualSignatureList;

                                // The signature list view is created and added only when at least
                                // one signature entry exists. Otherwise slManualSignatureList is
                                // left untouched.
                                if (lstManualSignature != null && lstManualSignature.Count > 0)
                                {
                                    ListView lvManualSignature = new ListView();
                                    lvManualSignature.BackgroundColor = Color.Transparent;
                                    lvManualSignature.ItemsSource = lstManualSignature;
                                    // Rows have a fixed height of 25, sized for the single line of
                                    // text each one holds.
                                    lvManualSignature.RowHeight = 25;
                                    lvManualSignature.SeparatorVisibility = SeparatorVisibility.None;

                                    // The template factory runs for each cell it creates, so every
                                    // label gets its own tap recognizer rather than sharing one.
                                    lvManualSignature.ItemTemplate = new DataTemplate(() =>
                                    {
                                        var lbText = new Label
                                        {
                                            TextColor = Color.FromHex("#0786b5"),
                                            HorizontalOptions = LayoutOptions.FillAndExpand
                                        };
                                        // The label text is bound to DateAndPatientName on each
                                        // item in lstManualSignature.
                                        lbText.SetBinding(Label.TextProperty, "DateAndPatientName");

                                        lbText.GestureRecognizers.Add(new TapGestureRecognizer
                                        {
                                            Command = new Command(() =>
                                            {
                                                // At tap time the label's BindingContext is the
                                                // row's item. It is cast to
                                                // ManualSignatureListForTimesheet to read the file
                                                // location, so items of any other type would make
                                                // the cast throw.
                                                SharedUtility.OpenTimesheetURI(((ManualSignatureListForTimesheet)lbText.BindingContext).PatientSignatureFile);
                                            })
                                        }
                                        );

                                        return new ViewCell
                                        {
                                            View = new StackLayout
                                            {
                                                BackgroundColor = Color.Transparent,
                                                Children = {
                                                            new StackLayout{
                                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                Spacing = 0,
                                                                Children = {
                                                                                lbText
                                                                }
                                                            }
                                                        }
                                            }
                                        };
                                    }
                                    );
                                    // The list view is placed inside the existing
                                    // slManualSignatureList container rather than replacing it.
                                    slManualSignatureList.Children.Add(lvManualSignature);
                                }


                                //Add Note
                                slTimesheetNote.IsVisible = !timesheetDetail.IsCompleted;;
                                // The note section is visible only for timesheets that are not
                                // completed, and the editor is prefilled with the saved notes.
                                txComment.Text = timesheetDetail.SheetNotes;
                                lbAddNote.GestureRecognizers.Add(new TapGestureRecognizer
                                {
                                    Command = new Command(() =>
                                    {
                                        // Tapping Add Note only moves focus to the editor. Saving
                                        // happens separately in btnSaveComment_Clicked.
                                        txComment.Focus();
                                    })
                                });
                            
                        }
                        // Reached both after binding and when the detail deserialized to null, so
                        // the dialog never stays open on an OK response.
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        // A non-OK response body is read as an error object, and its Message is
                        // shown to the user.
                        var error = JsonConvert.DeserializeObject<ResponseErrorResult>(result.responseData);
                        UserDialogs.Instance.HideLoading();
                        SharedUtility.ShowError(error.Message);
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
            }catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                // Only the exception message is reported here, together with the runtime platform,
                // joined by "<br>". No message is shown to the user on this path.
                SharedUtility.SendExceptionData("WeeklyInvoiceDetail-Layout", "Device Type:" + Device.RuntimePlatform + "<br>" + ex.Message);
            }
        }

        /// <summary>
        /// Sends the current editor text as the note for TimesheetId. It does not depend on Layout
        /// having completed, since it reads only the field and txComment.
        /// </summary>
        async void btnSaveComment_Clicked(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Loading...");
                if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                {
                    var result = await service.UpdateTimesheetNote(this.TimesheetId, txComment.Text);
                    // Any response code other than OK produces the same generic error. The
                    // server's message is not parsed here, unlike in Layout.
                    if(result.responseCode == ResponseResultCode.OK)
                    {
                        UserDialogs.Instance.HideLoading();
                        SharedUtility.ShowSuccess("Comment has been updated successfully");
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        SharedUtility.ShowError("Communication error, please try after some time.");
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
            }catch(Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.");
                // The full exception text, including the stack trace, is reported here, whereas
                // Layout reports only the message.
                SharedUtility.SendExceptionData("WeeklyInvoiceDetail-btnSaveComment_Clicked", ex.ToString());
            }
        }
    }
}
