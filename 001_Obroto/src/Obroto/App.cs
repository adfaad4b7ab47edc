/*
 * Starts the app on the Login page inside a NavigationPage. The signed-in session and values
 * passed between pages are kept as static properties that any page can read or set. The local
 * database is opened on the first read of Database and reused after that. SetMainPage swaps the
 * whole navigation stack for a fresh Login page.
 */
using System;
using System.IO;
using Obroto.Services;
using Obroto.Views;
using Xamarin.Forms;

namespace Obroto
{
    /// <summary>
    /// The application: shows Login in a NavigationPage and holds the signed-in session (static, read with x:Static).
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Null until Database is first read; after that the same instance is returned for the life
        /// of the process.
        /// </summary>
        static ObrotoDatabase database;

        /// <summary>
        /// Session values are static, so they survive page changes and are shared by the whole
        /// process; nothing here clears them on sign-out.
        /// </summary>
        public static int ClientId { get; set; }
        public static int TherapistId { get; set; }
        public static long PatientId { get; set; }
        public static bool UserType { get; set; }
        public static string UserName { get; set; }
        public static string UserPassword { get; set; }
        public static string TherapistName { get; set; }
        public static string Directory { get; set; }
        public static string DeviceId { get; set; }
        public static string ProfilePhotoUrl { get; set; }
        public static int PackageTypeId { get; set; }
        public static int RateCount { get; set; }
        public static int PatientListPageId { get; set; }
        public static int CurrentPatientTherapistId { get; set; }
        public static string PatientName { get; set; }
        public static string CareStartDate { get; set; }
        public static int PatientStatus { get; set; }
        public static string SignatureActionType { get; set; }
        public static string SignatureType { get; set; }
        public static string SignatureDate { get; set; }
        public static bool SignatureSaved { get; set; }
        public static ContentPage CallingPage { get; set; }
        public static double CurrentLatitude { get; set; }
        public static double CurrentLongitude { get; set; }
        public static string LocationErrorComment { get; set; }
        public static DateTime? CalStartDate { get; set; }
        public static DateTime? CalEndDate { get; set; }
        public static string BrowseFilename { get; set; }
        public static string BrowseFilepath { get; set; }
        public static long BrowseFilelength { get; set; }
        public static string FileType { get; set; }
        public static byte[] ImageData { get; set; }
        public static byte[] ProfilePhotoByte { get; set; }

        public static ObrotoDatabase Database
        {
            get
            {
                // The first read resolves the path to LocalApplicationData/Obroto/obroto.db3. The
                // ObrotoDatabase constructor creates the folder and the tables and waits for them,
                // so this first read blocks until that work is done.
                if (database == null)
                {
                    var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    database = new ObrotoDatabase(Path.Combine(folder, "Obroto", "obroto.db3"));
                }
                return database;
            }
        }

        public App()
        {
            // Set before Login is built, so the LoginPageBackgroundColor key already exists if
            // Login looks it up while it is being constructed.
            Resources = new ResourceDictionary { { "LoginPageBackgroundColor", Color.FromHex("#228B22") } };
            MainPage = new NavigationPage(new Login());
        }

        /// <summary>
        /// Signs out: back to the Login page.
        /// </summary>
        public static void SetMainPage()
        {
            // A new NavigationPage drops the previous page stack, so Back cannot return to
            // signed-in pages; the static session values are left as they were.
            Current.MainPage = new NavigationPage(new Login());
        }
    }
}
