/*
 * Keeps one session (user name, password and therapist id) as JSON in Obroto/session.json under
 * the local application data folder. Each save overwrites the file, and reading gives null until a
 * save has happened. Both methods work synchronously and return finished tasks.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Obroto.Models;
using Obroto.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Obroto.Droid.Services.SaveSession))]
namespace Obroto.Droid.Services
{
    /// <summary>
    /// The "remember me" store: the last signed-in user, kept in a file of the app's data folder.
    /// </summary>
    public class SaveSession : ISaveSession
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Obroto", "session.json");

        public Task<int> SaveSessionData(string userName, string password, int therapistId)
        {
            // Creates the Obroto folder on the first save, since File.WriteAllText throws when the
            // folder is missing.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(new SessionEntity { UserName = userName, Password = password, TherapistId = therapistId }));
            return Task.FromResult(1);
        }

        public Task<SessionEntity> GetSessionData()
        {
            return Task.FromResult(File.Exists(FilePath) ? JsonConvert.DeserializeObject<SessionEntity>(File.ReadAllText(FilePath)) : null);
        }
    }
}
