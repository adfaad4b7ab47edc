/*
 * Drives the phone through the invoice report, the missed-visit report and the FAQ pages, then
 * checks the input rules those pages enforce. Each test starts its own signed-in session and reads
 * every screen back as text, matching headers, list counts, toasts and alerts. Week labels are
 * built with the same Sunday-start arithmetic as the screens, so expected dates follow the day the
 * tests run. Two steps stop the API host, so they come last in their test.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Obroto.Utility;
using Xunit;

namespace Obroto.Tests
{
    // Jobs 33 (invoices), 34 (missed visits) and 37 (FAQ) through the phone, then the rules they rest on.
    public class MoreTests
    {
        /// <summary>
        /// Sunday of the current week: DayOfWeek counts from Sunday as 0, so a Wednesday steps back
        /// 3 days.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;
        static readonly DateTime ThisWeek = Today.AddDays(-(int)Today.DayOfWeek);

        /// <summary>
        /// Starts a phone, signs in, taps Close to dismiss what sign-in leaves open, and hands the
        /// driver to the caller, which disposes it.
        /// </summary>
        static Phone.PhoneDriver Clinician()
        {
            var phone = Phones.Start();
            phone.SignIn("clinician@obroto.test");
            phone.Tap("Close");
            return phone;
        }

        /// <summary>
        /// Without a culture argument the "/" in the pattern becomes the current culture's date
        /// separator.
        /// </summary>
        static string D(DateTime d) => d.ToString("MM/dd/yyyy");

        /// <summary>
        /// For a Wednesday this steps back 3 days to Sunday and adds 6 to reach Saturday, joining
        /// the two dates with " - " as the list rows do.
        /// </summary>
        static string Week(DateTime d)
        {
            var from = d.AddDays(-(int)d.DayOfWeek);
            return D(from) + " - " + D(from.AddDays(6));
        }

        // Opens the invoice of the week that holds `day` from the Invoice Report.
        static string OpenInvoice(Phone.PhoneDriver phone, DateTime day)
        {
            // The search must narrow the list to exactly one row that starts with the week label,
            // so the arrow tap afterwards opens that week and no other.
            Assert.Contains("list ItemsListView (1)\n  1. " + Week(day), phone.Type("txSearch", Week(day)));
            return phone.Tap("rightarrow.png");
        }

        /// <summary>
        /// Single throws if the screen has no "&gt; opened: " line or more than one; 10 is the
        /// length of that prefix.
        /// </summary>
        static string Opened(string screen) => screen.Split('\n').Single(l => l.StartsWith("> opened: ")).Substring(10).Trim();

        [Fact]
        public void Invoices_SearchWeekOpenDetailLinksAndSaveNote()
        {
            using (var phone = Clinician())
            {
                var list = phone.Menu("Invoice Report");
                Assert.StartsWith("== Invoice Report", list);
                // Four weeks are listed, and the current week is the first row.
                Assert.Contains("list ItemsListView (4)\n  1. " + Week(Today), list);

                // The week of the offline (manual) signature of Hall, nine days ago.
                var manual = Today.AddDays(-9);
                var detail = OpenInvoice(phone, manual);
                // The detail writes the period with " to " where the list row uses " - ".
                Assert.Contains("INVOICE PERIOD: " + Week(manual).Replace(" - ", " to "), detail);
                Assert.Contains("Visit Summary\n", detail);
                // A past week lists the visit by date and weekday and offers no note box.
                Assert.Contains(D(manual) + " - " + manual.DayOfWeek + "\n - Hall, Peter\n", detail);
                Assert.DoesNotContain("Timesheet Notes", detail);
                // Confirmed Signatures opens the timesheet; the signature row then opens its image
                // file.
                Assert.Contains("/patientSigned/timesheet_101_", Opened(phone.Tap("Confirmed Signatures")));
                var file = Opened(phone.Tap(D(manual) + " Hall, Peter"));
                Assert.EndsWith("/patientSigned/sig_11.png", file);
                using (var http = new HttpClient())
                {
                    // A 200 response shows that the opened file URL is actually served.
                    Assert.Equal(HttpStatusCode.OK, http.GetAsync(file).Result.StatusCode);
                }

                // This week's timesheet is open: a note with &, # and + is kept whole by the API.
                phone.Back();
                Assert.Contains("Timesheet Notes", OpenInvoice(phone, Today));
                phone.Type("txComment", "Late & early #2 + more");
                Assert.Contains("toast: Comment has been updated successfully", phone.Tap("btnSaveComment"));
                phone.Back();
                // The note is read back after Back and a fresh open, so the saved value is checked
                // and not only the text box.
                Assert.Contains("[txComment] : Late & early #2 + more\n", phone.Tap("rightarrow.png"));
                // Once the host is stopped the same save must show the communication error; the
                // host stays down for the rest of this test.
                ObrotoApi.ApiHost.Stop();
                Assert.Contains("toast: Communication error, please try after some time.", phone.Tap("btnSaveComment"));
            }
        }

        [Fact]
        public void MissedVisits_OpenedByRedirect_ListLastWeeksMissedVisits()
        {
            using (var phone = Clinician())
            {
                // As a push notification does: the only way the app opens the report.
                var screen = phone.Do(() => SharedUtility.Redirect(PageEnumeration.ListPageId.PatientMissedVisitLastWeek));
                Assert.StartsWith("== Missed Visits", screen);
                // Last week is ThisWeek minus 7 days, so the label spans the Sunday-to-Saturday
                // before the current week.
                Assert.Contains("Evans, Grace (P1005) | Missed 1 of 2 visits (" + Week(ThisWeek.AddDays(-7)) + ")", screen);
            }
        }

        [Fact]
        public void Faq_SearchReadAndAskAQuestionTheApiKeeps()
        {
            using (var phone = Clinician())
            {
                // Four questions are listed before any search.
                Assert.Contains("list ItemsListView (4)", phone.Menu("FAQ"));
                // The search looks in questions and answers.
                var found = phone.Type("TxSearch", "offline");
                // The single hit for "offline" is a question that does not contain the word, so
                // the match came from its answer.
                Assert.Contains("list ItemsListView (1)\n  1. How do I take a signature without internet?", found);
                // The answer text keeps its HTML tags as literal text on the detail screen.
                var detail = phone.Item(1);
                Assert.StartsWith("== FAQ Detail", detail);
                Assert.Contains("Use <b>Offline Signatures</b>.", detail);
                phone.Back();

                Assert.StartsWith("== Ask Question", phone.Tap("Ask a question"));
                phone.Type("txQuestion", "Can I bill a visit & a re-evaluation on one day?");
                var sent = phone.Tap("Submit");
                Assert.StartsWith("== FAQ", sent);
                Assert.Contains("toast: Your question has been submitted successfully.", sent);
                // The logged request must end with the exact question, so the ampersand arrives
                // neither cut nor encoded.
                Assert.Contains(ObrotoApi.ApiHost.Log, l => l.EndsWith("Can I bill a visit & a re-evaluation on one day?"));
            }
        }

        [Fact]
        public void AskQuestion_NeedsAQuestionUnder500Characters()
        {
            using (var phone = Clinician())
            {
                phone.Menu("FAQ");
                phone.Tap("Ask a question");
                // Empty and blank text both count as missing after Trim; 500 characters is already
                // refused, so the limit is strictly under 500.
                foreach (var text in new[] { "", "   ", new string('q', 500) })
                {
                    phone.Type("txQuestion", text);
                    var refused = phone.Tap("Submit");
                    // The expected message is chosen by the same trimmed-length test; each alert
                    // is dismissed with Ok before the next try.
                    Assert.Contains("-- alert: Validation Error — " + (text.Trim().Length == 0 ? "Question required." : "Question must less than 500 characters."), refused);
                    phone.Answer("Ok");
                }
                // None of the refused attempts may reach the API log.
                Assert.DoesNotContain(ObrotoApi.ApiHost.Log, l => l.StartsWith("question"));
                // 499 characters is the longest question that is accepted.
                phone.Type("txQuestion", new string('q', 499));
                Assert.Contains("toast: Your question has been submitted successfully.", phone.Tap("Submit"));
            }
        }

        [Fact]
        public void InvoiceDetail_ShowsNoteBoxAndUploadLinksOnlyWhenTheyApply()
        {
            using (var phone = Clinician())
            {
                phone.Menu("Invoice Report");
                // Three weeks back: completed, both uploads present.
                var old = OpenInvoice(phone, ThisWeek.AddDays(-21));
                // A completed week shows both upload links and no note box.
                Assert.Contains("Uploaded Signatures 1\nUploaded Signatures 2\n", old);
                Assert.DoesNotContain("Timesheet Notes", old);
                // The second upload link opens a PDF.
                Assert.Contains("/patientSigned/hcnet_101_1.pdf", Opened(phone.Tap("Uploaded Signatures 2")));
                phone.Back();
                // This week: open, nothing generated or uploaded yet.
                var open = OpenInvoice(phone, Today);
                // The open week offers no upload or confirmation links, only the note box.
                Assert.DoesNotContain("Uploaded Signatures", open);
                Assert.DoesNotContain("Confirmed Signatures", open);
                Assert.Contains("Timesheet Notes", open);
            }
        }
    }
}
