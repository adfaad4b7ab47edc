using System.Threading.Tasks;
using Obroto.Models;

namespace Obroto.Services
{
    /// <summary>
    /// Therapist calls of the web API that ObrotoServices does not have (controller /api/TherapistWeb).
    /// </summary>
    public static class TherapistManager
    {
        /// <summary>
        /// This is rebuilt on every read, so it always carries the current therapist and client
        /// ids. It starts with "?", so paths must end in "/" before it.
        /// </summary>
        static string TherapistQuery
        {
            get { return "?therapistId=" + App.TherapistId + "&clientId=" + App.ClientId; }
        }

        /// <summary>
        /// URI: POST /api/TherapistWeb/ForgotPassword/ body TherapistLoginEntity {EmailId}
        /// </summary>
        public static Task<WebServiceResponseResult> ForgotPassword(string email)
        {
            // The body carries only EmailId. Unlike the other calls here, it sends no therapist or
            // client id.
            return ManagerWebRequest.Post(ObrotoServices.therapistControllerName + "/ForgotPassword/", new TherapistLoginEntity { EmailId = email });
        }

        /// <summary>
        /// URI: POST /api/TherapistWeb/ContractSignature/ body SignatureContractInfoEntity
        /// </summary>
        public static Task<WebServiceResponseResult> ContractSignature(byte[] signature)
        {
            // This shares SignatureBody with SignatureUpdate, so the two payloads stay identical
            // and only the endpoint differs.
            return ManagerWebRequest.Post(ObrotoServices.therapistControllerName + "/ContractSignature/", SignatureBody(signature));
        }

        /// <summary>
        /// URI: POST /api/TherapistWeb/SignatureUpdate/ body SignatureContractInfoEntity
        /// </summary>
        public static Task<WebServiceResponseResult> SignatureUpdate(byte[] signature)
        {
            return ManagerWebRequest.Post(ObrotoServices.therapistControllerName + "/SignatureUpdate/", SignatureBody(signature));
        }

        /// <summary>
        /// This stamps the current therapist, directory and client id. The signature bytes are the
        /// only input.
        /// </summary>
        static SignatureContractInfoEntity SignatureBody(byte[] signature)
        {
            return new SignatureContractInfoEntity
            {
                therapistId = App.TherapistId,
                fileByteSignature = signature,
                Directory = App.Directory,
                ClientId = App.ClientId
            };
        }

        /// <summary>
        /// URI: GET /api/TherapistWeb/DashboardSummary/?therapistId={therapistId}&amp;clientId={clientId}
        /// </summary>
        public static Task<WebServiceResponseResult> GetDashboardSummary()
        {
            // TherapistQuery adds the therapist and client ids at the time of the call.
            return ManagerWebRequest.Get(ObrotoServices.therapistControllerName + "/DashboardSummary/" + TherapistQuery);
        }

        /// <summary>
        /// Messages not yet viewed. URI: GET /api/TherapistWeb/MessageBoardNew/?therapistId&amp;clientId
        /// </summary>
        public static Task<WebServiceResponseResult> MessageBoardNew()
        {
            return ManagerWebRequest.Get(ObrotoServices.therapistControllerName + "/MessageBoardNew/" + TherapistQuery);
        }

        /// <summary>
        /// All messages. URI: GET /api/TherapistWeb/MessageBoardList/?therapistId&amp;clientId
        /// </summary>
        public static Task<WebServiceResponseResult> MessageBoardList()
        {
            return ManagerWebRequest.Get(ObrotoServices.therapistControllerName + "/MessageBoardList/" + TherapistQuery);
        }

        /// <summary>
        /// Marks all messages viewed. URI: POST /api/TherapistWeb/MessageBoardViewedUpdate/?therapistId&amp;clientId (empty body)
        /// </summary>
        public static Task<WebServiceResponseResult> MessageBoardViewedUpdate()
        {
            // The ids travel in the query string, so no body is passed.
            return ManagerWebRequest.Post(ObrotoServices.therapistControllerName + "/MessageBoardViewedUpdate/" + TherapistQuery, null);
        }

        /// <summary>
        /// URI: GET /api/TherapistWeb/SignInDocumentList/?therapistId&amp;clientId
        /// </summary>
        public static Task<WebServiceResponseResult> SignInDocumentList()
        {
            return ManagerWebRequest.Get(ObrotoServices.therapistControllerName + "/SignInDocumentList/" + TherapistQuery);
        }

        /// <summary>
        /// URI: GET /api/TherapistWeb/SignUpDocumentList/?therapistId&amp;clientId
        /// </summary>
        public static Task<WebServiceResponseResult> SignUpDocumentList()
        {
            return ManagerWebRequest.Get(ObrotoServices.therapistControllerName + "/SignUpDocumentList/" + TherapistQuery);
        }

        /// <summary>
        /// URI: GET /api/TherapistWeb/DocumentExpiredList/?therapistId&amp;clientId
        /// </summary>
        public static Task<WebServiceResponseResult> DocumentExpiredList()
        {
            return ManagerWebRequest.Get(ObrotoServices.therapistControllerName + "/DocumentExpiredList/" + TherapistQuery);
        }
    }
}
