/*
 * Drives the app through a PhoneDriver to test frequency editing, patient and own signatures, the
 * confirmed-signature views, and offline signatures with their merge to the server. Helpers sign
 * in, open a patient chart by search, open the chart's settings sheet and reset the app's local
 * signature store. Each test then checks the returned screen text. There, lists appear as "list
 * Name (count)" and toasts, alerts, sheets and choices appear as prefixed lines. Several tests
 * also call the web API directly, either to check what the app stored or to change server data
 * underneath the app while a screen is open. Expected rows rely on server records found by patient
 * and therapist id.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Obroto.Models;
using Phone;
using Xunit;

namespace Obroto.Tests
{
    // Jobs 23, 25, 26, 28-32: frequencies, patient and own signatures, confirmed signatures, offline signatures and their sync.
    public class SignatureTests
    {
        /// <summary>
        /// Read once when the class is initialised. Every expected date below is derived from it
        /// rather than from the clock at each assert.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Formats dates the way the app shows them, month/day/four-digit year. The invariant
        /// culture keeps '/' as the separator whatever the machine's culture.
        /// </summary>
        static string D(DateTime d) => d.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

        /// <summary>
        /// Calls the API at the app's configured host. It sends a GET by default and a POST with no
        /// body when post is true. It blocks on .Result so synchronous tests can use it, and it
        /// returns the body text whatever the status code.
        /// </summary>
        static string Api(string path, bool post = false)
        {
            using (var client = new HttpClient())
            {
                var url = ObrotoApi.ApiHost.WebServiceUrl + "/api/" + path;
                var response = post ? client.PostAsync(url, null).Result : client.GetAsync(url).Result;
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>
        /// Reads the count a screen prints for a named list, so "list ItemsListView (6)" gives 6.
        /// If that list is absent, the empty group makes int.Parse throw, so the test fails.
        /// </summary>
        static int Rows(string screen, string list) => int.Parse(Regex.Match(screen, "list " + list + @" \((\d+)\)").Groups[1].Value);

        /// <summary>
        /// Signs in as the active clinician and taps Close on what appears first, leaving the
        /// dashboard ready. The caller disposes the returned phone.
        /// </summary>
        static PhoneDriver Clinician()
        {
            var phone = Phones.Start();
            phone.SignIn("clinician@obroto.test");
            phone.Tap("Close");
            return phone;
        }

        // Opens the chart of a patient of the list (menu title) found by the search text.
        static string Chart(PhoneDriver phone, string menu, string name)
        {
            phone.Menu(menu);
            phone.Type("TxSearch", name);
            return phone.Tap("rightarrow.png");
        }

        /// <summary>
        /// Opens the settings sheet of the open chart and answers it with the named action. It
        /// returns the screen that action leads to.
        /// </summary>
        static string Gear(PhoneDriver phone, string action)
        {
            phone.Tap("ImageSetting");
            return phone.Answer(action);
        }

        // The app's local offline signatures: cleared, then the given (name, days ago) rows stored.
        static void Local(PhoneDriver phone, params (string Last, int DaysAgo)[] rows) => phone.Do(() =>
        {
            // Deletes every stored signature one at a time and waits on each task, so a test
            // starts from an empty store whatever earlier tests left.
            foreach (var s in App.Database.GetSignatureList().Result)
            {
                App.Database.DeleteSignature(s).Wait();
            }
            foreach (var r in rows)
            {
                // Every row gets the same first name, a rate of 6 and a short fixed byte payload
                // as its image. DaysAgo moves the date back from now, so ("Old", 9) is dated nine
                // days before the current time.
                App.Database.AddUpdateSignature(new LDSignatureEntity { FirstName = "Pat", LastName = r.Last, SignatureDate = DateTime.Now.AddDays(-r.DaysAgo), RateCount = 6, SignatureFile = new byte[] { 137, 80, 78, 71 } }).Wait();
            }
        });

        [Fact]
        public void Job23_FrequencyRowsSavedThenSentForApproval()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Carter");
                Assert.Contains("2. Frequency: 2W4", Gear(phone, "Frequencies"));
                // The chart starts with two frequency rows. Deleting one and confirming with Yes
                // leaves one row.
                phone.Tap("delete_button.png");
                var screen = phone.Answer("Yes");
                Assert.Contains("toast: Frequency has been removed successfully. [success.png]", screen);
                Assert.Equal(1, Rows(screen, "ItemsListView"));
                // Adds a row of 3 days a week for 2 weeks, which is shown as 3W2.
                phone.Tap("ButtonAddFrequency");
                phone.Pick("PickerDayCount", "3");
                phone.Pick("PickerWeekCount", "2");
                screen = phone.Tap("ButtonSave");
                Assert.Contains("toast: Record has been saved successfully. [success.png]", screen);
                Assert.Contains("1. Frequency: 3W2", screen);
                // A second row is saved and one row is deleted again, so the list must be back to
                // a single row before submitting.
                phone.Pick("PickerDayCount", "2");
                phone.Pick("PickerWeekCount", "1");
                phone.Tap("ButtonSave");
                phone.Tap("delete_button.png");
                screen = phone.Answer("Yes");
                Assert.Contains("toast: Frequency has been removed successfully.", screen);
                Assert.Equal(1, Rows(screen, "ItemsListView"));
                screen = phone.Tap("ButtonSubmit");
                Assert.Contains("== Frequency Detail", screen);
                Assert.Contains("toast: Frequency info has been sent for approval.", screen);
                // The Pending Approval menu shows name, id, frequency and status on one line. The
                // [^\n]* lets other fields sit between them but keeps the match inside that line.
                Assert.Matches(@"Carter, Linda \(P1003\)[^\n]*Frequency Info: 3W2 \| Status: Pending Approval", phone.Menu("Pending Approval"));
            }
        }

        [Fact]
        public void Job25_OnlineSignatureStoredWithPositionThenFollowUp()
        {
            using (var phone = Clinician())
            {
                // Sets a GPS position before saving. The signature read back from the API at the
                // end must carry these coordinates.
                phone.Gps(34.1478, -118.1445);
                Chart(phone, "Active Patients", "Carter");
                Gear(phone, "Patient Signature");
                Assert.Contains("== Patient Signature", phone.Answer("Re-Eval"));
                // The first save without a rate gives a prompt, which is cancelled. The second,
                // without a drawing, gives a toast. Only the third, with both, succeeds.
                Assert.Contains("Please select rate this visit", phone.Tap("ButtonSave"));
                phone.Answer("Cancel");
                phone.Pick("pkrRate", "8");
                Assert.Contains("toast: Please sign above.", phone.Tap("ButtonSave"));
                phone.Draw("spSignature", "10,10 50,50 90,20");
                var screen = phone.Tap("ButtonSave");
                Assert.Contains("toast: Record has been saved successfully.", screen);
                Assert.Contains("== Confirmed Signatures", screen);
                Assert.Contains("1. " + D(Today) + " (Re-Eval)", screen);
                // After a Re-Eval signature the app offers to keep the frequency or enter a new
                // one.
                Assert.Contains("choices: Continue with same freq. / Enter New Frequency", screen);
                Assert.Contains("== Frequency Detail", phone.Answer("Enter New Frequency"));
                // Fetches the patient's signatures for therapist 101 and takes the Re-Eval one.
                // The coordinates come back as strings and the rate as an int.
                var stored = JArray.Parse(Api("PatientWeb/GetSignatureList/?PatientId=1003&TherapistId=101")).First(s => (string)s["SignatureTypeAction"] == "Re-Eval");
                Assert.Equal(("34.1478", "-118.1445", 8), ((string)stored["Latitude"], (string)stored["Longitude"], (int)stored["RateCount"]));
                // The stored image path must begin with the API's web URI path.
                Assert.StartsWith(ObrotoApi.ApiHost.WebURIPath, (string)stored["PatientSignatureFileFullPath"]);
            }
        }

        [Fact]
        public void Job26_OwnSignatureStoredThenPatientSignatureGoesToThePad()
        {
            using (var phone = Phones.Start())
            {
                // A second therapist account, id 102 in the API check below. Asking for a patient
                // signature sends this account to record its own signature first.
                phone.SignIn("assistant@obroto.test");
                phone.Tap("Close");
                Chart(phone, "Active Patients", "Carter");
                Assert.Contains("sheet: Please update your signature to proceed.", Gear(phone, "Patient Signature"));
                Assert.Contains("== Therapist Signature", phone.Answer("Update Signature"));
                // Saving with an empty pad keeps the Therapist Signature screen open.
                Assert.Contains("== Therapist Signature", phone.Tap("ButtonSave"));
                phone.Draw("spSignature", "10,10 50,50 90,20");
                var screen = phone.Tap("ButtonSave");
                Assert.Contains("== Carter, Linda", screen);
                Assert.Contains("toast: Record has been saved successfully.", screen);
                // After the save, the server's signature photo for this therapist is no longer
                // empty.
                Assert.NotEqual("", (string)JObject.Parse(Api("TherapistWeb/GetSignature/?therapistId=102"))["SignaturePhoto"]);
                screen = Gear(phone, "Patient Signature");
                Assert.Contains("== Patient Signature", screen);
                // The second try goes straight to the patient pad, and no rate picker is shown for
                // this account.
                Assert.DoesNotContain("pkrRate", screen);
            }
        }

        [Fact]
        public void Job28_ChartListsThePatientsConfirmedSignatures()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Carter");
                var screen = Gear(phone, "Confirmed Signatures");
                Assert.Contains("== Confirmed Signatures", screen);
                Assert.Contains("Carter, Linda", screen);
                // The chart lists six confirmed signatures for this patient, and the one 29 days
                // back is the Evaluation.
                Assert.Equal(6, Rows(screen, "ItemsListView"));
                Assert.Contains(D(Today.AddDays(-29)) + " (Evaluation)", screen);
            }
        }

        [Fact]
        public void Job29_CalendarWeekMonthDayListAndChart()
        {
            using (var phone = Clinician())
            {
                // Weeks start on Sunday because DayOfWeek counts Sunday as 0. On a Wednesday (3)
                // this goes back three days, and the range shown ends six days later, on Saturday.
                var week = Today.AddDays(-(int)Today.DayOfWeek);
                var screen = phone.Menu("Confirmed Signatures");
                Assert.Contains("calendar Week view", screen);
                Assert.Contains(D(week) + " - " + D(week.AddDays(6)), screen);
                var day = Today.AddDays(-7);
                // Picking a day a week back first shows the appointments with a per-day count,
                // "(2)". Picking the same day again lists that day's two signatures.
                screen = phone.Pick("calendar", D(day));
                Assert.Contains("appointments", screen);
                Assert.Contains(day.ToString("MM/dd", CultureInfo.InvariantCulture) + " (2)", screen);
                screen = phone.Pick("calendar", D(day));
                Assert.Contains("1. Carter, Linda (Regular)", screen);
                Assert.Contains("2. Evans, Grace (Regular)", screen);
                screen = phone.Tap("btnViewChange");
                Assert.Contains("calendar Month view", screen);
                // Month view shows the month of the picked day, which is not today's month when
                // today falls in a month's first week.
                Assert.Contains(day.ToString("MMMM yyyy", CultureInfo.InvariantCulture), screen);
                phone.Pick("calendar", D(day));
                Assert.Contains("== Evans, Grace", phone.Tap("Evans, Grace (Regular)"));
                // Back returns to the calendar, which now shows the current month.
                Assert.Contains(Today.ToString("MMMM yyyy", CultureInfo.InvariantCulture), phone.Back());
            }
        }

        [Fact]
        public void Job30_ByWeekChoosesAWeekAndDeletes()
        {
            using (var phone = Clinician())
            {
                // Posts a Regular signature for patient 1008, dated today, straight to the API.
                // The by-week list then holds a row the app never created. The image field is a
                // fixed short base64 string.
                var body = "{\"PatientId\":1008,\"therapistId\":101,\"SignatureDate\":\"" + D(Today) + "\",\"SignatureTypeAction\":\"Regular\",\"fileByteSignature\":\"iVBORw==\"}";
                using (var client = new HttpClient())
                {
                    client.PostAsync(ObrotoApi.ApiHost.WebServiceUrl + "/api/PatientWeb/AddPatientSignatureNew/", new StringContent(body, System.Text.Encoding.UTF8, "application/json")).Wait();
                }
                phone.Menu("Confirmed Signatures");
                var screen = phone.Tap("btnConfirmSignature");
                // The count is taken before deleting, so the check below is relative to whatever
                // rows the server already holds.
                int before = Rows(screen, "ItemsListView");
                // Rows of the current week carry a Delete action.
                Assert.Contains("Hall, Peter | " + D(Today) + " (Regular) | (Delete) Delete", screen);
                Assert.Contains("Are you sure you want to delete the signature?", phone.Tap("Delete"));
                screen = phone.Answer("Yes");
                Assert.Contains("toast: Record has been successfully deleted.", screen);
                Assert.Equal(before - 1, Rows(screen, "ItemsListView"));
                // This is the Sunday of the previous week. On a Wednesday, -7-3 goes ten days
                // back, and the choice is labelled from that Sunday to the Saturday after it.
                var start = Today.AddDays(-7 - (int)Today.DayOfWeek);
                phone.Tap("ButtonWeekRange");
                screen = phone.Answer(D(start) + " - " + D(start.AddDays(6)));
                Assert.Contains("Carter, Linda | " + D(Today.AddDays(-7)) + " (Regular)", screen);
                // Rows of a past week offer no Delete.
                Assert.DoesNotContain("(Delete)", screen);
            }
        }

        [Fact]
        public void Job31_OfflineCaptureKeptLocallyAndDeleted()
        {
            using (var phone = Phones.Start())
            {
                // Empties the local store, so the new signature is the only row and deleting it
                // leaves zero.
                Local(phone);
                // Runs from the start screen without signing in.
                phone.Tap("Offline Signature");
                phone.Tap("Take Signature");
                phone.Draw("spSignature", "10,10 40,40 80,20");
                phone.Pick("pkrRate", "7");
                // Saving the drawing opens a popup that asks for the patient's name before the row
                // is stored.
                Assert.Contains("-- popup OfflineSignature", phone.Tap("Save"));
                phone.Type("First Name", "Ann");
                phone.Type("Last Name", "Lee");
                var screen = phone.Tap("btnSave");
                Assert.Contains("toast: Record has been successfully saved.", screen);
                // The stored row shows today's date and the name as last, first.
                Assert.Contains("1. " + D(Today) + " | Lee, Ann", screen);
                Assert.Contains("are you sure you want to delete signature?", phone.Tap("delete_button.png"));
                screen = phone.Answer("Yes");
                Assert.Contains("toast: Record has been successfully deleted.", screen);
                Assert.Equal(0, Rows(screen, "ItemsListView"));
            }
        }

        [Fact]
        public void Job32_SyncSendsToTheApiRemovesLocallyThenSignatureList()
        {
            using (var phone = Clinician())
            {
                // Two local rows, one dated now and one nine days old. Only one of them is synced.
                Local(phone, ("Hall", 0), ("Old", 9));
                var screen = phone.Menu("Offline Signatures");
                Assert.Contains(D(Today.AddDays(-9)) + " | Old, Pat", screen);    // the dashboard banner counts 10 days back
                // The #2 suffix taps the second sync icon on the screen. The later check that only
                // "Old" is left shows it belonged to the row dated today.
                phone.Tap("ic_sync.png#2");
                phone.Pick("PickerPatient", "Hall, Peter (P1008)");
                phone.Pick("pkrSignatureType", "Regular");
                screen = phone.Tap("Save");
                Assert.Contains("toast: Record has been successfully merged.", screen);
                Assert.Contains("== Confirmed Signatures", screen);
                Assert.Contains("1. " + D(Today) + " (Regular)", screen);
                Assert.DoesNotContain("-- popup", screen);
                // The server's list for patient 1008 must hold a row dated today with latitude
                // "0", so the merged offline row carries no captured position.
                Assert.Contains(JArray.Parse(Api("PatientWeb/GetSignatureList/?PatientId=1008&TherapistId=101")), s => (string)s["SignatureDateString"] == D(Today) && (string)s["Latitude"] == "0");
                string left = null;
                // Reads the local store inside Do and joins the remaining last names. The synced
                // row must be gone and the old one kept.
                phone.Do(() => left = string.Join(",", App.Database.GetSignatureList().Result.Select(x => x.LastName)));
                Assert.Equal("Old", left);
                // Empties the store so the remaining row does not reach later tests.
                Local(phone);
            }
        }

        // The follow-ups SignatureList asks after an Evaluation or Discharge signature.
        [Fact]
        public void OnlineFollowUps_FrequencyAfterEvaluationDischargeAfterDischarge()
        {
            using (var phone = Clinician())
            {
                // Each tuple gives the menu and search text that open a chart, the type to sign,
                // the question expected after saving, the answer, and the screen it must lead to.
                foreach (var (menu, name, type, question, answer, shown) in new[]
                {
                    ("Pending Evaluations", "Anderson", "Evaluation", "Patient needs a frequency to be approved before the next visit. Do this now?", "Yes", "== Frequency Detail"),
                    ("Active Patients", "Carter", "Discharge", "Discharge Patient Now?", "Yes", "== Discharge Reason")
                })
                {
                    Chart(phone, menu, name);
                    Gear(phone, "Patient Signature");
                    phone.Answer(type);
                    phone.Pick("pkrRate", "9");
                    phone.Draw("spSignature", "10,10 50,50 90,20");
                    var screen = phone.Tap("ButtonSave");
                    Assert.Contains("1. " + D(Today) + " (" + type + ")", screen);
                    Assert.Contains("alert: Confirm — " + question, screen);
                    Assert.StartsWith(shown, phone.Answer(answer));
                }
            }
        }

        [Fact]
        public void SignatureTypeSheets_FollowThePatientStatus()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Pending Evaluations", "Anderson");
                // A pending-evaluation patient is offered the evaluation types and an active
                // patient the re-eval types. Both are offered Regular and the discharge types.
                Assert.Contains("choices: Evaluation / Evaluation with SOC / Regular / Discharge / Discharge OASIS / Cancel", Gear(phone, "Patient Signature"));
                phone.Answer("Cancel");
                Chart(phone, "Active Patients", "Carter");
                Assert.Contains("choices: Regular / Re-Eval / Re-Eval with ROC / Discharge / Discharge OASIS / Cancel", Gear(phone, "Patient Signature"));
                phone.Answer("Cancel");
                Chart(phone, "Pending Evaluations", "Brooks");
                // A patient who already has an eval signature gets a warning first. No still
                // offers the evaluation types.
                Assert.Contains("Oops! You already submitted a signature page for the eval.", Gear(phone, "Patient Signature"));
                Assert.Contains("choices: Evaluation / Evaluation with SOC", phone.Answer("No"));
                phone.Answer("Cancel");
                Gear(phone, "Patient Signature");
                // On a second try, Yes leads to the frequency form instead of the pad.
                Assert.Contains("== Frequency Detail", phone.Answer("Yes"));
            }
        }

        [Fact]
        public void MergeChecks_PatientTypeDateRangeServerAndFollowUp()
        {
            using (var phone = Clinician())
            {
                // One local row dated now is the row to merge.
                Local(phone, ("Diaz", 0));
                phone.Menu("Offline Signatures");
                phone.Tap("ic_sync.png");
                // Save is refused until a patient is chosen, and then until a type is chosen. Each
                // refusal is a prompt that is cancelled.
                Assert.Contains("Please select patient", phone.Tap("Save"));
                phone.Answer("Cancel");
                Assert.Contains("(pkrSignatureType) Select Signature Type: Select", phone.Pick("PickerPatient", "Brooks, Henry (P1002)"));
                Assert.Contains("Please select signature type", phone.Tap("Save"));
                phone.Answer("Cancel");
                // Pick throws ArgumentException for an option that is not offered. The pending
                // patient has no Re-Eval, and the active patient has no Evaluation.
                Assert.Throws<ArgumentException>(() => phone.Pick("pkrSignatureType", "Re-Eval"));
                phone.Pick("pkrSignatureType", "Evaluation");
                // The server refuses a second evaluation for a patient that already has one.
                Assert.Contains("toast: An evaluation signature for this patient already exists. [error.png]", phone.Tap("Save"));
                phone.Pick("PickerPatient", "Diaz, Robert (P1004)");
                Assert.Throws<ArgumentException>(() => phone.Pick("pkrSignatureType", "Evaluation"));
                phone.Pick("pkrSignatureType", "Discharge");
                // timesheet submit day Monday: until it has passed, last week is still open
                var open = Today.AddDays(-(int)Today.DayOfWeek - (Today.DayOfWeek > DayOfWeek.Monday ? 0 : 7));
                // On a Tuesday (2, past Monday) open is this week's Sunday. On a Monday (1) or
                // Sunday (0) it is the Sunday a week earlier. One day before it is rejected.
                phone.Pick("PickerSignatureDate", D(open.AddDays(-1)));
                Assert.Contains("toast: Signature date can't be less than " + D(open) + " [error.png]", phone.Tap("Save"));
                phone.Pick("PickerSignatureDate", D(Today.AddDays(1)));
                // Future dates are refused, and today is the upper bound.
                Assert.Contains("toast: Signature date can't be greater than " + D(Today) + " [error.png]", phone.Tap("Save"));
                phone.Pick("PickerSignatureDate", D(Today));
                var screen = phone.Tap("Save");
                Assert.Contains("toast: Record has been successfully merged.", screen);
                // After a Discharge merge the same discharge question follows as after an online
                // signature.
                Assert.Contains("alert: Confirm — Discharge Patient Now?", screen);
                Assert.StartsWith("== Discharge Reason", phone.Answer("Yes"));
            }
        }

        [Fact]
        public void FrequencyChecks_PickersDatesAndErrors()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Carter");
                Gear(phone, "Frequencies");
                // The re-evaluate form fills its evaluation date with today.
                var screen = phone.Tap("ButtonReEvaluate");
                Assert.Contains("== Re-evaluate", screen);
                Assert.Contains("(PickerEvaluationDate) date: " + D(Today), screen);
                // Save and Submit both check the pickers in order: days per week first, then
                // number of weeks.
                Assert.Contains("toast: Please select Days per week to proceed. [error.png]", phone.Tap("ButtonSave"));
                phone.Pick("PickerDayCount", "3");
                Assert.Contains("toast: Please select How many weeks to proceed. [error.png]", phone.Tap("ButtonSubmit"));
                phone.Pick("PickerWeekCount", "2");
                phone.Pick("PickerEvaluationDate", D(Today.AddDays(-2)));
                screen = phone.Tap("ButtonSave");
                Assert.Contains("Eval. Date: " + D(Today.AddDays(-2)), screen);
                // Once saved, the evaluation date is shown as text and no longer as a picker.
                Assert.DoesNotContain("PickerEvaluationDate", screen);
                phone.Back();
                phone.Tap("delete_button.png");
                // While the app's delete confirmation is open, every frequency of patient 1003 is
                // deleted on the server. Confirming then fails, and the app shows its
                // communication error toast.
                foreach (var f in JArray.Parse(Api("PatientWeb/GetPatientFrequencyList/?PatientId=1003")))
                {
                    Api("PatientWeb/PatientFrequencyDelete/?strFrequencyIds=" + f["FrequencyId"] + "&patientId=1003", true);
                }
                Assert.Contains("toast: Communication error, please try after some time. [error.png]", phone.Answer("Yes"));    // gaps §5-7
            }
        }
    }
}
