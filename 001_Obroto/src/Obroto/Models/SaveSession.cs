using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Obroto.Services;

namespace Obroto.Models
{
    /// <summary>
    /// //save session
    /// </summary>
    public class SaveSession
    {
        public SaveSession()
        {

        }
        /// <summary>
        /// Method to save Login session data
        /// </summary>
        /// <param name="CreateSession"></param>
        /// <returns>
        /// Response from Platform Specific
        /// </returns>
        public async Task<int> SaveSessionData(SessionEntity CreateSession)
        {
            return await Task.Run(async () =>
            {
                // CreateSession must not be null, since its fields are read directly; the platform
                // ISaveSession is looked up on every call.
                return await DependencyService.Get<ISaveSession>().SaveSessionData(CreateSession.UserName, CreateSession.Password, CreateSession.TherapistId);
            });
        }
        /// <summary>
        /// To get user info saved in session
        /// </summary>
        /// <returns>
        /// response for platform specific User detail of session
        /// </returns>
        public SessionEntity GetSessionData()
        {
            // Blocks the caller until the platform call finishes; a failure surfaces from Result
            // wrapped in an AggregateException.
            return Task.Run(async () =>
            {
                return await DependencyService.Get<ISaveSession>().GetSessionData();
            }).Result;

        }
    }
    public class SessionEntity
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public int TherapistId { get; set; }
    }
}
