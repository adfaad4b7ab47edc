// Stand-in for Obroto's server-side data: the in-memory store seeded from seed.json and the lists derived from it.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObrotoApi
{
    public class Branch { public int BranchId { get; set; } public string BranchName { get; set; } }
    public class TherapistType { public int TypeId { get; set; } public string TypeName { get; set; } }
    public class Discipline { public int DisciplineId { get; set; } public string DisciplineName { get; set; } }
    public class State { public string StateCode { get; set; } public string StateName { get; set; } }
    public class Faq { public string Question { get; set; } public string Answer { get; set; } }

    public class Therapist
    {
        public int TherapistId { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsAssistant { get; set; }
        public int ProfileStatus { get; set; }
        public int BranchId { get; set; }
        public string TherapistType { get; set; }
        public string Discipline { get; set; }
        public string ContactAddress { get; set; }
        public string City { get; set; }
        public string StateCode { get; set; }
        public string ZipCode { get; set; }
        public string PhoneNumber { get; set; }
        public string ProfilePhoto { get; set; }
        public string ClinicianNotes { get; set; }
        public string AdminContractFile { get; set; }
        public string AdminContractComment { get; set; }
        public DateTime? AdminContractDate { get; set; }
        public string ContractFile { get; set; }
        public string ContractComment { get; set; }
        public string SignaturePhoto { get; set; }
        public int PackageTypeId { get; set; } = 1;
        public string Name => FirstName + " " + LastName;
        public string LastFirst => LastName + ", " + FirstName;
    }

    public class DocumentType
    {
        public int DocumentId { get; set; }
        public string Title { get; set; }
        public bool IsRequired { get; set; }
        public bool DateRequired { get; set; }
        public string DownloadFile { get; set; }
    }

    public class TherapistDocument
    {
        public int TherapistId { get; set; }
        public int DocumentId { get; set; }
        public string FileName { get; set; }
        public DateTime? Date { get; set; }
        public int Status { get; set; }
        public string Comment { get; set; }
    }

    public class ServiceArea
    {
        public int AddressId { get; set; }
        public int TherapistId { get; set; }
        public string Address { get; set; }
        public string Zip { get; set; }
        public string Distance { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }

    public class Patient
    {
        public long PatientId { get; set; }
        public string SystemNo { get; set; }
        public string PatientNo { get; set; }
        public string PatientName { get; set; }
        public string PatientLastName { get; set; }
        public string StreetAddress { get; set; }
        public string AptUnit { get; set; }
        public string PatientCity { get; set; }
        public string ZipCode { get; set; }
        public string PhoneNo { get; set; }
        public string PhoneNo2 { get; set; }
        public string PhoneNo3 { get; set; }
        public string PhoneNo4 { get; set; }
        public string PatientEmail { get; set; }
        public string DateofBirth { get; set; }
        public string Gender { get; set; }
        public string AltContactName { get; set; }
        public string AltContactRelation { get; set; }
        public string AltContactPhone { get; set; }
        public string Diagnosis { get; set; }
        public string InsuranceAuthorization { get; set; }
        public string RNName { get; set; }
        public string RNContactPhone { get; set; }
        public string RNContactPhone2 { get; set; }
        public string DoctorFirstName { get; set; }
        public string DoctorLastName { get; set; }
        public string DoctorPhone1 { get; set; }
        public string DoctorPhone2 { get; set; }
        public string PatientSpecificNotes { get; set; }
        public string ImportantPatientNotes { get; set; }
        public string TherapistNote { get; set; }
        public string AgencyName { get; set; }
        public string AgencyContactPerson { get; set; }
        public string AgencyPhoneNumber { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        /// <summary>0 pending evaluation, 1 active, 2 discharged, 3 hospitalized, 4 non-admitted</summary>
        public int PatientStatus { get; set; }
        public int TherapistId { get; set; }
        public int AssistantId { get; set; }
        public List<int> OtherTherapistIds { get; set; } = new List<int>();
        public DateTime RegDate { get; set; }
        public DateTime CareStartDate { get; set; }
        public DateTime? RocDate { get; set; }
        public DateTime? ReEvalDate { get; set; }
        public DateTime? HospitalizedDate { get; set; }
        public int CertificationCount { get; set; }
        public string RecertificationReason { get; set; }
        /// <summary>state of the temp frequency set: 0 draft/none, 1 pending approval, 2 modification requested, 3 resubmitted</summary>
        public int FrequencyStatus { get; set; }
        public string LastComment { get; set; }
        public string PatientTherapistNotes { get; set; }
        public DateTime CareEndDate => CareStartDate.AddDays(59);
        public DateTime ThirtyDay => ReEvalDate ?? CareStartDate.AddDays(29);
        public string LastFirst => PatientLastName + ", " + PatientName;
        public string Address => StreetAddress + (string.IsNullOrEmpty(AptUnit) ? "" : " " + AptUnit) + ", " + PatientCity + " " + ZipCode;
    }

    public class Frequency
    {
        public int FrequencyId { get; set; }
        public long PatientId { get; set; }
        public int TherapistId { get; set; }
        public int DayCount { get; set; }
        public int WeekCount { get; set; }
        public DateTime? EvaluationDate { get; set; }
        public DateTime? EffectiveDate { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Temp { get; set; }
        public DateTime RegDate { get; set; }
        public string Code => DayCount + "W" + WeekCount;
    }

    public class Signature
    {
        public int SignatureId { get; set; }
        public long PatientId { get; set; }
        public int TherapistId { get; set; }
        public DateTime SignatureDate { get; set; }
        public string SignatureTypeAction { get; set; } = "Regular";
        public int PatientSignatureType { get; set; }
        public int RateCount { get; set; }
        public string File { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string LocationErrorComment { get; set; }
    }

    public class Timesheet
    {
        public int TimesheetId { get; set; }
        public int TherapistId { get; set; }
        public DateTime SheetDateFrom { get; set; }
        public bool IsCompleted { get; set; }
        public string SheetNotes { get; set; }
        public int PaymentStatus { get; set; }
        public double HourlyRate { get; set; }
        public DateTime? PaymentDate { get; set; }
        public string AutoGeneratedPDF { get; set; }
        public string KinserUpload { get; set; }
        public string HCnetUpload { get; set; }
    }

    public class PatientFile
    {
        public int FileId { get; set; }
        public long PatientId { get; set; }
        public string FileName { get; set; }
        public string Caption { get; set; }
        public int CreatedBy { get; set; }
    }

    public class PatientRequest
    {
        public int SMSId { get; set; }
        public int TherapistId { get; set; }
        public int PatientId { get; set; }
        public string SystemNo { get; set; }
        public string PatientNo { get; set; }
        public string PatientName { get; set; }
        public string PatientLastName { get; set; }
        public string StreetAddress { get; set; }
        public string AptUnit { get; set; }
        public string PatientCity { get; set; }
        public string ZipCode { get; set; }
        public DateTime CareStartDate { get; set; }
        public string PatientType { get; set; }
        public string ImportantPatientNotes { get; set; }
        public string TherapistNote { get; set; }
        public bool IsViewed { get; set; }
        public string RespondStatus { get; set; }
        public string TherapistPatientNote { get; set; }
    }

    public class Message
    {
        public string MessageContent { get; set; }
        public DateTime MessageDate { get; set; }
        public int TherapistId { get; set; }
        public List<int> ViewedBy { get; set; } = new List<int>();
    }

    /// <summary>Seed dates are whole numbers of days from today (negative = past); other forms are parsed.</summary>
    class DayOffsetConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(DateTime) || t == typeof(DateTime?);
        public override bool CanWrite => false;
        public override void WriteJson(JsonWriter w, object v, JsonSerializer s) => throw new NotSupportedException();
        public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
        {
            if (r.TokenType == JsonToken.Null) return null;
            if (r.TokenType == JsonToken.Integer) return Store.Today.AddDays(Convert.ToInt32(r.Value));
            return Store.ParseDate(Convert.ToString(r.Value, System.Globalization.CultureInfo.InvariantCulture)) ?? DateTime.MinValue;
        }
    }

    public class Store
    {
        public static DateTime Today => DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
        public static DateTime WeekStart(DateTime d) => d.Date.AddDays(-(int)d.DayOfWeek);

        public int ClientId { get; set; }
        public string Directory { get; set; }
        public string TimesheetSubmitDay { get; set; } = "Monday";
        public List<Branch> Branches { get; set; } = new();
        public List<TherapistType> TherapistTypes { get; set; } = new();
        public List<Discipline> Disciplines { get; set; } = new();
        public List<State> States { get; set; } = new();
        public List<DocumentType> DocumentTypes { get; set; } = new();
        public List<Therapist> Therapists { get; set; } = new();
        public List<TherapistDocument> Documents { get; set; } = new();
        public List<ServiceArea> ServiceAreas { get; set; } = new();
        public List<Patient> Patients { get; set; } = new();
        public List<Frequency> Frequencies { get; set; } = new();
        public List<Signature> Signatures { get; set; } = new();
        public List<Timesheet> Timesheets { get; set; } = new();
        public List<PatientFile> PatientFiles { get; set; } = new();
        public List<PatientRequest> Requests { get; set; } = new();
        public List<Message> Messages { get; set; } = new();
        public List<Faq> Faqs { get; set; } = new();
        public List<string> Log { get; set; } = new();

        /// <summary>Uploaded and seeded files, key "directory/folder/name" (case-insensitive).</summary>
        [JsonIgnore] public Dictionary<string, byte[]> Files = new(StringComparer.OrdinalIgnoreCase);
        int nextId = 5000;
        public int NewId() => ++nextId;

        public static Store Load(string path)
        {
            var settings = new JsonSerializerSettings { Converters = { new DayOffsetConverter() } };
            var s = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path), settings);
            foreach (var t in s.Timesheets) t.SheetDateFrom = WeekStart(t.SheetDateFrom);
            foreach (var g in s.Frequencies.GroupBy(f => (f.PatientId, f.TherapistId)).ToList())
            {
                var end = g.Where(f => !f.Temp).OrderBy(f => f.FrequencyId).Aggregate((DateTime?)null, (prev, f) => s.Place(f, prev));
                g.Where(f => f.Temp).OrderBy(f => f.FrequencyId).Aggregate(end, (prev, f) => s.Place(f, prev));
            }
            s.SeedFiles();
            return s;
        }

        /// <summary>Start = effective date, else evaluation date, else the day after the previous row; end = start + weeks·7 − 1.</summary>
        public DateTime? Place(Frequency f, DateTime? prevEnd)
        {
            f.StartDate = f.EffectiveDate ?? f.EvaluationDate ?? prevEnd?.AddDays(1) ?? Patient(f.PatientId)?.CareStartDate ?? Today;
            f.EndDate = f.StartDate.AddDays(f.WeekCount * 7 - 1);
            return f.EndDate;
        }

        void SeedFiles()
        {
            var names = new List<string>();
            foreach (var t in Therapists)
            {
                names.Add("therapist/" + t.AdminContractFile); names.Add("therapist/" + t.ContractFile);
                names.Add("therapist/" + t.ProfilePhoto); names.Add("therapist/" + t.SignaturePhoto);
            }
            names.AddRange(DocumentTypes.Select(d => "documents/" + d.DownloadFile));
            names.AddRange(Documents.Select(d => "therapist/" + d.FileName));
            names.AddRange(Signatures.Select(x => "patientSigned/" + x.File));
            names.AddRange(Timesheets.SelectMany(x => new[] { x.AutoGeneratedPDF, x.KinserUpload, x.HCnetUpload }).Select(f => "patientSigned/" + f));
            names.AddRange(PatientFiles.Select(f => "patientFiles/" + f.FileName));
            foreach (var n in names.Where(n => !n.EndsWith("/")))
                Files[Directory + "/" + n] = n.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || n.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) ? Png1x1 : SimplePdf(Path.GetFileName(n));
        }

        static readonly byte[] Png1x1 = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public static byte[] SimplePdf(string title)
        {
            var text = "BT /F1 18 Tf 50 750 Td (" + title.Replace("(", "").Replace(")", "") + ") Tj ET";
            var objs = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            var sb = new System.Text.StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objs.Length; i++) { offsets.Add(sb.Length); sb.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n"); }
            int xref = sb.Length;
            sb.Append("xref\n0 ").Append(objs.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var o in offsets) sb.Append(o.ToString("D10")).Append(" 00000 n \n");
            sb.Append("trailer\n<< /Size ").Append(objs.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return System.Text.Encoding.ASCII.GetBytes(sb.ToString());
        }

        public static DateTime? ParseDate(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            var formats = new[] { "M/d/yyyy", "MM/dd/yyyy", "M/d/yyyy h:mm:ss tt", "M/d/yyyy H:mm:ss", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-ddTHH:mm:ssK" };
            if (DateTime.TryParseExact(s.Trim(), formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d)
                || DateTime.TryParse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d))
                return DateTime.SpecifyKind(d.Date, DateTimeKind.Unspecified);
            return null;
        }

        // ---- lookups ----
        public Therapist Therapist(int id) => Therapists.FirstOrDefault(t => t.TherapistId == id);
        public Patient Patient(long id) => Patients.FirstOrDefault(p => p.PatientId == id);
        public string FileUrl(string baseUrl, string folder, string name) => string.IsNullOrEmpty(name) ? "" : baseUrl + Directory + "/" + folder + "/" + name;
        public string SaveFile(string folder, string name, byte[] bytes) { Files[Directory + "/" + folder + "/" + name] = bytes; return name; }

        /// <summary>Patients the therapist (or assistant) works with, excluding discharged and non-admitted ones.</summary>
        public IEnumerable<Patient> MyPatients(int therapistId) =>
            Patients.Where(p => (p.TherapistId == therapistId || p.AssistantId == therapistId) && p.PatientStatus != 2 && p.PatientStatus != 4);

        public IEnumerable<Patient> ByStatus(int therapistId, int status) => MyPatients(therapistId).Where(p => p.PatientStatus == status);

        public List<Frequency> Approved(long patientId, int therapistId = 0) =>
            Frequencies.Where(f => f.PatientId == patientId && !f.Temp && (therapistId == 0 || f.TherapistId == therapistId)).OrderBy(f => f.StartDate).ThenBy(f => f.FrequencyId).ToList();
        public List<Frequency> Temp(long patientId) => Frequencies.Where(f => f.PatientId == patientId && f.Temp).OrderBy(f => f.FrequencyId).ToList();

        public IEnumerable<Patient> FrequencyEnded(int therapistId) =>
            ByStatus(therapistId, 1).Where(p => Approved(p.PatientId, p.TherapistId).LastOrDefault() is Frequency f && f.EndDate < Today);
        public IEnumerable<Patient> FrequencyEnding(int therapistId, DateTime from) =>
            ByStatus(therapistId, 1).Where(p => Approved(p.PatientId, p.TherapistId).LastOrDefault() is Frequency f && f.EndDate >= from && f.EndDate <= from.AddDays(6));
        public IEnumerable<Patient> ThirtyDay(int therapistId, DateTime from, DateTime to) =>
            MyPatients(therapistId).Where(p => p.PatientStatus == 1 && p.ThirtyDay >= from && p.ThirtyDay <= to);

        /// <summary>Alerts: evaluation overdue (pending more than 2 days after referral) = 1; missed 30th-day re-evaluation = 2.</summary>
        public List<(Patient p, int type)> Alerts(int therapistId)
        {
            var list = ByStatus(therapistId, 0).Where(p => p.RegDate < Today.AddDays(-2) && !HasEval(p.PatientId)).Select(p => (p, 1)).ToList();
            list.AddRange(ByStatus(therapistId, 1).Where(p => p.ThirtyDay < Today && p.ThirtyDay >= Today.AddDays(-30)
                && !Signatures.Any(s => s.PatientId == p.PatientId && s.SignatureTypeAction.StartsWith("Re-Eval") && s.SignatureDate >= p.ThirtyDay.AddDays(-10))).Select(p => (p, 2)));
            return list;
        }

        public bool HasEval(long patientId) => Signatures.Any(s => s.PatientId == patientId && s.SignatureTypeAction.StartsWith("Evaluation"));

        /// <summary>Pending-approval items: patients with a submitted temp frequency set.</summary>
        public IEnumerable<Patient> PendingApproval(int therapistId) =>
            Patients.Where(p => p.TherapistId == therapistId && p.PatientStatus != 2 && p.PatientStatus != 4 && p.FrequencyStatus > 0);

        public IEnumerable<Signature> SignaturesOf(int therapistId, DateTime from, DateTime to) =>
            Signatures.Where(s => s.TherapistId == therapistId && s.SignatureDate >= from.Date && s.SignatureDate <= to.Date).OrderBy(s => s.SignatureDate).ThenBy(s => s.SignatureId);

        /// <summary>Last week's expected visits (approved frequency of the week) against the signatures taken.</summary>
        public List<(Patient p, int expected, int done)> MissedVisits(int therapistId)
        {
            var from = WeekStart(Today).AddDays(-7); var to = from.AddDays(6);
            var list = new List<(Patient, int, int)>();
            foreach (var p in MyPatients(therapistId).Where(p => p.PatientStatus == 1))
            {
                var mid = from.AddDays(3);
                var f = Approved(p.PatientId, p.TherapistId).LastOrDefault(x => x.StartDate <= mid && x.EndDate >= mid);
                if (f == null) continue;
                int done = Signatures.Count(s => s.PatientId == p.PatientId && (s.TherapistId == p.TherapistId || s.TherapistId == p.AssistantId) && s.SignatureDate >= from && s.SignatureDate <= to);
                if (done < f.DayCount) list.Add((p, f.DayCount, done));
            }
            return list;
        }

        /// <summary>Window in which signatures may still be taken: this week once the timesheet submit day has passed, else from last Sunday's week.</summary>
        public (DateTime from, DateTime to, int todayNo) OpenRange()
        {
            int submit = (int)Enum.Parse<DayOfWeek>(TimesheetSubmitDay, true) + 1, todayNo = (int)Today.DayOfWeek + 1;
            var from = todayNo > submit ? WeekStart(Today) : WeekStart(Today).AddDays(-7);
            return (from, Today, todayNo);
        }

        public Timesheet TimesheetFor(int therapistId, DateTime date)
        {
            var from = WeekStart(date);
            var t = Timesheets.FirstOrDefault(x => x.TherapistId == therapistId && x.SheetDateFrom == from);
            if (t == null) Timesheets.Add(t = new Timesheet { TimesheetId = NewId(), TherapistId = therapistId, SheetDateFrom = from, HourlyRate = 45 });
            return t;
        }

        public List<TherapistDocument> DocumentsOf(int therapistId) => Documents.Where(d => d.TherapistId == therapistId).ToList();
        public IEnumerable<(DocumentType type, TherapistDocument doc)> ExpiredDocuments(int therapistId) =>
            DocumentsOf(therapistId).Where(d => d.Date.HasValue && d.Date < Today).Select(d => (DocumentTypes.First(t => t.DocumentId == d.DocumentId), d));
    }
}
