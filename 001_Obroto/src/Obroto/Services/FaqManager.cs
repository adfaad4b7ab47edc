using System.Threading.Tasks;

namespace Obroto.Services
{
    /// <summary>
    /// FAQ calls of the web API.
    /// </summary>
    public static class FaqManager
    {
        /// <summary>
        /// URI: GET /api/TherapistWeb/FaqList/?clientId={clientId}
        /// </summary>
        public static Task<WebServiceResponseResult> FaqList()
        {
            // ClientId is read at call time, so it holds whatever sign-in last stored, or 0 if
            // nothing has set it.
            return ManagerWebRequest.Get(ObrotoServices.therapistControllerName + "/FaqList/?clientId=" + App.ClientId);
        }

        /// <summary>
        /// URI: POST /api/TherapistWeb/AskQuestion/ body {TherapistId, Question, ClientId}
        /// </summary>
        public static Task<WebServiceResponseResult> AskQuestion(string question)
        {
            // The question travels in the JSON body, so it needs no URL escaping.
            return ManagerWebRequest.Post(ObrotoServices.therapistControllerName + "/AskQuestion/", new { TherapistId = App.TherapistId, Question = question, ClientId = App.ClientId });
        }
    }
}
