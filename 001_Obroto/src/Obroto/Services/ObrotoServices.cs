/*
 * Wraps the app's calls to a remote web API for therapist and patient records. All calls go
 * through one shared static HttpClient, with a base URL chosen again on every request. Each method
 * builds a URL from that base, one of two controller paths and its query values, many of them
 * ending with App.ClientId. It then sends a GET, or a POST with no body or a UTF-8 JSON body
 * serialized by Newtonsoft.Json. Most methods return a WebServiceResponseResult that holds the raw
 * response text and a status narrowed to a few HttpStatusCode values, and callers parse the JSON
 * themselves; the rest return the body as a string, or an empty string when the status is not a
 * success. Many methods catch every exception and return their result object anyway, while the
 * others let exceptions reach the caller.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Net;
using System.IO;
using System.Threading.Tasks;
using Obroto.Utility;
using Obroto.Models;
using Newtonsoft.Json;
using Obroto.ViewModels;
using Newtonsoft.Json.Linq;

namespace Obroto.Services
{
    /// <summary>
    /// Holds no per-instance state. The client, the base URL and the controller paths are static,
    /// so every instance sends through the same HttpClient and sees the same configuration, and
    /// callers can create as many instances as they like without changing behaviour.
    /// </summary>
    public class ObrotoServices
    {
        /// <summary>
        /// Created once and shared by every instance and method, so connections are pooled and
        /// reused across all calls. MaxResponseContentBufferSize caps, in bytes, how much of a
        /// response body may be buffered. GetAsync and PostAsync buffer the whole body by default,
        /// so a response larger than the cap makes the call throw. Methods with a catch block then
        /// return their unfilled result, and the others pass the exception to their caller.
        /// </summary>
        public static HttpClient client = new HttpClient {MaxResponseContentBufferSize = 9999999 };
        /// <summary>
        /// A computed property rather than a stored value. It is evaluated once per request while
        /// the URL string is built, so a change to App.UserName after login takes effect on the
        /// very next call without recreating the client.
        /// </summary>
        public static string  WebServiceURL
        {
            get {                
                // If App.UserName equals one particular hard-coded account name, requests go to a
                // separate fixed base URL. The comparison is C# string inequality, which is
                // ordinal and case-sensitive. Any other name, including null or a differently
                // cased spelling, uses Constants.WebServiceUrl.
                if(App.UserName != "reviewer@example.com"){
                    return Constants.WebServiceUrl;
                }else{
                    return "http://webapi-test.example/webapi";
                }
                
            }
        }

        /// <summary>
        /// Each controller path starts with a slash and is concatenated straight onto the base URL
        /// with no separator handling, so the final URL is exactly base + controller + action +
        /// query. Patient-record actions use the first path and therapist actions the second.
        /// </summary>
        public static string patientControllerName = "/api/PatientWeb";
        public static string therapistControllerName = "/api/TherapistWeb";

        /// <summary>
        /// Empty constructor: everything the methods need is either static here or read from App at
        /// call time.
        /// </summary>
        public ObrotoServices()
        {

        }

        /// <summary>
        /// URI: /api/TherapistWeb/Getbranch/?clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> GetBranch()
        {
            // Pattern shared by most methods below: the result object is created before the try
            // block, so it can still be returned when the send or the body read throws. Its fields
            // are filled only after a complete response has been read.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // Only the client id is sent, as the default string form of App.ClientId. No
                // therapist id is involved, so the result depends on the client and the chosen
                // base URL alone.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/Getbranch/?clientId=" + App.ClientId);

                // The body is read before the status is examined, so the server's text is kept for
                // error responses as well as successful ones. The caller gets whatever the server
                // wrote, for example an error message alongside a 404.
                var responseContent = await response.Content.ReadAsStringAsync();
                // The status is narrowed to three values: 200 stays OK, 404 stays NotFound, and
                // every other code becomes InternalServerError. That includes other success codes
                // such as 201 or 204. For example, a 401 from the server reaches the caller as
                // InternalServerError, with the server's body still in responseData.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch {}
            // Any exception from sending or reading is discarded. Every field assignment comes
            // after the awaited calls, so a failed call returns an object with no status or body
            // set by this method, only what its own construction gives it.
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/GetTherapistType/?clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> GetTherapistType()
        {
            // Same request shape and status mapping as GetBranch, aimed at the GetTherapistType
            // action; the raw JSON text is passed back unparsed.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/GetTherapistType/?clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/GetDiscipline/?clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> GetDiscipline()
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // Same pattern as GetBranch for the GetDiscipline action. Only App.ClientId goes
                // in the query, so every therapist of a client receives the same list.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/GetDiscipline/?clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/PatientSystemNumberList?clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> PatientSystemNumberList()
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // Unlike most neighbouring actions, no slash sits between the action name and '?',
                // so the path ends in PatientSystemNumberList?clientId=… exactly.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/PatientSystemNumberList?clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/getstate
        /// </summary>
        public async Task<WebServiceResponseResult> GetState()
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // Sends no query values at all, not even the client id. The response depends only
                // on the base URL that WebServiceURL picks for the current user.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/getstate");

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/LoginValidate/
        /// </summary>
        public async Task<WebServiceResponseResult> Login(string EmailId, string Password)
        {
            // Adds NotModified (304) to the statuses that are kept, so a caller can tell a 304
            // from this action apart from other failures. Success codes other than 200 still
            // become InternalServerError.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                TherapistLoginEntity therapistLogin = new TherapistLoginEntity();
                therapistLogin.EmailId = EmailId;
                therapistLogin.Password = Password;
               

                // The email and password travel in a UTF-8 JSON body serialized from
                // TherapistLoginEntity, not in the URL. The property names in the JSON are those
                // of the entity, as Newtonsoft.Json writes them by default.
                var InfoData = new StringContent(JsonConvert.SerializeObject(therapistLogin), Encoding.UTF8, "application/json");

                // POST to LoginValidate. Any exception during the send or the read is absorbed by
                // the empty catch below, and the result is returned with whatever its constructor
                // set.
                HttpResponseMessage response = await client.PostAsync(WebServiceURL + therapistControllerName + "/LoginValidate/", InfoData);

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
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch {}

            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/LoginValidateUsingId/?therapistId={therapistId}
        /// </summary>
        public async Task<WebServiceResponseResult> LoginUsingId(int therapistId)
        {
            // Validates a therapist from the numeric id alone through a GET. Unlike most therapist
            // calls, no client id is appended. Statuses are mapped as in Login, with 304
            // preserved.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/LoginValidateUsingId/?therapistId=" + therapistId);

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
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// Push Notification
        /// URI: /api/TherapistWeb/AddDeviceDetail/?therapistId={therapistId}&deviceId={deviceId}&deviceType={deviceType}&clientId={clientId}
        /// </summary>
        public async Task<string> SendNotificationData(int TherapistId, string DeviceId, string DeviceType)
        {
            // Returns a plain string rather than a result object: the body only when the status is
            // exactly 200, otherwise an empty string. A caller therefore cannot tell a failed
            // request from a successful one with an empty body.
            string DataResult = string.Empty;

            // A POST with a null body, so all values travel in the query string. With no try block
            // here, network failures, timeouts and buffer overflows propagate to the caller as
            // exceptions.
            HttpResponseMessage response = await client.PostAsync(WebServiceURL + therapistControllerName + "/AddDeviceDetail/?therapistId=" + TherapistId + "&deviceId=" + DeviceId + "&deviceType=" + DeviceType + "&clientId="+App.ClientId, null);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                DataResult = await response.Content.ReadAsStringAsync();
            }
            return DataResult;
        }


        /// <summary>
        /// URI: /api/TherapistWeb/UpdatePassword/
        /// </summary>
        public async Task<WebServiceResponseResult> ChangePassword(string OldPassword, string NewPassword, int TherapistId)
        {
            // The entity carries the therapist id, both passwords and App.ClientId, and is sent as
            // a JSON body. This method has no try block, so unlike most result-returning methods,
            // a failure to send or read throws to the caller instead of returning a result.
            TherapistPasswordEntity therapistPassword = new TherapistPasswordEntity();
            therapistPassword.TherapistId = TherapistId;
            therapistPassword.OldPassword = OldPassword;
            therapistPassword.NewPassword = NewPassword;
            therapistPassword.ClientId = App.ClientId;

            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            var InfoData = new StringContent(JsonConvert.SerializeObject(therapistPassword), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(WebServiceURL + therapistControllerName + "/UpdatePassword/", InfoData);

            var responseContent = await response.Content.ReadAsStringAsync();
            // Keeps OK, NotFound and NotModified; any other status becomes InternalServerError,
            // with the body still attached.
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
                _responseResult.responseCode = HttpStatusCode.InternalServerError;
            }

            _responseResult.responseData = responseContent;

            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/Detail/?Id={id}&clientId={clientId}
        /// </summary>     
        public async Task<WebServiceResponseResult> TherapistProfileDetail(int TherapistId)
        {
            // The therapist id is sent under the query name Id, followed by App.ClientId. The
            // usual three-way status mapping and the silent catch apply.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/Detail/?Id=" + TherapistId + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;

            }
            catch { }
            return _responseResult;

        }

        /// <summary>
        /// URI: /api/TherapistWeb/ProfileUpdate
        /// </summary>     
        public async Task<WebServiceResponseResult> TherapistProfileUpdate(TherapistProfile ProfileData)
        {
            // No try block: exceptions from serialization, sending or reading reach the caller.
            // The result is filled only when a full response arrives.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            // Copies the view model into the wire entity field by field. UpdateBy and UpdateId
            // both take the therapist's own id, so the update is recorded as made by the profile
            // owner. BranchInfo wraps the single BranchId in a JSON object of the form
            // {"branchId": value} rather than sending a plain field. ProfilePhotoByte, if it is a
            // byte array, is written by Newtonsoft.Json as a base64 string.
            TherapistProfileInfoEntity therapistProfileEntity = new TherapistProfileInfoEntity
            {
                TherapistId = ProfileData.TherapistId,
                FirstName = ProfileData.FirstName,
                LastName = ProfileData.LastName,
                ContactEmail = ProfileData.ContactEmail,
                ContactAddress = ProfileData.ContactAddress,
                City = ProfileData.City,
                StateCode = ProfileData.StateCode,
                ZipCode = ProfileData.ZipCode,
                PhoneNumber = ProfileData.PhoneNumber,
                ProfilePhotoByte = ProfileData.ProfilePhotoByte,
                UpdateBy = ProfileData.TherapistId,
                UpdateId = ProfileData.TherapistId,
                Discipline = ProfileData.Discipline,
                TherapistType = ProfileData.TherapistType,
                ProfilePhoto = ProfileData.ProfilePhoto,
                Directory = ProfileData.Directory,
                ProfileStatus = ProfileData.ProfileStatus,
                ClinicianNotes = ProfileData.ClinicianNotes,
                BranchInfo = new JObject(new JProperty("branchId", ProfileData.BranchId)),
                ClientId = App.ClientId
            };

            var InfoData = new StringContent(JsonConvert.SerializeObject(therapistProfileEntity), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(WebServiceURL + therapistControllerName + "/ProfileUpdate", InfoData);

            var responseContent = await response.Content.ReadAsStringAsync();
            // Only OK and NotModified are kept. A 404 here is reported as InternalServerError,
            // unlike most other calls, so a caller cannot tell a missing action from a server
            // error.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                _responseResult.responseCode = HttpStatusCode.OK;
            }
            else if (response.StatusCode == HttpStatusCode.NotModified)
            {
                _responseResult.responseCode = HttpStatusCode.NotModified;
            }
            else
            {
                _responseResult.responseCode = HttpStatusCode.InternalServerError;
            }

            _responseResult.responseData = responseContent;

            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/SaveSingleDocumentTemp/
        /// </summary>     
        public async Task<WebServiceResponseResult> SaveSingleDocumentTemp(DocumentUpdateInfoEntity InfoData)
        {
            // Changes the caller's own entity: ClientId is overwritten with App.ClientId before
            // serialization, so the object passed in keeps that value after the call returns.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                InfoData.ClientId = App.ClientId;
                var documentUpdate = new StringContent(JsonConvert.SerializeObject(InfoData), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(WebServiceURL + therapistControllerName + "/SaveSingleDocumentTemp/", documentUpdate);

                var responseContent = await response.Content.ReadAsStringAsync();
                // Four-way mapping: 200, 404 and 304 are kept, and everything else becomes
                // InternalServerError. The body is attached in every case that reaches this point.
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
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/TherapistStatusUpdate/?therapistId={therapistId}&profileStatus={profileStatus}&blDateUpdate={blDateUpdate}&clientId={clientId}
        /// </summary>     
        public async Task<WebServiceResponseResult> TherapistStatusUpdateOnDocumentSubmit(int TherapistId, int profileStatus, int blDateUpdate)
        {
            // Changes state on the server but is sent as a GET, with every value in the query
            // string and no body.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            
            {
                // The query is built separately and appended after '/?'. For example, TherapistId
                // 12, profileStatus 2, blDateUpdate 1 and ClientId 5 give
                // therapistId=12&profileStatus=2&blDateUpdate=1&clientId=5.
                var statusGetParam = "therapistId=" + TherapistId +"&profileStatus="+profileStatus+"&blDateUpdate="+blDateUpdate+"&clientId="+ App.ClientId;

                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/TherapistStatusUpdate/?" + statusGetParam);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }
                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/SubmitContract/?therapistId={therapistId}&contractComment={contractComment}&clientId={clientId}
        /// </summary>     
        public async Task<WebServiceResponseResult> SubmitContract(int TherapistId, string contractComment)
        {
            // Also a GET with no body. The contract comment travels inside the URL, so its text
            // becomes part of the request line sent to the server.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try

            {
                // The parameter order is therapistId, contractComment, clientId. The comment's
                // text is inserted between the other two values.
                var statusGetParam = "therapistId=" + TherapistId + "&contractComment=" + contractComment + "&clientId=" + App.ClientId;

                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/SubmitContract/?" + statusGetParam);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }
                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/ToDoList/?TherapistId={TherapistId}&IsAssistant={IsAssistant}&clientId={clientId}&IsNextWeek={IsNextWeek}
        /// </summary>     
        public async Task<WebServiceResponseResult> ToDoList(int TherapistId, int IsAssistant, int IsNextWeek = 0)
        {
            // IsNextWeek defaults to 0 when the caller omits it, and its value is always sent as
            // the last query parameter. IsAssistant is likewise sent as an integer rather than a
            // boolean, so callers pass 0 or 1 style values.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
         
            try
            {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/ToDoList/?TherapistId=" + TherapistId + "&IsAssistant=" + IsAssistant + "&clientId=" + App.ClientId + "&IsNextWeek=" + IsNextWeek);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }
                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }
        /// <summary>
        /// URI: /api/TherapistWeb/GetSignature/?therapistId=" +therapistId
        /// </summary> 
        public async Task<WebServiceResponseResult> GetSignature(int therapistId)
        {
            // No try block, so exceptions propagate to the caller. The URL also carries
            // App.ClientId after the therapist id.
            WebServiceResponseResult responseResult = new WebServiceResponseResult();

            HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/GetSignature/?therapistId=" + therapistId+"&clientId="+ App.ClientId);

            var responseContent = await response.Content.ReadAsStringAsync();
            // Three-way mapping as in GetBranch; the signature payload is returned as unparsed
            // text in responseData.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                responseResult.responseCode = HttpStatusCode.OK;
            }
            else if (response.StatusCode == HttpStatusCode.NotFound)
            {
                responseResult.responseCode = HttpStatusCode.NotFound;
            }
            else
            {
                responseResult.responseCode = HttpStatusCode.InternalServerError;
            }
            responseResult.responseData = responseContent;
            return responseResult;
        }


        /// <summary>
        /// URI: /api/TherapistWeb/GetServiceArea/?therapistId="+TherapistId
        /// </summary> 
        public async Task<WebServiceResponseResult> GetServiceAreaDetail(int TherapistId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // Reads the service areas that UpdateServiceArea writes. It identifies the
                // therapist from its argument here rather than from App.TherapistId.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/GetServiceArea/?therapistId=" + TherapistId + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }
                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/WeeklyInvoiceCompleted/?therapistId={therapistId}&paymentStatus={paymentStatus}&clientId={clientId}
        /// </summary> 
        public async Task<WebServiceResponseResult> TimesheetList(int TherapistId, int SubmitStatus)
        {            
            // The SubmitStatus argument is sent under the query name paymentStatus, so the value
            // the caller passes filters what the WeeklyInvoiceCompleted action returns.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/WeeklyInvoiceCompleted/?therapistId=" + TherapistId + "&paymentStatus=" + SubmitStatus + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }
                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/TimesheetDetail/?timesheetId={timesheetId}&clientId={clientId}
        /// </summary>    
        public async Task<WebServiceResponseResult> TimesheetDetail(int timesheetId)
        {            
            // Fetches one timesheet by id with the standard GET, map and catch pattern; a thrown
            // exception yields an unfilled result.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/TimesheetDetail/?timesheetId=" + timesheetId + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;

        }

        /// <summary>
        /// URI: /api/TherapistWeb/UpdateTimesheetNote/?timesheetId={timesheetId}&sheetNotes={sheetNotes}&clientId={clientId}
        /// </summary>    
        public async Task<WebServiceResponseResult> UpdateTimesheetNote(int timesheetId, string sheetNotes)
        {
            // No try block: unlike TimesheetDetail, failures here throw to the caller.
            WebServiceResponseResult responseResult = new WebServiceResponseResult();

            // The note is percent-encoded after null is replaced by an empty string, so characters
            // such as '&', '=' or spaces cannot split the query. For example, the note "a&b c" is
            // sent as a%26b%20c, and a null note becomes an empty sheetNotes value.
            HttpResponseMessage response = await client.PostAsync(WebServiceURL + therapistControllerName + "/UpdateTimesheetNote/?timesheetId=" + timesheetId + "&sheetNotes=" + Uri.EscapeDataString(sheetNotes ?? "") + "&clientId=" + App.ClientId, null);

            var responseContent = await response.Content.ReadAsStringAsync();
            // Only 200 stays OK. Every other status, 404 included, is reported as
            // InternalServerError, so this method never returns NotFound.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                responseResult.responseCode = HttpStatusCode.OK;
            }
            else if (response.StatusCode == HttpStatusCode.InternalServerError)
            {
                responseResult.responseCode = HttpStatusCode.InternalServerError;
            }
            else
            {
                responseResult.responseCode = HttpStatusCode.InternalServerError;
            }

            responseResult.responseData = responseContent;

            return responseResult;

        }

        /// <summary>
        /// URI: /api/TherapistWeb/UpdateServiceArea?therapistId={therapistId}&clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> UpdateServiceArea(string address1, string zipcode1, string distance1, string address2, string zipcode2, string distance2, string address3, string zipcode3, string distance3, string address4, string zipcode4, string distance4, string address5, string zipcode5, string distance5)
        {
            // Builds a JSON array of up to five service-area objects, each with therapistAddress,
            // therapistZip and distanceInMiles. All three are sent as JSON strings, so a distance
            // such as "15" is not turned into a number.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // Slot one is always included, even when its strings are empty, so the array sent
                // always has at least one element.
                JArray jsonArray = new JArray();
                JObject jsonObj = new JObject(new JProperty("therapistAddress", address1),
                new JProperty("therapistZip", zipcode1), new JProperty("distanceInMiles", distance1));

                jsonArray.Add(jsonObj);

                // Slots two to five are each included only when all three of their strings differ
                // from "". For example, address2 "Main St", zipcode2 "" and distance2 "10" skips
                // slot two entirely. A null value is not equal to "", so null fields do not cause
                // a skip and are written into the JSON.
                if (address2 != "" && zipcode2 != "" && distance2 != "")
                {
                    JObject jsonObj2 = new JObject(new JProperty("therapistAddress", address2),
                    new JProperty("therapistZip", zipcode2), new JProperty("distanceInMiles", distance2));

                    jsonArray.Add(jsonObj2);
                }

                // Each slot is tested independently and appended in slot order, with no compaction
                // step. If slot two is skipped but slot three is complete, the array holds slot
                // one then slot three as its two elements.
                if (address3 != "" && zipcode3 != "" && distance3 != "")
                {
                    JObject jsonObj3 = new JObject(new JProperty("therapistAddress", address3),
                    new JProperty("therapistZip", zipcode3), new JProperty("distanceInMiles", distance3));

                    jsonArray.Add(jsonObj3);
                }
                if (address4 != "" && zipcode4 != ""&& distance4!="")
                {
                    JObject jsonObj4 = new JObject(new JProperty("therapistAddress", address4),
                    new JProperty("therapistZip", zipcode4), new JProperty("distanceInMiles", distance4));

                    jsonArray.Add(jsonObj4);
                }
                if (address5 != "" && zipcode5 != "" && distance5 != "")
                {
                    JObject jsonObj5 = new JObject(new JProperty("therapistAddress", address5),
                    new JProperty("therapistZip", zipcode5), new JProperty("distanceInMiles", distance5));
                    jsonArray.Add(jsonObj5);
                } 

                // The whole array is serialized with JsonConvert and becomes the POST body; the
                // therapist and client ids go in the query string instead.
                var InfoData = new StringContent(JsonConvert.SerializeObject(jsonArray), Encoding.UTF8, "application/json");

                // The therapist id comes from App.TherapistId, not from an argument, so App must
                // already hold the intended therapist when this is called.
                HttpResponseMessage response = await client.PostAsync(WebServiceURL + therapistControllerName + "/UpdateServiceArea/?therapistId=" + App.TherapistId + "&clientId=" + App.ClientId, InfoData);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }
                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }


        /// <summary>
        /// URI: /api/TherapistWeb/SaveSingleDocumentTemp/
        /// </summary>     
        public async Task<WebServiceResponseResult> SaveSingleDocumentTemp(int documentId, string documentDate, string fileType, byte[] fileByte, string fileName, int therapistId, string directory, int status, string comment)
        {
            // Overload that builds the DocumentUpdateInfoEntity itself instead of taking one.
            // fileByte is a byte array, which Newtonsoft.Json writes as a base64 string, so the
            // JSON body grows to roughly four thirds of the file size. This counts against the
            // server's request limits, not the client's response buffer cap.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try {
                var documentUpdate = new StringContent(JsonConvert.SerializeObject(new DocumentUpdateInfoEntity
                {
                    documentId = documentId,
                    documentDate = documentDate,
                    fileType = fileType,
                    fileByte = fileByte,
                    fileName = fileName,
                    therapistId = therapistId,
                    Directory = directory,
                    Status = status,
                    Comment = comment,
                    ClientId = App.ClientId
                }), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(WebServiceURL + therapistControllerName + "/SaveSingleDocumentTemp/", documentUpdate);

                var responseContent = await response.Content.ReadAsStringAsync();
                // Keeps OK, NotFound and NotModified; any other status becomes
                // InternalServerError.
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
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/UpdateSingleDocumentStatus/
        /// </summary>     
        public async Task<WebServiceResponseResult> UpdateSingleDocumentStatus(int documentId, string documentDate, int therapistId, string directory, int status, string comment)
        {
            // Posts the same entity type to UpdateSingleDocumentStatus but never sets fileType,
            // fileByte or fileName. Those fields are serialized with whatever values the entity's
            // construction gives them.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try {
                var documentUpdate = new StringContent(JsonConvert.SerializeObject(new DocumentUpdateInfoEntity
                {
                    documentId = documentId,
                    documentDate = documentDate,
                    therapistId = therapistId,
                    Directory = directory,
                    Status = status,
                    Comment = comment,
                    ClientId = App.ClientId
                }), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(WebServiceURL + therapistControllerName + "/UpdateSingleDocumentStatus/", documentUpdate);

                var responseContent = await response.Content.ReadAsStringAsync();
                // Same four-way status mapping as the document save, with the body attached in
                // every handled case.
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
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/MissedVisitReportByWeekStartDateTherapist?therapistId={therapistId}&clientId={clientId}
        /// </summary>    
        public async Task<WebServiceResponseResult> MissedVisitReportByWeekStartDateTherapist(int therapistId, int clientId)
        {            
            // Uses the patient controller and takes clientId as an argument instead of reading
            // App.ClientId, so the caller decides which client is queried.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/MissedVisitReportByWeekStartDateTherapist?therapistId=" + therapistId + "&clientId=" + clientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;

        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientDetail?patientId={patientId}&clientId={clientId}
        /// </summary>    
        public async Task<WebServiceResponseResult> PatientDetail(long patientId)
        {            
            // patientId is a long here and is appended in its decimal string form; the standard
            // mapping and silent catch apply.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/PatientDetail?patientId=" + patientId + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/GetPatientPendingList/?therapistId={therapistId}&clientId={clientId}
        /// </summary>  
        public async Task<WebServiceResponseResult> PatientListByType(int TherapistId, int ListType, string dateFrom, string dateTo)
        {
            // Chooses one of six list endpoints by ListType and fetches it with a single GET.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // The pending-patient list is the default. Any ListType not matched below,
                // including unknown values, queries GetPatientPendingList.
                var tag = patientControllerName + "/GetPatientPendingList/?therapistId=" + TherapistId + "&clientId=" + App.ClientId;

                // The branches are tested in order and the first match wins. The active and
                // hospitalized lists use the patient controller, while the other three lists use
                // the therapist controller. The FrequencyEnded branch is chosen by comparing
                // ListType with the literal 4 rather than through the enumeration.
                if (ListType == (int)PageEnumeration.ListPageId.PatientActive) {
                    tag = patientControllerName + "/GetPatientActiveList/?therapistId=" + TherapistId + "&clientId=" + App.ClientId;
                }
                else if (ListType == (int)PageEnumeration.ListPageId.PatientHospitalized){
                    tag = patientControllerName + "/GetPatientHospitalizedList/?therapistId=" + TherapistId + "&clientId=" + App.ClientId;
                }
                else if (ListType == 4) {
                    tag = therapistControllerName + "/FrequencyEnded/?therapistId="+TherapistId+"&clientId="+App.ClientId;
                }
                else if (ListType == (int)PageEnumeration.ListPageId.PatientFrequencyEnding)
                {
                    // The FrequencyEnding list sends only dateFrom, as fromDate; dateTo is ignored
                    // for this list type.
                    tag = therapistControllerName + "/FrequencyEnding/?therapistId=" + TherapistId + "&fromDate=" + dateFrom + "&clientId=" + App.ClientId;
                }
                else if (ListType == (int)PageEnumeration.ListPageId.PatientThirtyDayReEval)
                {
                    // The thirty-day re-evaluation list is the only one that sends both dates.
                    // They pass through as the caller's strings, with no reformatting or escaping
                    // in this method.
                    tag = therapistControllerName + "/ThirtyDaysReEvaluationFilter/?therapistId=" + TherapistId + "&clientId=" + App.ClientId + "&fromDate=" + dateFrom + "&toDate=" + dateTo;
                }



                // Every chosen path already begins with a controller segment, so it is appended
                // straight onto the base URL.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + tag);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }
                _responseResult.responseData = responseContent;
            }
          catch { }
            return _responseResult;

        }

        /// <summary>
        /// URI: /api/TherapistWeb/PatientListAlertWithMissedThirtyDaysReEval/?therapistId={therapistId}&clientId={clientId}
        /// </summary>  
        public async Task<WebServiceResponseResult> PatientListAlert(int TherapistId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // A GET to the therapist controller. The alert list is mapped and returned raw,
                // like the other list calls.
                var stringTag = therapistControllerName + "/PatientListAlertWithMissedThirtyDaysReEval/?therapistId="+ TherapistId + "&clientId=" + App.ClientId;
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + stringTag);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;

        }

        /// <summary>
        /// URI: /api/PatientWeb/GetPatientListOfflineSignature/?therapistId={therapistId}&clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> GetPatientListOfflineSignature(int TherapistId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // Fetches the patients listed by GetPatientListOfflineSignature for one therapist;
                // a thrown exception returns the unfilled result.
                var stringTag = patientControllerName + "/GetPatientListOfflineSignature/?therapistId=" + TherapistId + "&clientId=" + App.ClientId;
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + stringTag);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/GetPatientListForMap/?therapistId={therapistId}&clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> GetPatientListForMap(int therapistId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // The map list is fetched like the other patient lists. The response text,
                // whatever coordinates it holds, is left for the caller to parse.
                var stringTag = patientControllerName + "/GetPatientListForMap/?therapistId=" + therapistId + "&clientId=" + App.ClientId;
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + stringTag);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/GetPatientFrequencyList/?patientId=" +PatientId
        /// </summary>
        public async Task<WebServiceResponseResult> GetFrequencyData(long PatientId)
        {
            // The patient id is a long. Both the id and App.ClientId go in the query of this GET.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/GetPatientFrequencyList/?patientId=" + PatientId + "&clientId=" + App.ClientId);
                var responseContent = await response.Content.ReadAsStringAsync();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;

            }
            catch
            {
            }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/GetPatientFrequencyListTemp/?patientId=" +PatientId
        /// </summary>
        public async Task<WebServiceResponseResult> GetTempFrequencyData(long PatientId)
        {
            // Identical to GetFrequencyData except for the action name
            // GetPatientFrequencyListTemp, so callers can read the temporary list separately from
            // the saved one.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/GetPatientFrequencyListTemp/?patientId=" + PatientId+"&clientId="+App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientInsuranceApprovalList/?TherapistId=" +TherapistId
        /// </summary>
        public async Task<WebServiceResponseResult> PatientInsuranceApprovalList(int TherapistId)
        {
            // The query name is TherapistId, capitalized, unlike the therapistId used by most
            // other calls.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();

            try {
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/PatientInsuranceApprovalList/?TherapistId=" + TherapistId + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientNonAdmit/?patientId={patientId}
        /// </summary>
        public async Task<string> PatientNonAdmit(int PatientId, string nonAdmitReason)
        {
            // Returns the body on any 2xx status (IsSuccessStatusCode), otherwise an empty string.
            // Exceptions are not caught.
            string patientNonAdmit = string.Empty;
            HttpResponseMessage response = null;

            // The reason is percent-encoded and sent as the comment parameter, with a null reason
            // sent as an empty comment. The patient id parameter is an int here, although the
            // other status-change calls take a long.
            response = await client.PostAsync(WebServiceURL + patientControllerName + "/PatientNonAdmit/?patientId=" + PatientId + "&clientId=" + App.ClientId + "&comment=" + Uri.EscapeDataString(nonAdmitReason ?? ""), null);

            if (response.IsSuccessStatusCode)
            {
                patientNonAdmit = await response.Content.ReadAsStringAsync();
            }
            return patientNonAdmit;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientActive/?patientId={patientId}&therapistId={therapistId}
        /// </summary>
        public async Task<string> PatientActivated(long PatientId, int TherapistId)
        {
            // A bodiless POST that returns the response text on any 2xx status and an empty string
            // otherwise. Failures throw to the caller.
            string activePatient = string.Empty;
            HttpResponseMessage response = null;

            response = await client.PostAsync(WebServiceURL + patientControllerName + "/PatientActive/?patientId=" + PatientId + "&therapistId=" + TherapistId + "&clientId=" + App.ClientId, null);

            if (response.IsSuccessStatusCode)
            {
                activePatient = await response.Content.ReadAsStringAsync();
            }
            return activePatient;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientDischarged/?patientId={patientId}&therapistId={therapistId}
        /// </summary>
        public async Task<string> PatientDischarge(long PatientId, int TherapistId, string dischargeReason)
        {
            string patientDischarge = string.Empty;
            HttpResponseMessage response = null;


            // The discharge reason is percent-encoded after null is replaced with an empty string,
            // so free text with '&' or spaces stays inside its own parameter.
            response = await client.PostAsync(WebServiceURL + patientControllerName + "/PatientDischarged/?patientId=" + PatientId + "&therapistId=" + TherapistId + "&dischargeReason=" + Uri.EscapeDataString(dischargeReason ?? "") + "&clientId=" + App.ClientId, null);

            if (response.IsSuccessStatusCode)
            {
                patientDischarge = await response.Content.ReadAsStringAsync();
            }
            return patientDischarge;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientHospitalized/?patientId={patientId}&therapistId={therapistId}
        /// </summary>
        public async Task<string> PatientHospitalized(long PatientId, int TherapistId)
        {
            string patientHospitalized = string.Empty;
            HttpResponseMessage response = null;

            // Same string-return convention as PatientActivated: body on 2xx, empty string on any
            // other status, and exceptions propagate.
            response = await client.PostAsync(WebServiceURL + patientControllerName + "/PatientHospitalized/?patientId=" + PatientId + "&therapistId=" + TherapistId + "&clientId=" + App.ClientId, null);

            if (response.IsSuccessStatusCode)
            {
                patientHospitalized = await response.Content.ReadAsStringAsync();
            }
            return patientHospitalized;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientRecertification/?patientId={patientId}&therapistId={therapistId}
        /// </summary>
        public async Task<string> PatientRecertification(long PatientId, int TherapistId, string recertificationReason)
        {
            string patientRecertification = string.Empty;
            HttpResponseMessage response = null;

            // The recertification reason is escaped like the discharge reason. The other values
            // are numeric ids, so they need no encoding.
            response = await client.PostAsync(WebServiceURL + patientControllerName + "/PatientRecertification/?patientId=" + PatientId + "&therapistId=" + TherapistId + "&recertificationReason=" + Uri.EscapeDataString(recertificationReason ?? "") + "&clientId=" + App.ClientId, null);

            if (response.IsSuccessStatusCode)
            {
                patientRecertification = await response.Content.ReadAsStringAsync();
            }
            return patientRecertification;
        }

       
        /// <summary>
        /// Every field of the entity goes into the query string of a bodiless POST, each through
        /// its default string conversion, so the date fields arrive in whatever form their ToString
        /// produces. The caller gets the body on a 2xx status and an empty string otherwise, and
        /// exceptions propagate.
        /// </summary>
        public async Task<string> AddTempFrequency(FrequencySaveInfoEntity InfoData)
        {
            string addTempFrequency = string.Empty;
            HttpResponseMessage response = null;

            response = await client.PostAsync(WebServiceURL + patientControllerName + "/AddTempFrequency/?patientId=" + InfoData.PatientId + "&therapistId=" + InfoData.TherapistId + "&dayCount=" + InfoData.DayCount + "&weekCount=" + InfoData.WeekCount + "&careEndDate=" + InfoData.CareEndDate + "&evaluationDate=" + InfoData.EvaluationDate + "&effectiveDate=" + InfoData.EffectiveDate + "&clientId=" + App.ClientId, null);

            if (response.IsSuccessStatusCode)
            {
                addTempFrequency = await response.Content.ReadAsStringAsync();
            }
            return addTempFrequency;
        }
        
        /// <summary>
        /// Deletes a single frequency through the PatientFrequencyDeleteTemp action, with the same
        /// string-return convention as AddTempFrequency.
        /// </summary>
        public async Task<string> DeleteFrequency(int FrequencyId)
        {
            string deleteFrequency = string.Empty;
            HttpResponseMessage response = null;

            response = await client.PostAsync(WebServiceURL + patientControllerName + "/PatientFrequencyDeleteTemp/?frequencyId=" + FrequencyId + "&clientId=" + App.ClientId, null);

            if (response.IsSuccessStatusCode)
            {
                deleteFrequency = await response.Content.ReadAsStringAsync();
            }
            return deleteFrequency;
        }
        
        /// <summary>
        /// The single FrequencyId is sent under the plural query name strFrequencyIds as the only
        /// value, together with the patient and client ids.
        /// </summary>
        public async Task<string> RemoveFrequency(int FrequencyId, long PatientId)
        {
            string removeFrequency = string.Empty;
            HttpResponseMessage response = null;

            response = await client.PostAsync(WebServiceURL + patientControllerName + "/PatientFrequencyDelete/?strFrequencyIds=" + FrequencyId + "&patientId=" + PatientId + "&clientId=" + App.ClientId, null);

            if (response.IsSuccessStatusCode)
            {
                removeFrequency = await response.Content.ReadAsStringAsync();
            }
            return removeFrequency;
        }

        /// <summary>
        /// URI: /api/PatientWeb/AddFrequency/?patientId={patientId}
        /// </summary>      
        public async Task<string> AddFrequency(int PatientId)
        {
            // A bodiless POST with only the patient and client ids. The body is returned on 2xx,
            // an empty string otherwise, and exceptions propagate.
            string addFrequency = string.Empty;
            HttpResponseMessage response = null;

            response = await client.PostAsync(WebServiceURL + patientControllerName + "/AddFrequency/?patientId=" + PatientId + "&clientId=" + App.ClientId, null);

            if (response.IsSuccessStatusCode)
            {
                addFrequency = await response.Content.ReadAsStringAsync();
            }
            return addFrequency;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientFrequencyStatusUpdate/?patientId={patientId}&frequencyStatus={frequencyStatus}&therapistId={therapistId}&clientId={clientId}
        /// </summary>       
        public async Task<WebServiceResponseResult> FrequencyTaskComplete(long PatientId, int frequencyStatus, int therapistId)
        {
            // Unlike most result-returning methods, this catch marks a client-side failure
            // explicitly: responseCode becomes NotImplemented (501) and responseData an empty
            // string. None of the status mappings produces NotImplemented, so a caller can tell an
            // exception apart from any server response.
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // The frequency status goes as an integer in the query of a bodiless POST; 304 is
                // preserved in the mapping below.
                var stringTag = patientControllerName + "/PatientFrequencyStatusUpdate/?patientId=" + PatientId + "&frequencyStatus=" + frequencyStatus + "&therapistId=" + therapistId + "&clientId=" + App.ClientId;
                HttpResponseMessage response = await client.PostAsync(WebServiceURL + stringTag, null);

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
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { _responseResult.responseCode = HttpStatusCode.NotImplemented; _responseResult.responseData = ""; }
            return _responseResult;

        }

        /// <summary>
        /// URI: /api/PatientWeb/AddPatientSignatureNew/
        /// </summary>
        public async Task<string> PatientSignatureUpload(long patientId, int therapistId, byte[] fileByteSignature, string directory,string signatureDate)
        {
            // Builds a SignatureDetail from the arguments plus state read from App at call time:
            // current latitude, current longitude, location error comment and signature action
            // type. App must hold these before the call. PatientSignatureType is fixed at 1, and
            // the signature bytes are serialized as base64 inside the JSON body.
            string PatientSignatureResult = string.Empty;
            var InfoData = new StringContent(JsonConvert.SerializeObject(new SignatureDetail
            {
                PatientId = patientId,
                therapistId = therapistId,
                fileByteSignature = fileByteSignature,
                Directory= directory,
                PatientSignatureType = 1,
                SignatureDate = signatureDate,
                Latitude = Convert.ToString(App.CurrentLatitude),
                Longitude = Convert.ToString(App.CurrentLongitude),
                LocationErrorComment = App.LocationErrorComment,
                SignatureTypeAction = App.SignatureActionType,
                ClientId = App.ClientId
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(WebServiceURL + patientControllerName + "/AddPatientSignatureNew/", InfoData);

            // Returns the body only on a 2xx status and an empty string otherwise. With no try
            // block, send and read failures throw to the caller.
            if (response.IsSuccessStatusCode)
            {
                PatientSignatureResult = await response.Content.ReadAsStringAsync();
            }
            return PatientSignatureResult;
        }


        /// <summary>
        /// URI: /api/PatientWeb/SignatureTypeEvalUpdate/?PatientId={PatientId}&ReEvalDate={ReEvalDate}&TherapistId={TherapistId}&clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> SignatureTypeEvalUpdate(int PatientId, string ReEvalDate)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // The therapist id is taken from App.TherapistId, and ReEvalDate is inserted as
                // the caller's string. As in FrequencyTaskComplete, the catch returns
                // NotImplemented with an empty body.
                var stringTag = patientControllerName + "/SignatureTypeEvalUpdate/?PatientId=" + PatientId + "&ReEvalDate=" + ReEvalDate + "&TherapistId=" + App.TherapistId + "&clientId=" + App.ClientId;
                HttpResponseMessage response = await client.PostAsync(WebServiceURL + stringTag, null);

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
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { _responseResult.responseCode = HttpStatusCode.NotImplemented; _responseResult.responseData = ""; }
            return _responseResult;

        }

        /// <summary>
        /// URI: /api/PatientWeb/GetSignatureList/?PatientId={PatientId}&TherapistId={TherapistId}
        /// </summary>
        public async Task<WebServiceResponseResult> GetSignatureList(long PatientId, int TherapistId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // Fetches the signatures for one patient and therapist pair; the usual three-way
                // mapping and silent catch apply.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/GetSignatureList/?PatientId=" + PatientId + "&TherapistId=" + TherapistId + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// Takes clientId as an argument instead of reading App.ClientId. Otherwise it follows the
        /// GET, map and silent-catch pattern, returning NotFound or InternalServerError for non-200
        /// statuses.
        /// </summary>
        public async Task<WebServiceResponseResult> GetPatientManualSignature(long PatientId, int TherapistId, int clientId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try { 
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/GetPatientManualSignature/?patientId=" + PatientId + "&therapistId=" + TherapistId + "&clientId=" + clientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientSignatureDelete/?signatureId=" + signatureId
        /// </summary>
        public async Task<WebServiceResponseResult> PatientSignatureDelete(int signatureId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try {
                // Removes a signature by id using a GET, not a POST. Statuses are mapped three
                // ways, and exceptions yield the unfilled result.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/PatientSignatureDelete/?signatureId=" + signatureId + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
           }
           catch {}
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/TimesheetSignatureListByWeek/?therapistId={therapistId}&dateFrom={dateFrom}&dateTo={dateTo}&clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> SignatureListByWeek(int TherapistId, DateTime dateFrom, DateTime dateTo)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try {
                // Formats the dates itself. M/d/yyyy with InvariantCulture gives slash-separated
                // month, day and four-digit year, with no leading zeros on month or day, and
                // produces the same text on any device culture. The time part of each DateTime is
                // dropped.
                var from = dateFrom.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                var to = dateTo.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                // Both formatted dates sit between the therapist id and the client id in the
                // query.
                var stringTag = therapistControllerName + "/TimesheetSignatureListByWeek/?therapistId=" + TherapistId+ "&dateFrom="+from+"&dateTo="+to+ "&clientId=" + App.ClientId;
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + stringTag);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
               
            }
            catch { }
            return _responseResult;
        }
        /// <summary>
        /// URI: /api/TherapistWeb/TimesheetSignatureListByWeekCal/?therapistId={therapistId}&dateFrom={dateFrom}&dateTo={dateTo}&clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> SignatureListByWeekCal(int TherapistId, DateTime dateFrom, DateTime dateTo)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
           
            try
            {
                // Same invariant M/d/yyyy formatting as SignatureListByWeek, so both actions
                // receive dates in one format regardless of device settings.
                var from = dateFrom.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                var to = dateTo.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                // Differs from SignatureListByWeek only in the action name
                // TimesheetSignatureListByWeekCal; the response is returned raw.
                var stringTag = therapistControllerName + "/TimesheetSignatureListByWeekCal/?therapistId=" + TherapistId + "&dateFrom=" + from + "&dateTo=" + to + "&clientId=" + App.ClientId;
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + stringTag);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;

            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/TimesheetWeekList/
        /// </summary>
        public async Task<WebServiceResponseResult> TimesheetWeekList(int TherapistId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // Fetches the week list for one therapist, identified by its argument; the
                // standard mapping and silent catch apply.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/TimesheetWeekList/?therapistId=" + TherapistId + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }


        /// <summary>
        /// URI: /api/PatientWeb/CheckPatientSignature/?PatientId=" +_PatientId+ "&TherapistId="+_TherapistId
        /// </summary>
        public async Task<string> CheckPatientSignature(int _PatientId, int _TherapistId)
        {
            // A GET that returns a string: the body on any 2xx status, an empty string otherwise.
            // Exceptions propagate because there is no try block.
            string DataResult = string.Empty;

            HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/CheckPatientSignature/?PatientId=" + _PatientId + "&TherapistId=" + _TherapistId + "&clientId=" + App.ClientId);
            if (response.IsSuccessStatusCode)
            {
                DataResult = await response.Content.ReadAsStringAsync();

            }

            return DataResult;
        }

        /// <summary>
        /// URI: /api/TherapistWeb/NotificationViewed/?therapistId={therapistId}&deviceType={deviceType}&deviceId={deviceId}&clientId={clientId}
        /// </summary>
        public async Task<WebServiceResponseResult> NotificationViewed(int TherapistId, string deviceType, string deviceId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try {
                // Device type and device id travel in the query, together with the therapist and
                // client ids; the server's reply is mapped three ways.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + therapistControllerName + "/NotificationViewed/?therapistId=" + TherapistId + "&deviceType=" + deviceType + "&deviceId=" + deviceId + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientTherapistFileList/?patientId={patientId}&directory={directory}&clientId={clientId}
        /// </summary>     
        public async Task<WebServiceResponseResult> PatientTherapistFileList(int patientId, string directory)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // The directory is supplied by the caller here, whereas PatientTherapistFileSend
                // reads it from App.Directory.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/PatientTherapistFileList/?patientId=" + patientId + "&directory=" + directory + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientTherapistFileAddUpdate/
        /// </summary>     
        public async Task<WebServiceResponseResult> PatientTherapistFileAddUpdate(PatientTherapitFileAddUpdate InfoData)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // Overwrites the ClientId on the caller's object before serializing, so the passed
                // entity keeps App.ClientId afterwards.
                InfoData.ClientId = App.ClientId;
                var fileUpdate = new StringContent(JsonConvert.SerializeObject(InfoData), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(WebServiceURL + patientControllerName + "/PatientTherapistFileAddUpdate/", fileUpdate);

                var responseContent = await response.Content.ReadAsStringAsync();
                // Keeps OK, NotFound and NotModified, and maps anything else to
                // InternalServerError.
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
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }

       /// <summary>
        /// URI: api/PatientWeb/PatientTherapistFileSend/?fileId={fileId}&therapistId={therapistId}&directory={directory}&clientId={clientId}&therapistEmail={therapistEmail}
        /// </summary>
        public async Task<WebServiceResponseResult> PatientTherapistFileSend(int fileId,string therapistEmail)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try
            {
                // The therapist id and directory come from App, not from arguments. The email is
                // percent-encoded, with null sent as an empty value, so characters such as '+' and
                // '@' reach the server intact.
                var stringTag = patientControllerName + "/PatientTherapistFileSend/?fileId=" + fileId + "&therapistId=" + App.TherapistId + "&directory=" + App.Directory + "&clientId=" + App.ClientId+"&therapistEmail="+ Uri.EscapeDataString(therapistEmail ?? "");
                // A bodiless POST. The catch below turns any exception into NotImplemented with an
                // empty body, matching FrequencyTaskComplete.
                HttpResponseMessage response = await client.PostAsync(WebServiceURL + stringTag, null);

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
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;

            }
            catch { _responseResult.responseCode = HttpStatusCode.NotImplemented; _responseResult.responseData = ""; }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/PatientTherapistFileDelete/?fileId={fileId}
        /// </summary>
        public async Task<WebServiceResponseResult> PatientTherapistFileDelete(int fileId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try {
                // Deletes a file by id with a bodiless POST; failures are reported through
                // NotImplemented and an empty body rather than thrown.
                var stringTag = patientControllerName + "/PatientTherapistFileDelete/?fileId=" + fileId + "&clientId=" + App.ClientId;
                HttpResponseMessage response = await client.PostAsync(WebServiceURL + stringTag, null);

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
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { _responseResult.responseCode = HttpStatusCode.NotImplemented; _responseResult.responseData = ""; }
            return _responseResult;
        }

        /// <summary>
        /// URI: /api/PatientWeb/GetPatientGroupChart/?patientId={patientId}
        /// </summary>
        public async Task<WebServiceResponseResult> GetPatientGroupChart(int patientId)
        {
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();
            try {
                // Fetches a patient's chart data; the usual three-way mapping applies, and
                // exceptions yield the unfilled result.
                HttpResponseMessage response = await client.GetAsync(WebServiceURL + patientControllerName + "/GetPatientGroupChart/?patientId=" + patientId + "&clientId=" + App.ClientId);

                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    _responseResult.responseCode = HttpStatusCode.OK;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    _responseResult.responseCode = HttpStatusCode.NotFound;
                }
                else
                {
                    _responseResult.responseCode = HttpStatusCode.InternalServerError;
                }

                _responseResult.responseData = responseContent;
            }
            catch { }
            return _responseResult;
        }


        /// <summary>
        /// URI: /PatientWeb/PatientProfileUpdateByClinician
        /// </summary>
        public async Task<WebServiceResponseResult> PatientProfileUpdateByTherapist(PatientUpdateEntity ProfileData)
        {
            // Sets ClientId on the caller's entity before serializing. Because this assignment
            // happens first, the JSON body always carries App.ClientId, whatever the caller had
            // set.
            ProfileData.ClientId = App.ClientId;
            WebServiceResponseResult _responseResult = new WebServiceResponseResult();

            var profileUpdate = new StringContent(JsonConvert.SerializeObject(ProfileData), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(WebServiceURL + patientControllerName + "/PatientProfileUpdateByClinician", profileUpdate);

            var responseContent = await response.Content.ReadAsStringAsync();
            // Only OK and NotModified are kept; 404 and every other code become
            // InternalServerError. With no try block, exceptions reach the caller.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                _responseResult.responseCode = HttpStatusCode.OK;
            }
            else if (response.StatusCode == HttpStatusCode.NotModified)
            {
                _responseResult.responseCode = HttpStatusCode.NotModified;
            }
            else
            {
                _responseResult.responseCode = HttpStatusCode.InternalServerError;
            }

            _responseResult.responseData = responseContent;

            return _responseResult;
        }
    }
}
