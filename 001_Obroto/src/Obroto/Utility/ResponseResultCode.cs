/*
 * Holds integer status codes, where 200, 302, 304, 404, 406 and 500 are the standard HTTP codes of
 * the same names.
 */
namespace Obroto.Utility
{
    public static class ResponseResultCode
    {
        public const int OK = 200;
        public const int Found = 302;
        public const int NotModified = 304;
        public const int NotFound = 404;
        public const int NotAcceptable = 406;
        public const int InternalServerError = 500;
        public const int InternalServerErrorApp = 501;
    }
}
