using System.Threading.Tasks;

namespace Obroto.Services
{
    /// <summary>
    /// Crash reports mailed by the web API.
    /// </summary>
    public static class EmailManager
    {
        /// <summary>
        /// URI: POST /api/TherapistWeb/SendExceptionData/ body {TherapistId, Title, Message, ClientId}; never throws.
        /// </summary>
        public static Task SendExceptionData(string title, string message)
        {
            // TherapistId and ClientId are read from App at call time. The response result is
            // dropped by the plain Task return type.
            return ManagerWebRequest.Post(ObrotoServices.therapistControllerName + "/SendExceptionData/", new { TherapistId = App.TherapistId, Title = title, Message = message, ClientId = App.ClientId });
        }
    }
}
