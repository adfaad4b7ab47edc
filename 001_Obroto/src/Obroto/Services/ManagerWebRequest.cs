/*
 * Sends GET and POST requests for the manager classes through the HttpClient shared with
 * ObrotoServices, putting WebServiceURL in front of each path. Both go through Send, which reads
 * the body as a string and reduces the status to OK, NotFound, NotModified, or InternalServerError
 * for anything else.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Obroto.Services
{
    /// <summary>
    /// GET/POST helper of the managers: same client, base URL and status mapping as ObrotoServices.
    /// </summary>
    internal static class ManagerWebRequest
    {
        public static Task<WebServiceResponseResult> Get(string controllerPath)
        {
            return Send(() => ObrotoServices.client.GetAsync(ObrotoServices.WebServiceURL + controllerPath));
        }

        /// <summary>
        /// POST with the body serialised as JSON, or with no content when body is null.
        /// </summary>
        public static Task<WebServiceResponseResult> Post(string controllerPath, object body)
        {
            // A null body sends a POST with no content, as MessageBoardViewedUpdate does.
            var content = body == null ? null : new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return Send(() => ObrotoServices.client.PostAsync(ObrotoServices.WebServiceURL + controllerPath, content));
        }

        /// <summary>
        /// Takes a delegate rather than a started task, so the request begins inside the try and
        /// any exception it throws is caught here.
        /// </summary>
        static async Task<WebServiceResponseResult> Send(Func<Task<HttpResponseMessage>> request)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                HttpResponseMessage response = await request();

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else if (response.StatusCode == HttpStatusCode.NotModified)
                {
                    _responseResult.responseCode = HttpStatusCode.NotModified;
                }
                else
                {
                    // Any other status, such as 400 or 401, is reported as 500, but the body is
                    // still kept in responseData.
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            // After an exception the result keeps its defaults: responseCode converts to 0 and
            // responseData is null, so callers that check for OK see a failure.
            return _responseResult;
        }
    }
}
