using System;
using System.IO;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obroto.Tests
{
    // Each test run gets its own app data folder; each test its own phone (API reseeded, app started afresh).
    public static class Phones
    {
        /// <summary>
        /// Static, so it is created once per test process and every PhoneDriver started in this run
        /// points at the same folder. Local app data therefore carries over from one test to the
        /// next.
        /// </summary>
        static readonly string DataDir = Path.Combine(Path.GetTempPath(), "obroto-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Each call gives a new driver over that shared folder. Callers dispose it with using.
        /// </summary>
        public static PhoneDriver Start() => new PhoneDriver(DataDir);

        // Signs in with a seed account and returns the screen shown after it.
        public static string SignIn(this PhoneDriver phone, string email, string password = "Obroto123")
        {
            phone.Type("txEmail", email);
            phone.Type("txPassword", password);
            return phone.Tap("btnNext");
        }

        // Whether the app's loading indicator is still up.
        public static bool Loading => ((Acr.UserDialogs.UserDialogsImpl)Acr.UserDialogs.UserDialogs.Instance).IsLoading;
    }
}
