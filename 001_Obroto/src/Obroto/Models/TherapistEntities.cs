using Xamarin.Forms;

namespace Obroto.Models
{
    /// <summary>
    /// Body of the password change.
    /// </summary>
    public class TherapistPasswordEntity
    {
        public int TherapistId { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public int ClientId { get; set; }
    }

    /// <summary>
    /// The therapist's stored signature (file name).
    /// </summary>
    public class TherapistSignatureInfoEntity
    {
        public string SignaturePhoto { get; set; }
    }

    /// <summary>
    /// Row of the missed-visit report.
    /// </summary>
    public class TherapistMissedVisitEntity
    {
        public string PatientLastFirstAndSystemNo { get; set; }
        public string MissedVisitDisplay { get; set; }
    }

    /// <summary>
    /// Question and HTML answer of a FAQ.
    /// </summary>
    public class FAQsEntity
    {
        public string Question { get; set; }
        public string Answer { get; set; }
        public WebViewSource AnswerWebViewSource => new HtmlWebViewSource { Html = Answer };
    }

    /// <summary>
    /// Message of the message board.
    /// </summary>
    public class MessageBoardInfoEntity
    {
        public string MessageContent { get; set; }
        public string MessageDisplayDate { get; set; }
    }

    /// <summary>
    /// Dashboard counters.
    /// </summary>
    public class DashboardItem
    {
        public int TherapistDocumentExpiredCount { get; set; }
        public bool TherapistDocumentExpiredVisible => TherapistDocumentExpiredCount > 0;
        public bool TherapistAlertVisible { get; set; }
        public int PatientNewRequestedCount { get; set; }
        public int PatientPendingEvaluationCount { get; set; }
        public int PatientPendingApprovalCount { get; set; }
        public int PatientActiveCount { get; set; }
        public int PatientHopitalizedCount { get; set; }
        public int PatientFrequencyEndingCount { get; set; }
        public int Patient30DaysReEvalCount { get; set; }
        public int PatientConfirmedSignatureCount { get; set; }
    }
}
