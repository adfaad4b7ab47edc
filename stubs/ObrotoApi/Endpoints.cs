// Stand-in for the actions of Obroto's /api/TherapistWeb and /api/PatientWeb controllers (and the managers' calls), answered from the Store.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObrotoApi
{
    /// <summary>One request: query parameters (any case) with fall-back to the JSON body's properties (any case).</summary>
    public class Req
    {
        public IQueryCollection Query;
        public JToken Body;

        public string S(params string[] names)
        {
            foreach (var n in names)
                if (Query.TryGetValue(n, out var v) && v.Count > 0) return v[0];
            if (Body is JObject o)
                foreach (var n in names)
                    if (o.GetValue(n, StringComparison.OrdinalIgnoreCase) is JToken t && t.Type != JTokenType.Null)
                        return t.Type == JTokenType.Date ? ((DateTime)t).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) : (string)t;
            return null;
        }

        public int I(params string[] names) => int.TryParse(S(names)?.Trim(), out var v) ? v : (bool.TryParse(S(names), out var b) ? (b ? 1 : 0) : 0);
        public long L(params string[] names) => long.TryParse(S(names)?.Trim(), out var v) ? v : 0;
        public byte[] Bytes(params string[] names) { var s = S(names); return string.IsNullOrEmpty(s) ? null : Convert.FromBase64String(s); }
        public int TherapistId => I("therapistId", "Id");
        public long PatientId => L("patientId");
    }

    public record Res(int Status, string Body, string ContentType = "application/json; charset=utf-8");

    public static class Endpoints
    {
        static Store db => ApiHost.Db;
        static string Files => ApiHost.WebURIPath;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static Res Ok(object o) => new(200, JsonConvert.SerializeObject(o));
        static Res Str(string s, int status = 200) => new(status, JsonConvert.SerializeObject(s));
        static Res Text(string s) => new(200, s, "text/plain; charset=utf-8");
        static Res Err(string message, int status = 400) => new(status, JsonConvert.SerializeObject(new { Message = message }));
        static string D(DateTime? d) => d?.ToString("MM/dd/yyyy", Inv) ?? "";
        static string Iso(DateTime? d) => (d ?? DateTime.MinValue).ToString("yyyy-MM-dd'T'HH:mm:ss", Inv);
        static string Ext(string fileType) => string.IsNullOrEmpty(fileType) ? ".jpg" : fileType.StartsWith(".") ? fileType.ToLowerInvariant()
            : fileType.Equals("PDF", StringComparison.OrdinalIgnoreCase) ? ".pdf" : fileType.StartsWith("DOC", StringComparison.OrdinalIgnoreCase) ? ".doc" : ".jpg";

        public static readonly Dictionary<string, Func<Req, Res>> Actions = new(StringComparer.OrdinalIgnoreCase)
        {
            // ---- reference data (T1-T5) ----
            ["Getbranch"] = r => Ok(db.Branches),
            ["GetTherapistType"] = r => Ok(db.TherapistTypes),
            ["GetDiscipline"] = r => Ok(db.Disciplines),
            ["getstate"] = r => Ok(db.States),

            // ---- account (T6-T14, M1-M3) ----
            ["LoginValidate"] = r =>
            {
                var email = r.S("EmailId")?.Trim();
                var t = db.Therapists.FirstOrDefault(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase));
                if (t == null || t.Password != r.S("Password")) return Ok(new { TherapistId = 0 });
                return Ok(LoginUser(t, false));
            },
            ["LoginValidateUsingId"] = r => db.Therapist(r.TherapistId) is Therapist t ? Ok(LoginUser(t, true)) : Err("User not found.", 404),
            ["UpdatePassword"] = r =>
            {
                var t = db.Therapist(r.TherapistId);
                if (t == null) return Err("User not found.", 404);
                if (t.Password != r.S("OldPassword")) return Err("Old password is incorrect.");
                var pw = r.S("NewPassword");
                if (string.IsNullOrEmpty(pw) || pw.Length < 5) return Err("Password must be at least 5 characters.");
                t.Password = pw;
                return Str("Password has been changed successfully.");
            },
            ["Detail"] = r => db.Therapist(r.TherapistId) is Therapist t ? Ok(Profile(t)) : Err("User not found.", 404),
            ["ProfileUpdate"] = r =>
            {
                var t = db.Therapist(r.TherapistId);
                if (t == null) return Err("User not found.", 404);
                var email = r.S("ContactEmail")?.Trim();
                if (string.IsNullOrEmpty(r.S("FirstName")) || string.IsNullOrEmpty(r.S("LastName")) || string.IsNullOrEmpty(email))
                    return Err("First name, last name and e-mail are required.");
                if (db.Therapists.Any(x => x != t && string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase)))
                    return Err("This e-mail address is already registered.");
                t.FirstName = r.S("FirstName"); t.LastName = r.S("LastName"); t.Email = email;
                t.ContactAddress = r.S("ContactAddress"); t.City = r.S("City"); t.StateCode = r.S("StateCode"); t.ZipCode = r.S("ZipCode");
                t.PhoneNumber = r.S("PhoneNumber");
                t.Discipline = r.S("Discipline") ?? t.Discipline; t.TherapistType = r.S("TherapistType") ?? t.TherapistType;
                if ((r.Body as JObject)?.GetValue("BranchInfo", StringComparison.OrdinalIgnoreCase) is JObject b && b.GetValue("branchId", StringComparison.OrdinalIgnoreCase) is JToken bid)
                    t.BranchId = (int)bid;
                if (r.S("ClinicianNotes") is string notes) t.ClinicianNotes = notes;
                if (r.Bytes("ProfilePhotoByte") is byte[] photo) t.ProfilePhoto = db.SaveFile("therapist", $"photo_{t.TherapistId}_{db.NewId()}.jpg", photo);
                if (r.S("ProfileStatus") != null) t.ProfileStatus = r.I("ProfileStatus");
                return Str("Profile has been updated successfully.");
            },
            ["SaveSingleDocumentTemp"] = r =>
            {
                int tid = r.TherapistId, docId = r.I("documentId");
                var type = db.DocumentTypes.FirstOrDefault(d => d.DocumentId == docId);
                if (db.Therapist(tid) == null || type == null) return Err("Credential not found.", 404);
                var doc = db.Documents.FirstOrDefault(d => d.TherapistId == tid && d.DocumentId == docId);
                var bytes = r.Bytes("fileByte");
                if (bytes == null && string.IsNullOrEmpty(doc?.FileName)) return Err("Please select a file to upload.");
                var date = Store.ParseDate(r.S("documentDate"));
                if (type.DateRequired && date == null) return Err("Please select the expiry date.");
                if (doc == null) db.Documents.Add(doc = new TherapistDocument { TherapistId = tid, DocumentId = docId });
                if (bytes != null) doc.FileName = db.SaveFile("therapist", $"doc_{tid}_{docId}_{db.NewId()}{Ext(r.S("fileType"))}", bytes);
                doc.Date = date; doc.Status = r.S("Status") == null ? 1 : r.I("Status"); doc.Comment = r.S("Comment") ?? "NEW";
                return Str("Credential has been uploaded successfully.");
            },
            ["TherapistStatusUpdate"] = r =>
            {
                var t = db.Therapist(r.TherapistId);
                if (t == null) return Err("User not found.", 404);
                t.ProfileStatus = r.I("profileStatus");
                return Str("Status has been updated.");
            },
            ["SubmitContract"] = r =>
            {
                var t = db.Therapist(r.TherapistId);
                if (t == null) return Err("User not found.", 404);
                if (string.IsNullOrEmpty(t.ContractFile)) return Err("Please sign the contract before submitting.");
                t.ContractComment = r.S("contractComment"); t.ProfileStatus = 5;
                return Str("Contract has been submitted successfully.");
            },
            ["ForgotPassword"] = r =>
            {
                var email = r.S("emailId")?.Trim();
                var t = db.Therapists.FirstOrDefault(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase));
                if (t == null) return Err("This e-mail address is not registered.", 404);
                db.Log.Add($"mail to {t.Email}: your password is {t.Password}");
                return Str("Your password has been sent to " + t.Email + ".");
            },
            ["ContractSignature"] = r => TherapistImage(r, (t, name) => t.ContractFile = name, "contract", "Contract has been signed successfully."),
            ["SignatureUpdate"] = r => TherapistImage(r, (t, name) => t.SignaturePhoto = name, "signature", "Signature has been updated successfully."),
            ["GetSignature"] = r => db.Therapist(r.TherapistId) is Therapist t
                ? Ok(new { SignaturePhoto = t.SignaturePhoto ?? "" })
                : Err("User not found.", 404),

            // ---- credentials (M4-M6) ----
            ["SignUpDocumentList"] = r => Ok(DocumentList(r.TherapistId)),
            ["SignInDocumentList"] = r => Ok(DocumentList(r.TherapistId)),
            ["DocumentExpiredList"] = r => Ok(db.ExpiredDocuments(r.TherapistId).Select(x => new { DocumentTitle = x.type.Title, DocumentDate = Iso(x.doc.Date) })),

            // ---- service areas (T17, T21) ----
            ["GetServiceArea"] = r => Ok(db.ServiceAreas.Where(a => a.TherapistId == r.TherapistId).Select(a => new
            {
                a.AddressId, a.TherapistId, TherapistAddress = a.Address, TherapistZip = a.Zip, DistanceInMiles = a.Distance,
                AddressLatitude = a.Latitude, AddressLongitude = a.Longitude
            })),
            ["UpdateServiceArea"] = r =>
            {
                int tid = r.TherapistId;
                if (db.Therapist(tid) == null) return Err("User not found.", 404);
                var rows = (r.Body as JArray)?.OfType<JObject>().Select(o => (a: (string)o["therapistAddress"], z: (string)o["therapistZip"], d: (string)o["distanceInMiles"]))
                    .Where(x => !string.IsNullOrWhiteSpace(x.a) && !string.IsNullOrWhiteSpace(x.z) && !string.IsNullOrWhiteSpace(x.d)).Take(5).ToList();
                if (rows == null || rows.Count == 0) return Err("Please enter at least one service area.");
                if (rows.Any(x => !double.TryParse(x.d, NumberStyles.Float, Inv, out _))) return Err("Distance must be a number.");
                var known = db.ServiceAreas.Where(a => a.TherapistId == tid).GroupBy(a => a.Zip).ToDictionary(g => g.Key, g => g.First());
                db.ServiceAreas.RemoveAll(a => a.TherapistId == tid);
                foreach (var x in rows)
                {
                    int h = x.z.Trim().Aggregate(7, (v, c) => (v * 31 + c) % 10007) % 10000; // same zip, same place
                    known.TryGetValue(x.z.Trim(), out var old);
                    db.ServiceAreas.Add(new ServiceArea
                    {
                        AddressId = db.NewId(), TherapistId = tid, Address = x.a.Trim(), Zip = x.z.Trim(), Distance = x.d.Trim(),
                        Latitude = old?.Latitude ?? (34.0 + h / 50000.0).ToString("0.000000", Inv), Longitude = old?.Longitude ?? (-118.5 + h / 40000.0).ToString("0.000000", Inv)
                    });
                }
                return Str("Service area has been updated successfully.");
            },

            // ---- dashboard, messages, FAQ, requests (M7-M11, M15) ----
            ["DashboardSummary"] = r => Ok(Dashboard(r.TherapistId)),
            ["MessageBoardNew"] = r => Ok(Messages(r.TherapistId).Where(m => !m.ViewedBy.Contains(r.TherapistId)).Select(MessageRow)),
            ["MessageBoardList"] = r => Ok(Messages(r.TherapistId).Select(MessageRow)),
            ["MessageBoardViewedUpdate"] = r =>
            {
                foreach (var m in Messages(r.TherapistId).Where(m => !m.ViewedBy.Contains(r.TherapistId))) m.ViewedBy.Add(r.TherapistId);
                return Str("Messages marked as viewed.");
            },
            ["FaqList"] = r => Ok(db.Faqs.Select(f => new { f.Question, f.Answer })),
            ["AskQuestion"] = r =>
            {
                var q = r.S("question");
                if (string.IsNullOrWhiteSpace(q)) return Err("Please enter your question.");
                db.Log.Add($"question from {r.TherapistId}: {q}");
                return Str("Your question has been submitted successfully.");
            },
            ["NewPatientRequestList"] = r => Ok(db.Requests.Where(q => q.TherapistId == r.TherapistId && q.RespondStatus != "N").OrderByDescending(q => q.SMSId).Select(q => new
            {
                q.PatientId, q.SystemNo, q.PatientNo, q.PatientName, q.PatientLastName, q.StreetAddress, q.AptUnit, q.PatientCity, q.ZipCode,
                CareStartDate = D(q.CareStartDate), q.SMSId, q.IsViewed, RespondStatus = q.RespondStatus ?? "", q.PatientType,
                q.ImportantPatientNotes, q.TherapistNote, TherapistPatientNote = q.TherapistPatientNote ?? ""
            })),
            ["UpdatePatientResponse"] = r =>
            {
                var q = db.Requests.FirstOrDefault(x => x.SMSId == r.I("smsId"));
                if (q == null) return Err("Request not found.", 404);
                var status = (r.S("respondStatus") ?? "").Trim().ToUpperInvariant();
                if (status != "Y" && status != "N") return Err("Invalid response.");
                q.RespondStatus = status; q.TherapistPatientNote = r.S("therapistNotes") ?? ""; q.IsViewed = true;
                return Str(status == "Y" ? "Thank you for accepting the patient." : "Patient request has been declined.");
            },

            // ---- patient lists (P3-P7, T15, T23-T26, P1) ----
            ["GetPatientPendingList"] = r => Ok(db.ByStatus(r.TherapistId, 0).Select(p => Info(p))),
            ["GetPatientActiveList"] = r => Ok(db.ByStatus(r.TherapistId, 1).Select(p => Info(p))),
            ["GetPatientHospitalizedList"] = r => Ok(db.ByStatus(r.TherapistId, 3).Select(p => Info(p))),
            ["FrequencyEnding"] = r => Ok(db.FrequencyEnding(r.TherapistId, Store.ParseDate(r.S("fromDate")) ?? Store.WeekStart(Store.Today)).Select(p => Info(p))),
            ["ThirtyDaysReEvaluationFilter"] = r =>
            {
                var from = Store.ParseDate(r.S("fromDate")) ?? Store.WeekStart(Store.Today);
                return Ok(db.ThirtyDay(r.TherapistId, from, Store.ParseDate(r.S("toDate")) ?? from.AddDays(6)).Select(p => Info(p)));
            },
            ["PatientListAlertWithMissedThirtyDaysReEval"] = r => Ok(db.Alerts(r.TherapistId).OrderBy(a => a.type).Select(a => Info(a.p, a.type))),
            ["GetPatientListOfflineSignature"] = r => Ok(db.MyPatients(r.TherapistId).OrderBy(p => p.LastFirst).Select(p => new
            {
                p.PatientId, PatientName = $"{p.LastFirst} ({p.PatientNo})", p.TherapistId, p.PatientStatus, CareStartDate = Iso(p.CareStartDate)
            })),
            ["GetPatientListForMap"] = r => Ok(db.MyPatients(r.TherapistId).Where(p => p.PatientStatus <= 1).Select(p => new
            {
                p.PatientId, p.PatientName, p.PatientLastName, p.PhoneNo, p.StreetAddress, p.AptUnit, p.PatientCity, p.ZipCode,
                CareStartDate = Iso(p.CareStartDate), AddressLatitude = p.Latitude ?? "", AddressLongitude = p.Longitude ?? "",
                ListType = p.FrequencyStatus > 0 ? 3 : p.PatientStatus == 0 ? 1 : 2
            })),
            ["ToDoList"] = r => Ok(ToDo(r.TherapistId, r.I("IsNextWeek") == 1)),
            ["MissedVisitReportByWeekStartDateTherapist"] = r =>
            {
                var from = Store.WeekStart(Store.Today).AddDays(-7);
                return Ok(db.MissedVisits(r.TherapistId).Select(m => new
                {
                    PatientLastFirstAndSystemNo = $"{m.p.LastFirst} ({m.p.PatientNo})",
                    MissedVisitDisplay = $"Missed {m.expected - m.done} of {m.expected} visits ({D(from)} - {D(from.AddDays(6))})"
                }));
            },

            // ---- patient detail and status changes (P2, P11-P15, P22, P31, P32) ----
            ["PatientDetail"] = r => db.Patient(r.PatientId) is Patient p ? Ok(Detail(p)) : Err("Patient not found.", 404),
            ["PatientNonAdmit"] = r => Status(r, 4, p => { }, "Patient has been non-admitted."),
            ["PatientActive"] = r => Status(r, 1, p => p.HospitalizedDate = null, "Patient has been activated."),
            ["PatientDischarged"] = r => Status(r, 2, p => { }, "Patient has been discharged."),
            ["PatientHospitalized"] = r => Status(r, 3, p => p.HospitalizedDate = Store.Today, "Patient has been hospitalized."),
            ["PatientRecertification"] = r =>
            {
                var p = db.Patient(r.PatientId);
                if (p == null || p.PatientStatus == 4) return Err("Patient not found.", 404);
                p.CareStartDate = p.CareStartDate.AddDays(60); p.CertificationCount++; p.ReEvalDate = null;
                p.RecertificationReason = r.S("recertificationReason");
                return Str("Patient has been recertified.");
            },
            ["GetPatientGroupChart"] = r => Ok((db.Patient(r.PatientId)?.OtherTherapistIds ?? new List<int>()).Select(db.Therapist).Where(t => t != null).Select(t => new
            {
                TherapistLastFirst = t.LastFirst + " (" + t.Discipline + ")", TherapistEmail = t.Email, TherapistPhone = t.PhoneNumber ?? "",
                AssistantLastFirst = "", AssistantEmail = "", AssistantPhone = "",
                FrequencyList = db.Approved(r.PatientId, t.TherapistId).Select(f => new
                {
                    FrequencyCode = f.Code, EvaluationDate = D(f.EvaluationDate), EffectiveDate = D(f.EffectiveDate), EndDate = D(f.EndDate)
                })
            })),
            ["PatientProfileUpdateByClinician"] = r =>
            {
                var p = db.Patient(r.PatientId);
                if (p == null) return Err("Patient not found.", 404);
                if (string.IsNullOrWhiteSpace(r.S("PatientName")) || string.IsNullOrWhiteSpace(r.S("PatientLastName")))
                    return Err("Patient first and last name are required.");
                foreach (var prop in typeof(Patient).GetProperties().Where(x => x.PropertyType == typeof(string) && x.CanWrite))
                    if ((r.Body as JObject)?.GetValue(prop.Name, StringComparison.OrdinalIgnoreCase) is JToken t)
                        prop.SetValue(p, t.Type == JTokenType.Null ? null : (string)t);
                return Str("Record has been successfully saved.");
            },

            // ---- frequencies (P8-P10, P16-P20) ----
            ["GetPatientFrequencyList"] = r => Ok(db.Approved(r.PatientId, db.Patient(r.PatientId)?.TherapistId ?? -1).Select(FrequencyRow)),
            ["GetPatientFrequencyListTemp"] = r => Ok(db.Temp(r.PatientId).Select(FrequencyRow)),
            ["PatientInsuranceApprovalList"] = r => Ok(db.PendingApproval(r.TherapistId).Select(Approval)),
            ["AddTempFrequency"] = r =>
            {
                var p = db.Patient(r.PatientId);
                if (p == null) return Str("Patient not found.");
                int days = r.I("dayCount"), weeks = r.I("weekCount");
                if (days < 0 || days > 7 || weeks < 1 || weeks > 9) return Str("Please select valid visits per week and number of weeks.");
                var temp = db.Temp(p.PatientId);
                DateTime? eval = Store.ParseDate(r.S("evaluationDate")), eff = Store.ParseDate(r.S("effectiveDate"));
                if (temp.Count == 0 && db.Approved(p.PatientId, p.TherapistId).Count == 0 && eval == null) return Str("Please select the evaluation date.");
                var prevEnd = temp.LastOrDefault()?.EndDate ?? db.Approved(p.PatientId, p.TherapistId).LastOrDefault()?.EndDate;
                var careEnd = Store.ParseDate(r.S("careEndDate")) ?? p.CareEndDate;
                var f = new Frequency { FrequencyId = db.NewId(), PatientId = p.PatientId, TherapistId = r.TherapistId == 0 ? p.TherapistId : r.TherapistId,
                    DayCount = days, WeekCount = weeks, EvaluationDate = eval, EffectiveDate = eval == null ? null : eff ?? eval, Temp = true, RegDate = Store.Today };
                db.Place(f, prevEnd);
                if (f.StartDate > careEnd) return Str("The frequency starts after the episode end date " + D(careEnd) + ".");
                if (f.EndDate > careEnd) f.EndDate = careEnd;
                db.Frequencies.Add(f);
                if (p.FrequencyStatus == 1) p.FrequencyStatus = 0;
                return Str("Record has been inserted successfully.");
            },
            ["PatientFrequencyDeleteTemp"] = r =>
            {
                var f = db.Frequencies.FirstOrDefault(x => x.Temp && x.FrequencyId == r.I("frequencyId"));
                if (f == null) return Err("Frequency not found.", 404);
                db.Frequencies.Remove(f);
                if (db.Temp(f.PatientId).Count == 0 && db.Patient(f.PatientId) is Patient p) p.FrequencyStatus = 0;
                return Str("Record has been deleted successfully.");
            },
            ["PatientFrequencyDelete"] = r =>
            {
                var ids = (r.S("strFrequencyIds") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => int.TryParse(s.Trim(), out var i) ? i : -1).ToHashSet();
                return db.Frequencies.RemoveAll(f => !f.Temp && ids.Contains(f.FrequencyId)) > 0 ? Str("Record has been deleted successfully.") : Err("Frequency not found.", 404);
            },
            ["PatientFrequencyStatusUpdate"] = r =>
            {
                var p = db.Patient(r.PatientId);
                if (p == null) return Err("Patient not found.", 404);
                if (db.Temp(p.PatientId).Count == 0) return Err("Please add a frequency before submitting it for approval.");
                int status = r.I("frequencyStatus");
                p.FrequencyStatus = p.FrequencyStatus == 2 ? 3 : status <= 0 ? 1 : status;
                return Text("Frequency info has been sent for approval.");
            },

            // ---- signatures and timesheets (P21, P23-P26, T18-T20, T27-T29, M12-M14, M16, M18, M19) ----
            ["AddPatientSignatureNew"] = r => SaveSignature(r),
            ["CheckPatientSignatureDetail"] = r => CheckSignature(r, out _, out _) is string e ? Err(e) : Str("Valid"),
            ["CheckPatientSignature"] = r => new Res(200, db.HasEval(r.PatientId) ? "true" : "false"),
            ["GetSignatureList"] = r => Ok(db.Signatures.Where(s => s.PatientId == r.PatientId).OrderByDescending(s => s.SignatureDate).Select(s => SignatureRow(s, r.TherapistId))),
            ["PatientSignatureDelete"] = r => DeleteSignature(r),
            ["TimesheetSignatureListByWeek"] = r => Ok(db.SignaturesOf(r.TherapistId, Store.ParseDate(r.S("dateFrom")) ?? Store.WeekStart(Store.Today),
                Store.ParseDate(r.S("dateTo")) ?? Store.Today).Select(s => SignatureRow(s, r.TherapistId))),
            ["TimesheetSignatureListByWeekCal"] = r => Ok(db.SignaturesOf(r.TherapistId, Store.ParseDate(r.S("dateFrom")) ?? Store.WeekStart(Store.Today),
                Store.ParseDate(r.S("dateTo")) ?? Store.Today).Select(s => db.Patient(s.PatientId) is Patient p ? new
                {
                    s.PatientId, PatientName = p.LastFirst, SignatureDateCal = Iso(s.SignatureDate),
                    PatientNameWithVisitType = $"{p.LastFirst} ({s.SignatureTypeAction})"
                } : null).Where(x => x != null)),
            ["WeeklyInvoiceCompleted"] = r => Ok(db.Timesheets.Where(t => t.TherapistId == r.TherapistId).OrderByDescending(t => t.SheetDateFrom).Select(t =>
            {
                int visits = db.SignaturesOf(t.TherapistId, t.SheetDateFrom, t.SheetDateFrom.AddDays(6)).Count();
                return new
                {
                    t.TimesheetId, WeekDateText = $"{D(t.SheetDateFrom)} - {D(t.SheetDateFrom.AddDays(6))}", TotalVisitsText = $"Total Visits: {visits}"
                };
            })),
            ["TimesheetDetail"] = r => db.Timesheets.FirstOrDefault(t => t.TimesheetId == r.I("timesheetId")) is Timesheet t ? Ok(TimesheetDetail(t)) : Err("Timesheet not found.", 404),
            ["UpdateTimesheetNote"] = r =>
            {
                var t = db.Timesheets.FirstOrDefault(x => x.TimesheetId == r.I("timesheetId"));
                if (t == null) return Err("Timesheet not found.", 404);
                if (t.IsCompleted) return Err("This timesheet is already completed.");
                t.SheetNotes = r.S("sheetNotes") ?? "";
                return Str("Comment has been updated successfully.");
            },
            ["TimesheetSubmitDay"] = r => Str(db.TimesheetSubmitDay + "," + db.OpenRange().todayNo),

            // ---- patient documents (P27-P30) ----
            ["PatientTherapistFileList"] = r => Ok(db.PatientFiles.Where(f => f.PatientId == r.PatientId).Select(f => new
            {
                f.FileId, f.PatientId, TherapistFileName = f.FileName, TherapistFilePath = db.FileUrl(Files, "patientFiles", f.FileName),
                TherapistFileCaption = f.Caption, f.CreatedBy, db.Patient(f.PatientId)?.ImportantPatientNotes, db.Patient(f.PatientId)?.TherapistNote
            })),
            ["PatientTherapistFileAddUpdate"] = r =>
            {
                int id = r.I("FileId");
                var f = db.PatientFiles.FirstOrDefault(x => x.FileId == id);
                var bytes = r.Bytes("FileByte");
                if (id != 0 && f == null) return Err("File not found.", 404);
                if (db.Patient(r.PatientId) == null && f == null) return Err("Patient not found.", 404);
                if (string.IsNullOrWhiteSpace(r.S("TherapistFileCaption"))) return Err("Please enter a caption.");
                if (f == null && bytes == null) return Err("Please select a file.");
                if (f == null) db.PatientFiles.Add(f = new PatientFile { FileId = db.NewId(), PatientId = r.PatientId, CreatedBy = r.I("CreatedBy") });
                f.Caption = r.S("TherapistFileCaption");
                if (bytes != null) f.FileName = db.SaveFile("patientFiles", $"file_{f.FileId}_{db.NewId()}{Ext(r.S("FileType"))}", bytes);
                return Str("Document has been saved successfully.");
            },
            ["PatientTherapistFileSend"] = r =>
            {
                var f = db.PatientFiles.FirstOrDefault(x => x.FileId == r.I("fileId"));
                if (f == null) return Str("File not found.", 404);
                var email = r.S("therapistEmail");
                if (string.IsNullOrWhiteSpace(email) || !email.Contains('@')) return Str("Please enter a valid e-mail address.", 400);
                db.Log.Add($"mail to {email}: {f.Caption} {db.FileUrl(Files, "patientFiles", f.FileName)}");
                return Str("Document has been sent successfully.");
            },
            ["PatientTherapistFileDelete"] = r =>
                db.PatientFiles.RemoveAll(x => x.FileId == r.I("fileId")) > 0 ? Str("Document has been deleted successfully.") : Str("File not found.", 404),

            // ---- diagnostics (M17) ----
            ["SendExceptionData"] = r => { db.Log.Add("exception: " + r.S("title") + ": " + r.S("message")); return Str("OK"); },
        };

        // ---- shapes ----
        static object LoginUser(Therapist t, bool withPassword)
        {
            var rated = db.Signatures.Where(s => s.TherapistId == t.TherapistId && s.RateCount > 0).ToList();
            return new
            {
                t.FirstName, t.LastName, db.Directory, t.TherapistId, db.ClientId, t.IsAssistant, t.ProfileStatus, SignUpCurrentStep = t.ProfileStatus,
                DocumentTempCount = db.DocumentsOf(t.TherapistId).Count(d => d.Status == 3), t.PackageTypeId,
                ProfilePhotoUrl = db.FileUrl(Files, "therapist", t.ProfilePhoto), ContactEmail = t.Email, ContactPwd = withPassword ? t.Password : null,
                RateCount = rated.Count == 0 ? 0 : (int)Math.Round(rated.Average(s => s.RateCount))
            };
        }

        static object Profile(Therapist t) => new
        {
            t.TherapistId, t.FirstName, t.LastName, ContactEmail = t.Email, t.TherapistType, t.BranchId,
            BranchName = db.Branches.FirstOrDefault(b => b.BranchId == t.BranchId)?.BranchName ?? "", t.ContactAddress, t.City, t.StateCode, t.ZipCode,
            t.PhoneNumber, t.ProfilePhoto, t.Discipline, ProfilePhotoUrl = db.FileUrl(Files, "therapist", t.ProfilePhoto), db.Directory, t.ProfileStatus,
            t.ClinicianNotes, AdminContractFile = t.AdminContractFile ?? "", AdminContractDate = D(t.AdminContractDate), AdminContractComment = t.AdminContractComment ?? "",
            ContractFile = t.ContractFile ?? "", ContractComment = t.ContractComment ?? "", UpdateBy = t.TherapistId, UpdateId = t.TherapistId
        };

        static Res TherapistImage(Req r, Action<Therapist, string> set, string prefix, string message)
        {
            var t = db.Therapist(r.TherapistId);
            var bytes = r.Bytes("fileByteSignature");
            if (t == null) return Err("User not found.", 404);
            if (bytes == null) return Err("Please draw your signature.");
            set(t, db.SaveFile("therapist", $"{prefix}_{t.TherapistId}_{db.NewId()}.png", bytes));
            return Str(message);
        }

        static IEnumerable<object> DocumentList(int therapistId) => db.DocumentTypes.Select(type =>
        {
            var d = db.DocumentsOf(therapistId).FirstOrDefault(x => x.DocumentId == type.DocumentId);
            return new
            {
                CanUpload = 1, TherapistId = therapistId, documentId = type.DocumentId, documentTitle = type.Title, isRequired = type.IsRequired,
                dateRequired = type.DateRequired, documentFileName = d?.FileName ?? "", documentDate = Iso(d?.Date), fileType = Path.GetExtension(d?.FileName ?? ""),
                documentFilePath = db.FileUrl(Files, "therapist", d?.FileName), Status = d?.Status ?? 0, Comment = d?.Comment ?? "",
                DocumentDownloadFile = type.DownloadFile ?? "", DocumentDownloadFilePath = db.FileUrl(Files, "documents", type.DownloadFile)
            };
        });

        static object Dashboard(int tid)
        {
            var week = Store.WeekStart(Store.Today);
            int expired = db.ExpiredDocuments(tid).Count(), alerts = db.Alerts(tid).Count;
            return new
            {
                PatientNewRequestedCount = db.Requests.Count(q => q.TherapistId == tid && string.IsNullOrEmpty(q.RespondStatus)),
                PatientPendingEvaluationCount = db.ByStatus(tid, 0).Count(), PatientPendingApprovalCount = db.PendingApproval(tid).Count(),
                PatientActiveCount = db.ByStatus(tid, 1).Count(), PatientHopitalizedCount = db.ByStatus(tid, 3).Count(),
                PatientFrequencyEndingCount = db.FrequencyEnding(tid, week).Count(),
                Patient30DaysReEvalCount = db.ThirtyDay(tid, week, week.AddDays(6)).Count(),
                PatientConfirmedSignatureCount = db.SignaturesOf(tid, week, week.AddDays(6)).Count(),
                TherapistDocumentExpiredCount = expired, TherapistAlertVisible = alerts > 0
            };
        }

        static IEnumerable<Message> Messages(int tid) => db.Messages.Where(m => m.TherapistId == 0 || m.TherapistId == tid).OrderByDescending(m => m.MessageDate);
        static object MessageRow(Message m) => new { m.MessageContent, MessageDisplayDate = D(m.MessageDate) };

        static string Name(int id) => db.Therapist(id)?.Name ?? "";

        static object Info(Patient p, int listType = 0) => new
        {
            p.PatientId, PatientDisplayNo = p.PatientNo, p.PatientName, p.PatientLastName, CareStartDate = Iso(p.CareStartDate), CareEndDate = Iso(p.CareEndDate),
            CertificationCount = p.CertificationCount > 0, CertificateDate = $"{D(p.CareStartDate)} - {D(p.CareEndDate)}", TherapistName = Name(p.TherapistId),
            AssistantName = Name(p.AssistantId), TherapistNote = p.TherapistNote ?? "", ReEvalDate = p.PatientStatus == 0 ? "" : D(p.ThirtyDay),
            ListType = listType
        };

        static object Detail(Patient p)
        {
            Therapist th = db.Therapist(p.TherapistId), asst = db.Therapist(p.AssistantId);
            int Visits(int id) => id == 0 ? 0 : db.Signatures.Count(s => s.PatientId == p.PatientId && s.TherapistId == id && s.SignatureDate >= p.CareStartDate);
            return new
            {
                p.PatientId, p.PatientStatus, p.AgencyName, p.AgencyContactPerson, p.AgencyPhoneNumber, ShowAgencyInfo = string.IsNullOrEmpty(p.AgencyName) ? 0 : 1,
                p.TherapistId, TherapistName = th?.Name ?? "", TherapistEmail = th?.Email ?? "", TherapistPhone = th?.PhoneNumber ?? "", TherapistLastFirstName = th?.LastFirst ?? "",
                p.AssistantId, AssistantName = asst?.Name ?? "", AssistantEmail = asst?.Email ?? "", AssistantPhone = asst?.PhoneNumber ?? "", AssistantLastFirstName = asst?.LastFirst ?? "",
                p.SystemNo, p.PatientNo, p.PatientName, p.PatientLastName, p.PatientEmail, p.StreetAddress, p.AptUnit, p.PatientCity, p.ZipCode,
                p.PhoneNo, p.PhoneNo2, p.PhoneNo3, p.PhoneNo4, RegDate = Iso(p.RegDate), CareStartDate = Iso(p.CareStartDate), CareEndDate = Iso(p.CareEndDate),
                p.Diagnosis, p.InsuranceAuthorization, p.TherapistNote, p.ImportantPatientNotes, HospitilizedDate = D(p.HospitalizedDate), p.RecertificationReason,
                p.RNName, p.RNContactPhone, p.RNContactPhone2, IsTransferred = 0, p.CertificationCount, EvalDate30 = p.PatientStatus == 0 ? null : D(p.ThirtyDay),
                TherapistSignature = new { SignaturePhoto = th?.SignaturePhoto ?? "" },
                p.DoctorFirstName, p.DoctorLastName, p.DoctorPhone1, p.DoctorPhone2, PatientDisplayName = $"{p.LastFirst} ({p.PatientNo})",
                CertificateDate = $"{D(p.CareStartDate)} - {D(p.CareEndDate)}", TherapistVisits = Visits(p.TherapistId), AssistantVisits = Visits(p.AssistantId),
                p.DateofBirth, p.Gender, p.AltContactName, p.AltContactRelation, p.AltContactPhone, p.PatientSpecificNotes,
                SOCDate = D(p.CareStartDate), ROCDate = D(p.RocDate)
            };
        }

        static Res Status(Req r, int status, Action<Patient> more, string message)
        {
            var p = db.Patient(r.PatientId);
            if (p == null || p.PatientStatus == 4) return Err("Patient not found.", 404);
            p.PatientStatus = status; more(p);
            return Str(message);
        }

        static object FrequencyRow(Frequency f) => new
        {
            f.FrequencyId, f.PatientId, f.TherapistId, FrequencyCode = f.Code, EvaluationDate = Iso(f.EvaluationDate), EffectiveDate = Iso(f.EffectiveDate),
            EndDate = Iso(f.EndDate), RegDate = Iso(f.RegDate)
        };

        static object Approval(Patient p)
        {
            var rows = db.Temp(p.PatientId);
            return new
            {
                p.PatientId, PatientDisplayName = $"{p.LastFirst} ({p.PatientNo})", CertificateDate = $"{D(p.CareStartDate)} - {D(p.CareEndDate)}",
                p.InsuranceAuthorization, p.TherapistNote, TherapistDisplayName = Name(p.TherapistId), p.AgencyName,
                FrequencyCodeAll = string.Join(", ", rows.Select(f => f.Code)), FrequencyEndDate = D(rows.LastOrDefault()?.EndDate),
                LastEvaluationDate = D(rows.Concat(db.Approved(p.PatientId, p.TherapistId)).Where(f => f.EvaluationDate != null).Max(f => f.EvaluationDate)),
                p.FrequencyStatus, LastComment = p.LastComment ?? "", PatientTherapistNotes = p.PatientTherapistNotes ?? "",
                FrequencyStatusDisplay = p.FrequencyStatus == 2 ? "Modification Requested" : p.FrequencyStatus == 3 ? "Resubmitted" : "Pending Approval"
            };
        }

        static List<object> ToDo(int tid, bool nextWeek)
        {
            var from = Store.WeekStart(Store.Today).AddDays(nextWeek ? 7 : 0);
            var names = new[] { "", "Pending Evaluation", "30th Re-Eval", "Active", "Frequency Ending", "Frequency Ended", "Hospitalized" };
            HashSet<long> thirty = db.ThirtyDay(tid, from, from.AddDays(6)).Select(p => p.PatientId).ToHashSet(),
                ending = db.FrequencyEnding(tid, from).Select(p => p.PatientId).ToHashSet(), ended = db.FrequencyEnded(tid).Select(p => p.PatientId).ToHashSet();
            return db.MyPatients(tid).Select(p =>
            {
                int type = p.PatientStatus == 0 ? 1 : p.PatientStatus == 3 ? 6 : thirty.Contains(p.PatientId) ? 2 : ending.Contains(p.PatientId) ? 4 : ended.Contains(p.PatientId) ? 5 : 3;
                return (object)new
                {
                    p.PatientId, PatientDisplayName = $"{p.LastFirst} ({p.PatientNo})", CareStartDate = Iso(p.CareStartDate), PatientAddress = p.Address, p.PhoneNo,
                    AddressLatitude = p.Latitude ?? "", AddressLongitude = p.Longitude ?? "", ListType = type, ListTypeName = names[type]
                };
            }).ToList();
        }

        static object SignatureRow(Signature s, int viewer)
        {
            var p = db.Patient(s.PatientId);
            bool open = !(db.Timesheets.FirstOrDefault(t => t.TherapistId == s.TherapistId && t.SheetDateFrom == Store.WeekStart(s.SignatureDate))?.IsCompleted ?? false);
            return new
            {
                s.SignatureId, therapistId = s.TherapistId, s.PatientId, PatientName = p?.LastFirst, SignatureDate = Iso(s.SignatureDate), SignatureDateString = D(s.SignatureDate),
                s.SignatureTypeAction, s.PatientSignatureType, s.RateCount, PatientSignatureFile = s.File,
                PatientSignatureFileFullPath = db.FileUrl(Files, "patientSigned", s.File), s.Latitude, s.Longitude,
                CanDelete = open && (viewer == 0 || viewer == s.TherapistId) ? 1 : 0
            };
        }

        static string CheckSignature(Req r, out Patient p, out DateTime date)
        {
            p = db.Patient(r.PatientId); date = Store.ParseDate(r.S("SignatureDate")) ?? Store.Today;
            int tid = r.TherapistId;
            var action = r.S("SignatureTypeAction") ?? "Regular";
            DateTime d = date;
            if (p == null || p.PatientStatus == 2 || p.PatientStatus == 4) return "Patient not found.";
            if (p.TherapistId != tid && p.AssistantId != tid) return "This patient is not assigned to you.";
            if (date > Store.Today) return "Signature date can't be greater than " + D(Store.Today) + ".";
            if (date < db.OpenRange().from) return "Signature date can't be less than " + D(db.OpenRange().from) + ".";
            if (db.Signatures.Any(s => s.PatientId == r.PatientId && s.TherapistId == tid && s.SignatureDate == d))
                return "A signature for this patient on " + D(date) + " already exists.";
            if (action.StartsWith("Evaluation") && db.HasEval(p.PatientId)) return "An evaluation signature for this patient already exists.";
            if (db.Timesheets.Any(t => t.TherapistId == tid && t.SheetDateFrom == Store.WeekStart(d) && t.IsCompleted)) return "The timesheet for this week is already completed.";
            return null;
        }

        static Res SaveSignature(Req r)
        {
            var error = CheckSignature(r, out var p, out var date);
            if (error != null) return Err(error);
            var bytes = r.Bytes("fileByteSignature");
            if (bytes == null) return Err("Signature image is missing.");
            var s = new Signature
            {
                SignatureId = db.NewId(), PatientId = p.PatientId, TherapistId = r.TherapistId, SignatureDate = date, SignatureTypeAction = r.S("SignatureTypeAction") ?? "Regular",
                PatientSignatureType = r.I("PatientSignatureType"), RateCount = r.I("RateCount"), Latitude = r.S("Latitude"), Longitude = r.S("Longitude"),
                LocationErrorComment = r.S("LocationErrorComment")
            };
            s.File = db.SaveFile("patientSigned", $"sig_{s.SignatureId}.png", bytes);
            db.Signatures.Add(s);
            db.TimesheetFor(s.TherapistId, date);
            if (s.SignatureTypeAction == "Evaluation with SOC") p.CareStartDate = date;
            if (s.SignatureTypeAction == "Re-Eval with ROC") p.RocDate = date;
            return new Res(200, "true");
        }

        static Res DeleteSignature(Req r)
        {
            var s = db.Signatures.FirstOrDefault(x => x.SignatureId == r.I("signatureId"));
            if (s == null) return Err("Signature not found.", 404);
            if (db.Timesheets.Any(t => t.TherapistId == s.TherapistId && t.SheetDateFrom == Store.WeekStart(s.SignatureDate) && t.IsCompleted))
                return Err("The timesheet for this week is already completed.");
            db.Signatures.Remove(s);
            return Str("Record has been successfully deleted.");
        }

        static object TimesheetDetail(Timesheet t)
        {
            var sigs = db.SignaturesOf(t.TherapistId, t.SheetDateFrom, t.SheetDateFrom.AddDays(6)).ToList();
            var rows = sigs.GroupBy(s => s.PatientId).Select(g =>
            {
                var p = db.Patient(g.Key);
                int Day(int n) => g.Count(s => (int)s.SignatureDate.DayOfWeek == n);
                return new
                {
                    t.TimesheetId, PatientId = g.Key, p?.PatientName, p?.PatientLastName, p?.SystemNo, Day1 = Day(0), Day2 = Day(1), Day3 = Day(2), Day4 = Day(3),
                    Day5 = Day(4), Day6 = Day(5), Day7 = Day(6), VisitWeekTotal = g.Count(), VisitWeekCount = g.Count()
                };
            }).OrderBy(x => x.PatientLastName).ToList();
            return new
            {
                PaymentDate = D(t.PaymentDate), SheetDateFrom = Iso(t.SheetDateFrom), SheetDateTo = Iso(t.SheetDateFrom.AddDays(6)), TotalVisits = sigs.Count,
                t.HourlyRate, t.PaymentStatus, SheetNotes = t.SheetNotes ?? "", RegDate = Iso(t.SheetDateFrom.AddDays(7)), t.IsCompleted, TherapistName = Name(t.TherapistId),
                KinserUpload = t.KinserUpload ?? "", HCnetUpload = t.HCnetUpload ?? "", AutoGeneratedPDF = t.AutoGeneratedPDF ?? "",
                TimeSheetDetailList = rows, TimeSheetGroupList = rows.GroupBy(x => x.SystemNo).Select(g => new { SystemNo = g.Key, TotalCount = g.Sum(x => x.VisitWeekTotal) }),
                ManualSignatureList = sigs.Where(s => s.LocationErrorComment == "Offline Signature").Select(s => new
                {
                    SignatureDate = Iso(s.SignatureDate), db.Patient(s.PatientId)?.PatientName, db.Patient(s.PatientId)?.PatientLastName, PatientSignatureFile = s.File,
                    DateAndPatientName = $"{D(s.SignatureDate)} {db.Patient(s.PatientId)?.LastFirst}"
                })
            };
        }
    }
}
