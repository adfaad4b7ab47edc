using System;
using System.Threading.Tasks;
using Obroto.Models;
using Obroto.Utility;

namespace Obroto.Services
{
    /// <summary>
    /// Patient calls of the web API that ObrotoServices does not have (controller /api/PatientWeb).
    /// </summary>
    public static class PatientManager
    {
        /// <summary>
        /// URI: GET /api/PatientWeb/NewPatientRequestList/?therapistId={therapistId}&amp;deviceId={deviceId}&amp;clientId={clientId}
        /// </summary>
        public static Task<WebServiceResponseResult> NewPatientRequestList(int therapistId, string deviceId)
        {
            // The device id may be null (sent as empty) and is escaped because it may hold
            // characters that would break the query; the therapist id is an int.
            return ManagerWebRequest.Get(ObrotoServices.patientControllerName + "/NewPatientRequestList/?therapistId=" + therapistId + "&deviceId=" + Uri.EscapeDataString(deviceId ?? "") + "&clientId=" + App.ClientId);
        }

        /// <summary>
        /// URI: POST /api/PatientWeb/UpdatePatientResponse/ body PatientResponseInfoEntity
        /// </summary>
        public static Task<WebServiceResponseResult> UpdatePatientResponse(int smsId, string respondStatus, string deviceType, string therapistNotes)
        {
            // The device id comes from App.DeviceId, not from a parameter, and the client id is
            // always stamped here, so callers supply only the response fields.
            var responseInfo = new PatientResponseInfoEntity
            {
                smsId = smsId,
                respondStatus = respondStatus,
                deviceType = deviceType,
                deviceId = App.DeviceId,
                therapistNotes = therapistNotes,
                ClientId = App.ClientId
            };
            return ManagerWebRequest.Post(ObrotoServices.patientControllerName + "/UpdatePatientResponse/", responseInfo);
        }

        /// <summary>
        /// Signature taken today at the current location, type App.SignatureActionType.
        /// URI: POST /api/PatientWeb/AddPatientSignatureNew/ body SignatureDetail
        /// </summary>
        public static Task<bool> SaveOnlineSignature(long patientId, byte[] signature, int rateCount)
        {
            // This builds the body and goes through SaveOfflineSignature, so both paths hit the
            // same endpoint and share its client-id stamping and success test.
            return SaveOfflineSignature(new SignatureDetail
            {
                PatientId = patientId,
                therapistId = App.TherapistId,
                Directory = App.Directory,
                fileByteSignature = signature,
                PatientSignatureType = 1,
                SignatureDate = DateTime.Now.ToString("MM/dd/yyyy"),
                Latitude = Convert.ToString(App.CurrentLatitude),
                Longitude = Convert.ToString(App.CurrentLongitude),
                LocationErrorComment = App.LocationErrorComment,
                SignatureTypeAction = App.SignatureActionType,
                RateCount = rateCount
            });
        }

        /// <summary>
        /// Checks that the signature may be saved (200) or says why not ({"Message"}).
        /// URI: POST /api/PatientWeb/CheckPatientSignatureDetail/ body SignatureDetail
        /// </summary>
        public static Task<WebServiceResponseResult> CheckPatientSignature(SignatureDetail signature)
        {
            // This overwrites ClientId on the caller's object, so the same instance can be passed
            // on to SaveOfflineSignature afterwards.
            signature.ClientId = App.ClientId;
            return ManagerWebRequest.Post(ObrotoServices.patientControllerName + "/CheckPatientSignatureDetail/", signature);
        }

        /// <summary>
        /// URI: POST /api/PatientWeb/AddPatientSignatureNew/ body SignatureDetail
        /// </summary>
        public static async Task<bool> SaveOfflineSignature(SignatureDetail signature)
        {
            // The caller's object is changed here as well.
            signature.ClientId = App.ClientId;
            var response = await ManagerWebRequest.Post(ObrotoServices.patientControllerName + "/AddPatientSignatureNew/", signature);
            // Every non-200 answer collapses to false and the error body is dropped. Call
            // CheckPatientSignature first when the reason is needed.
            return response.responseCode == ResponseResultCode.OK;
        }
    }
}
