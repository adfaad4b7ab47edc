using System;

namespace Obroto.Utility
{
    /// <summary>
    /// Web API addresses (from the environment: OBROTO_WEBSERVICE_URL, OBROTO_WEBURI_PATH) and app version.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// This is read on every access. An unset variable gives an empty string rather than null,
        /// so concatenating URLs does not throw.
        /// </summary>
        public static string WebServiceUrl => Environment.GetEnvironmentVariable("OBROTO_WEBSERVICE_URL") ?? "";
        public static string WebURIPath => Environment.GetEnvironmentVariable("OBROTO_WEBURI_PATH") ?? "";
        /// <summary>
        /// The trailing " - " is kept so text can be appended straight after the version.
        /// </summary>
        public const string WebVersion = "Obroto V57 - ";
    }

    public static class ConstantImages
    {
        public const string BackgroundImage = "background.png";
    }
}
