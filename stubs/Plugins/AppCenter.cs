// Stand-in for Microsoft.AppCenter.Analytics / .Crashes: the app only imports the namespaces.
namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}
