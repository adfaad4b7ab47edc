/*
 * Exercises the patient screens end to end: dashboard counts and banners, message board, patient
 * lists, charts, gear-menu status actions, documents, chat and the to-do list. Each test starts
 * its own phone, signs in with a test account and reads each screen back as plain text, matching
 * headers, list rows, toasts and alerts. Helpers open a chart from a side-menu list, build
 * Sunday-to-Saturday week labels with invariant formatting, and replace the phone's stored offline
 * signatures. Tests that stop the API host or change the current culture do so for the rest of
 * that phone session; the culture is restored in a finally block.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Phone;
using Xunit;

namespace Obroto.Tests
{
    // Dashboard, message board, patient lists, chart, status changes, documents, chat and to-do (jobs 10-22, 24, 27, 38, 39).
    public class PatientTests
    {
        /// <summary>
        /// Signs in with the given account, the clinician by default, and closes what sign-in
        /// leaves open; callers own and dispose the driver.
        /// </summary>
        static PhoneDriver Clinician(string email = "clinician@obroto.test")
        {
            var phone = Phones.Start();
            phone.SignIn(email);
            phone.Tap("Close");
            return phone;
        }

        // Opens a patient's chart from a list of the side menu.
        static string Chart(PhoneDriver phone, string list, string patient)
        {
            phone.Menu(list);
            // Returns the screen shown after tapping the patient's row, which tests expect to
            // begin with the patient's name header.
            return phone.Tap(patient);
        }

        /// <summary>
        /// InvariantCulture keeps "/" as the separator under any locale; for a Tuesday the start is
        /// 2 days back on Sunday and the label ends 6 days later on Saturday.
        /// </summary>
        static string Week(DateTime day)
        {
            var start = day.Date.AddDays(-(int)day.DayOfWeek);
            return start.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + " - " + start.AddDays(6).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        // Replaces the phone's offline signatures with one taken the given number of days ago.
        static void OfflineSignature(PhoneDriver phone, int daysAgo) => phone.Do(() =>
        {
            // Every stored signature is removed first, so the dashboard banner depends only on the
            // one added below.
            foreach (var s in App.Database.GetSignatureList().Result)
            {
                // Wait lets each delete finish before the next step runs.
                App.Database.DeleteSignature(s).Wait();
            }
            // SignatureDate is set relative to now, so the age in days decides whether the
            // dashboard raises the offline banner.
            App.Database.AddUpdateSignature(new Obroto.Models.LDSignatureEntity { FirstName = "Pat", LastName = "Old", SignatureDate = DateTime.Now.AddDays(-daysAgo), RateCount = 6, SignatureFile = new byte[] { 137, 80, 78, 71 } }).Wait();
        });

        [Fact]
        public void Dashboard_ShowsApiCountsAndOpensTilesBannersAndMenu()
        {
            using (var phone = Clinician())
            {
                // A 12-day-old signature must not raise the banner while a 3-day-old one later
                // does, so the cut-off falls between those ages.
                OfflineSignature(phone, 12);
                var screen = phone.Menu("Dashboard");
                Assert.DoesNotContain("Offline signatures, Click Here to View", screen);
                // At the start the data gives four active patients and one hospitalized patient.
                Assert.Contains("(4)\nActive Patients", screen);
                Assert.Contains("(1)\nHospitalized Patients", screen);
                Assert.Contains("Foster, James (P1006)", phone.Tap("Hospitalized Patients"));
                phone.Menu("Dashboard");
                // The expired-credential banner opens a list that names the credential.
                Assert.Contains("CPR Certification", phone.Tap("Expired Credential/s, Click Here to View"));
                phone.Back();
                Assert.StartsWith("== Alerts", phone.Tap("Alert, Click Here to View"));
                Assert.StartsWith("== Pending Approval", phone.Menu("Pending Approval"));
                OfflineSignature(phone, 3);
                phone.Menu("Dashboard");
                Assert.StartsWith("== Offline Signatures", phone.Tap("Offline signatures, Click Here to View"));
                // Deletes the 3-day-old signature added above so it does not stay on the phone.
                phone.Do(() => App.Database.DeleteSignature(App.Database.GetSignatureList().Result[0]).Wait());
            }
        }

        [Fact]
        public void MessageBoardAlert_ShowsNewMessagesOnceAndTheBoardListsAll()
        {
            using (var phone = Phones.Start())
            {
                // The message-board popup appears right after sign-in but not on the dashboard
                // afterwards, while the board itself lists all three messages.
                Assert.Contains("-- popup MessageBoardAlert", phone.SignIn("clinician@obroto.test"));
                phone.Tap("Close");
                Assert.DoesNotContain("MessageBoardAlert", phone.Menu("Dashboard"));
                var board = phone.Menu("Message Board");
                Assert.Contains("list ItemsListView (3)", board);
                Assert.Contains("Reminder: timesheets are submitted every Monday.", board);
            }
        }

        [Fact]
        public void PatientAlerts_ShowBothGroupsAndOpenTheChart()
        {
            using (var phone = Clinician())
            {
                var screen = phone.Tap("Alert, Click Here to View");
                // Both alert groups share one numbered list: patient alerts first, then missed
                // 30th-day visits.
                Assert.Contains("1. Patient Alerts | Anderson, Mary (P1001)", screen);
                Assert.Contains("2. Missed 30th Day | Diaz, Robert (P1004)", screen);
                Assert.StartsWith("== Diaz, Robert", phone.Tap("Diaz, Robert (P1004)"));
            }
        }

        [Fact]
        public void NewPatientRequests_SearchAnswerAndOpenTheAddress()
        {
            using (var phone = Clinician())
            {
                phone.Menu("New Patient Requests");
                // The search narrows the list to one request; clearing it restores the full list
                // before item 2 is picked.
                Assert.Contains("list ItemsListView (1)", phone.Type("TxSearch", "jackson"));
                phone.Type("TxSearch", "");
                phone.Item(2);
                phone.Tap("I am interested");
                // Typing 120 characters leaves exactly 100 in the box, so the notes field is
                // capped at 100.
                Assert.Contains("[EditorClinicianNotes] : " + new string('x', 100) + "\n", phone.Type("EditorClinicianNotes", new string('x', 120)));
                phone.Type("EditorClinicianNotes", "Can start Monday");
                var detail = phone.Tap("Submit");
                Assert.Contains("toast: Record has been saved successfully.", detail);
                // After submitting, the detail shows the comment and no longer offers the interest
                // button.
                Assert.Contains("Comments\nCan start Monday", detail);
                Assert.DoesNotContain("I am interested", detail);
                phone.Menu("New Patient Requests");
                phone.Item(3);
                // Declining item 3 removes that request from the list shown next.
                var list = phone.Tap("I am not interested");
                Assert.DoesNotContain("Jackson, Irene", list);
                // The list keeps the "#" of the unit address as typed.
                Assert.Contains("77 Birch St #Unit 2, Santa Monica 90401 | Status: Pending", phone.Menu("New Patient Requests"));
                // The map link URL-encodes the address: spaces become "+" and the comma becomes
                // %2C.
                Assert.Contains("> opened: geo:0,0?q=301+Palm+Dr%2C+Glendale+91205", phone.Tap("301 Palm Dr, Glendale 91205"));
            }
        }

        [Fact]
        public void PatientLists_WeekRangesSearchAndTapToTheChart()
        {
            using (var phone = Clinician())
            {
                var screen = phone.Menu("30th Day");
                // The week button starts on the current week's label.
                Assert.Contains("(ButtonWeekRange) " + Week(DateTime.Today), screen);
                Assert.Contains("Carter, Linda (P1003)", screen);
                var sheet = phone.Tap("ButtonWeekRange");
                // The sheet offers four weeks, this one and the next three, joined by " / ".
                Assert.Contains(string.Join(" / ", Enumerable.Range(0, 4).Select(w => Week(DateTime.Today.AddDays(7 * w)))), sheet);
                // Today plus 9 days lands one or two weeks ahead (from a Monday, next week's
                // Wednesday; from a Saturday, the Monday after next), and both are among the four
                // choices.
                screen = phone.Answer(Week(DateTime.Today.AddDays(9)));
                Assert.Contains("Evans, Grace (P1005)", screen);
                Assert.DoesNotContain("Carter, Linda", screen);
                phone.Menu("Active Patients");
                screen = phone.Type("TxSearch", "car");
                Assert.Contains("list ItemsListView (1)", screen);
                Assert.StartsWith("== Carter, Linda", phone.Tap("Carter, Linda (P1003)"));
            }
        }

        [Fact]
        public void PatientMap_ShowsThePatientsPinsAndThePhonesPosition()
        {
            using (var phone = Clinician())
            {
                // The GPS fix is set before the map opens so the phone's pin and the camera use
                // it.
                phone.Gps(34.05, -118.25);
                phone.Menu("Active Patients");
                var map = phone.Tap("View Patient On Map");
                Assert.StartsWith("== Active Patients Map View", map);
                Assert.Contains("pin Carter, Linda at 34.147,-118.14", map);
                // The phone's own pin has an empty label, hence the two spaces after "pin".
                Assert.Contains("pin  at 34.05,-118.25", map);
                // The trailing space ends the coordinates, so a longer number would not also
                // match.
                Assert.Contains("camera at 34.05,-118.25 ", map);
            }
        }

        [Fact]
        public void Chart_ShowsEverySectionDialsAfterTheConfirmAndOpensTheAddress()
        {
            using (var phone = Clinician())
            {
                var chart = Chart(phone, "Active Patients", "Diaz, Robert (P1004)");
                // Each string must appear somewhere in the chart: notes, agency, clinician,
                // frequency, the other clinicians' rows and their plan of care.
                foreach (var shown in new[] { "Spanish speaking; son translates.", "Agency Info\nValley Care", "Miller, Sarah", "Frequency: 3W2",
                    "Other Clinicians", "Gomez, Paula (OT) | ot@obroto.test | 213-555-0110 | Frequency Info | Frequency: 2W4", "OT plan of care" })
                {
                    Assert.Contains(shown, chart);
                }
                // The phone icon only asks for confirmation; the number is dialled after Yes.
                Assert.Contains("-- alert: Dial a Number — Call 213-555-1004?", phone.Tap("ImagePhone"));
                Assert.Contains("> dialled: 213-555-1004", phone.Answer("Yes"));
                Assert.Contains("> opened: geo:0,0?q=9+Sunset+Blvd%2C+Los+Angeles+90026", phone.Tap("ImageMap"));
            }
        }

        [Fact]
        public void EditPatient_SavesAndTheChartShowsIt()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Carter, Linda (P1003)");
                phone.Tap("ImageSetting");
                phone.Answer("Edit Patient");
                phone.Type("txFirstName", "Lynn");
                Assert.Contains("toast: Record has been successfully saved.", phone.Tap("Update"));
                // Back from the edit page returns to the chart, whose header must carry the new
                // first name.
                Assert.StartsWith("== Carter, Lynn", phone.Back());
            }
        }

        [Fact]
        public void HospitalizeAndActivate_MoveThePatientBetweenLists()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Carter, Linda (P1003)");
                phone.Tap("ImageSetting");
                phone.Answer("Hospitalized");
                // Yes confirms the status change; the active count on the dashboard then drops
                // from four to three.
                Assert.Contains("toast: Patient Status has been successfully updated to hospitalized.", phone.Answer("Yes"));
                Assert.Contains("(3)\nActive Patients", phone.Menu("Dashboard"));
                // The patient now sits in the hospitalized list, where Activate moves them back.
                Chart(phone, "Hospitalized Patients", "Carter, Linda (P1003)");
                phone.Tap("ImageSetting");
                phone.Answer("Activate");
                Assert.Contains("toast: Patient has been successfully moved from Hospitalized.", phone.Answer("Yes"));
                Assert.Contains("Carter, Linda (P1003)", phone.Menu("Active Patients"));
            }
        }

        [Fact]
        public void StatusChange_RefusedByTheApi_ShowsTheErrorNotSuccess()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Carter, Linda (P1003)");
                using (var http = new HttpClient())
                {
                    // The same patient is non-admitted straight through the API before the phone
                    // acts, so the app's later status change fails; EnsureSuccessStatusCode stops
                    // the test if this setup call fails.
                    http.PostAsync(ObrotoApi.ApiHost.WebServiceUrl + "/api/PatientWeb/PatientNonAdmit/?patientId=1003&comment=office&clientId=1", null).Result.EnsureSuccessStatusCode();
                }
                phone.Tap("ImageSetting");
                phone.Answer("Hospitalized");
                var screen = phone.Answer("Yes");
                // The screen must carry the error toast and no success wording at all.
                Assert.Contains("toast: Communication error, please try after some time.", screen);
                Assert.DoesNotContain("successfully", screen);
            }
        }

        [Fact]
        public void Discharge_NeedsAReasonAndRemovesThePatient()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Hall, Peter (P1008)");
                phone.Tap("ImageSetting");
                phone.Answer("Discharge Patient");
                // Submitting without a comment is refused with a toast.
                Assert.Contains("toast: Please enter comment to proceed.", phone.Tap("Submit"));
                phone.Type("edtComment", "Goals met & home");
                var list = phone.Tap("Submit");
                Assert.Contains("toast: Patient has been discharged successfully.", list);
                Assert.DoesNotContain("Hall, Peter", list);
                // With the patient discharged, the active count drops from four to three.
                Assert.Contains("(3)\nActive Patients", phone.Menu("Dashboard"));
            }
        }

        [Fact]
        public void Recertify_ExtendsTheEpisodeAndShowsTheReason()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Hall, Peter (P1008)");
                phone.Tap("ImageSetting");
                phone.Answer("Recertification");
                phone.Type("edtComment", "Continue gait training & balance work");
                var frequencies = phone.Tap("Submit");
                Assert.Contains("toast: Certificate period date has been extended successfully.", frequencies);
                // The expected date is today minus 10 plus 60 days, i.e. 50 days after today.
                var start = DateTime.Today.AddDays(-10).AddDays(60).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                // The whole head of the screen is matched, toolbar line included, so the frequency
                // page must come straight after the submit.
                Assert.StartsWith("== Frequency Detail\ntoolbar: FAQ · CHAT · TodoList\nHall, Peter\nSOC: " + start, frequencies);
                var chart = phone.Back();
                // Back on the chart, the episode now begins on that same date.
                Assert.Contains("Episode\n:\n" + start + " - ", chart);
                Assert.Contains("Recertification Comments\nContinue gait training & balance work\n", chart);
            }
        }

        [Fact]
        public void NonAdmit_RemovesThePendingPatient()
        {
            using (var phone = Clinician())
            {
                phone.Menu("Pending Evaluations");
                phone.Tap("Non Admit");
                phone.Type("edtComment", "Family declined");
                var list = phone.Tap("Submit");
                Assert.Contains("toast: Patient has been deleted successfully.", list);
                Assert.DoesNotContain("Anderson, Mary", list);
                // After the non-admit the dashboard shows one pending evaluation.
                Assert.Contains("(1)\nPending Evaluations", phone.Menu("Dashboard"));
            }
        }

        [Fact]
        public void PendingApproval_UpdateFreqAndTaskCompleted()
        {
            using (var phone = Clinician())
            {
                phone.Menu("Pending Approval");
                Assert.StartsWith("== Add Frequency", phone.Tap("Update Freq."));
                phone.Back();
                phone.Tap("Task Completed");
                // Task Completed only takes effect after Yes.
                var screen = phone.Answer("Yes");
                Assert.Contains("toast: Frequency info status has been successfully updated to Task Completed.", screen);
                // Afterwards neither the modification-requested status nor a task-completed label
                // remains on the list.
                Assert.DoesNotContain("Modification Requested", screen);
                Assert.DoesNotContain("Task Completed )", screen);
            }
        }

        [Fact]
        public void PatientDocuments_ViewSendDeleteAndAdd()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Carter, Linda (P1003)");
                // Viewing opens a URL under the host's web path.
                Assert.Contains("> opened: " + ObrotoApi.ApiHost.WebURIPath, phone.Tap("view_files.png"));
                phone.Tap("send_mail.png");
                phone.Type("txTherapistEmail", "office@example.com");
                Assert.Contains("toast: Document has been sent successfully", phone.Tap("SEND"));
                // The API log shows the mail going to the typed address with the document's name.
                Assert.Contains(ObrotoApi.ApiHost.Log, l => l.StartsWith("mail to office@example.com: Knee protocol"));
                phone.Tap("delete_button.png");
                // After Yes the document no longer appears on the chart.
                Assert.DoesNotContain("Knee protocol", phone.Answer("Yes"));
                // Writes a small file with a .png name to the temp folder, which is then given to
                // the photo picker.
                var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "obroto-wound.png");
                System.IO.File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47 });
                phone.Tap("Add Document");
                phone.Type("txCaption", "Wound photo");
                phone.Tap("Select File");
                phone.Photo(file);
                var chart = phone.Tap("SAVE");
                Assert.Contains("toast: Document has been saved successfully", chart);
                // The new document is listed first under its caption.
                Assert.Contains("1. Wound photo", chart);
            }
        }

        [Fact]
        public void ApiDown_DocumentDeleteEditPatientAndFrequencySubmit_HideTheLoaderAndSaySo()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Carter, Linda (P1003)");
                phone.Tap("delete_button.png");
                // The host is stopped after the delete is asked for but before Yes, so the failure
                // happens inside the confirmed action and the loader must not stay on.
                ObrotoApi.ApiHost.Stop();
                phone.Answer("Yes");
                Assert.False(Phones.Loading);
                phone.Tap("ImageSetting");
                // The edit page cannot load without the API, so choosing it shows the error toast.
                Assert.Contains("toast: Communication error, please try after some time.", phone.Answer("Edit Patient"));
                Assert.False(Phones.Loading);
            }
            // A second session repeats the check for the frequency submit, which must stay on the
            // Add Frequency page.
            using (var phone = Clinician())
            {
                phone.Menu("Pending Approval");
                phone.Tap("Update Freq.");
                ObrotoApi.ApiHost.Stop();
                var screen = phone.Tap("ButtonSubmit");
                Assert.StartsWith("== Add Frequency", screen);
                Assert.Contains("toast: Communication error, please try after some time.", screen);
            }
        }

        [Fact]
        public void Maps_ReadDotDecimalsUnderACommaLocale_AndShowWithNoPins()
        {
            // The culture is saved so the finally block can restore it even when an assertion
            // throws.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                using (var phone = Clinician())
                {
                    // German formatting uses a comma as the decimal separator, yet the expected
                    // pins keep dot decimals.
                    CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                    phone.Menu("Active Patients");
                    Assert.Contains("pin Carter, Linda at 34.147,-118.14", phone.Tap("View Patient On Map"));
                    phone.Back();
                    phone.Toolbar("TodoList");
                    Assert.Contains("pin Evans, Grace (P1005) at 34.16,-118.12", phone.Toolbar("TodoMap"));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // For this account both maps are expected to show the Pending Evaluation text instead
            // of pins, with the loader off.
            using (var phone = Clinician("ot@obroto.test"))
            {
                phone.Menu("Active Patients");
                Assert.Contains("Pending Evaluation", phone.Tap("View Patient On Map"));
                phone.Back();
                phone.Toolbar("TodoList");
                Assert.Contains("Pending Evaluation", phone.Toolbar("TodoMap"));
                Assert.False(Phones.Loading);
            }
        }

        [Fact]
        public void Chat_OpensThroughTheToolbar()
        {
            using (var phone = Clinician())
            {
                // The chat screen is addressed by the signed-in clinician's name and id.
                Assert.Contains("> chat: conversations of Sarah Miller (101)", phone.Toolbar("CHAT"));
            }
        }

        [Fact]
        public void TodoList_ShowsBothWeeksAndTheMapCentredOnThePins()
        {
            using (var phone = Clinician())
            {
                var list = phone.Toolbar("TodoList");
                Assert.StartsWith("== To Do - This Week", list);
                // Keeps only the rest of the line after the patient's first mention, so the tag
                // check looks at that row alone.
                Assert.Contains("| 30th Re-Eval", list.Split("Carter, Linda")[1].Split('\n')[0]);
                var map = phone.Toolbar("TodoMap");
                Assert.StartsWith("== To Do - This Week", map);
                Assert.Contains("pin Evans, Grace (P1005) at 34.16,-118.12", map);
                // The to-do map is centred on the pins, not on the phone; the trailing space ends
                // the coordinates.
                Assert.Contains("camera at 34.10005,-118.19 ", map);
                phone.Back();
                var next = phone.Tap("Next Week");
                Assert.StartsWith("== To Do - Next Week", next);
                // In next week's list the same patient's row carries no re-eval tag.
                Assert.DoesNotContain("30th Re-Eval", next.Split("Carter, Linda")[1].Split('\n')[0]);
                Assert.StartsWith("== To Do - Next Week", phone.Toolbar("TodoMap"));
            }
        }

        [Fact]
        public void GearActions_DependOnRoleAndStatus()
        {
            // Each case holds the account, the list, the patient and the exact gear choices in
            // order; role and patient status change which actions appear.
            var cases = new[]
            {
                ("clinician@obroto.test", "Pending Evaluations", "Anderson, Mary (P1001)", "Edit Patient / Frequencies / Recertification / Hospitalized / Patient Signature / Confirmed Signatures / Cancel"),
                ("clinician@obroto.test", "Active Patients", "Carter, Linda (P1003)", "Edit Patient / Frequencies / Discharge Patient / Recertification / Hospitalized / Patient Signature / Confirmed Signatures / Cancel"),
                ("clinician@obroto.test", "Hospitalized Patients", "Foster, James (P1006)", "Edit Patient / Activate / Discharge Patient / Patient Signature / Confirmed Signatures / Cancel"),
                ("assistant@obroto.test", "Active Patients", "Carter, Linda (P1003)", "Edit Patient / Patient Signature / Confirmed Signatures / Cancel"),
            };
            foreach (var (email, list, patient, actions) in cases)
            {
                using (var phone = Clinician(email))
                {
                    Chart(phone, list, patient);
                    // The trailing newline makes the whole choice list match, so an extra choice
                    // at the end fails.
                    Assert.Contains("choices: " + actions + "\n", phone.Tap("ImageSetting"));
                }
            }
        }

        [Fact]
        public void PatientUpdate_ChecksItsFields()
        {
            // Each case holds the field, the text typed into it and the validation message it must
            // raise.
            var cases = new[]
            {
                ("txFirstName", "", "First name required."),
                ("txLastName", "", "Last name required."),
                ("txEmail", "linda@", "Valid email required."),
                ("txStreetAddress", "", "Address required."),
                ("EntryPhone3", "12345", "Required valid phone number 3 XXX-XXX-XXXX."),
                ("EntryEmergencyPhone", "555", "Required valid emergency phone number XXX-XXX-XXXX."),
                ("EntryDoctorPhone2", "1", "Required valid Doctor phone number 2 XXX-XXX-XXXX."),
                ("EntryRNPhone1", "99", "Required valid RN phone number 1 XXX-XXX-XXXX."),
            };
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Carter, Linda (P1003)");
                phone.Tap("ImageSetting");
                phone.Answer("Edit Patient");
                foreach (var (field, value, error) in cases)
                {
                    // Reads the field's current value from the screen text, the part after
                    // "[field] : " on its line, so it can be typed back after the refused update.
                    var before = phone.Screen().Split("[" + field + "]")[1].Split('\n')[0].Split(": ", 2)[1];
                    phone.Type(field, value);
                    var screen = phone.Tap("Update");
                    Assert.Contains("-- alert: Validation Error — " + error, screen);
                    Assert.DoesNotContain("successfully saved", screen);
                    // Cancel closes the alert, and the original value is restored so each case
                    // fails only on its own field.
                    phone.Answer("Cancel");
                    phone.Type(field, before);
                }
                // With every field restored, the update succeeds.
                Assert.Contains("toast: Record has been successfully saved.", phone.Tap("Update"));
            }
        }

        [Fact]
        public void DocumentSend_ChecksTheEmail()
        {
            using (var phone = Clinician())
            {
                Chart(phone, "Active Patients", "Carter, Linda (P1003)");
                phone.Tap("send_mail.png");
                // Empty and partial addresses each raise their own message.
                foreach (var (email, error) in new[] { ("", "Email required."), ("office@", "Valid email required.") })
                {
                    phone.Type("txTherapistEmail", email);
                    Assert.Contains(error, phone.Tap("SEND"));
                }
                // Neither refused send appears in the API's mail log.
                Assert.DoesNotContain(ObrotoApi.ApiHost.Log, l => l.StartsWith("mail to office"));
            }
        }
    }
}
