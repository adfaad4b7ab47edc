using System.Net;

namespace Obroto.Services
{
    /// <summary>
    /// Result of a web API call: HTTP status and response body.
    /// </summary>
    public class WebServiceResponseResult
    {
        /// <summary>
        /// This is assigned from HttpStatusCode and compared as an int, through ResponseCode's
        /// conversions.
        /// </summary>
        public ResponseCode responseCode { get; set; }
        public string responseData { get; set; }
    }

    /// <summary>
    /// Status code that is set from HttpStatusCode and compared with int (200).
    /// </summary>
    public struct ResponseCode
    {
        readonly int value;

        /// <summary>
        /// The constructor is private, so HttpStatusCode is the only source. An unset
        /// default(ResponseCode) holds 0 and never equals 200.
        /// </summary>
        ResponseCode(int value)
        {
            this.value = value;
        }

        public static implicit operator ResponseCode(HttpStatusCode code) => new ResponseCode((int)code);
        /// <summary>
        /// This lets the code be compared directly with int constants such as 200.
        /// </summary>
        public static implicit operator int(ResponseCode code) => code.value;
    }

    /// <summary>
    /// Error body returned by the web API.
    /// </summary>
    public class ResponseErrorResult
    {
        public string Message { get; set; }
    }
}
