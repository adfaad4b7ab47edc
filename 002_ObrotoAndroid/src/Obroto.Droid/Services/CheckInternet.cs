/*
 * Reports a connection only when Android has an active network that is connected; with no active
 * network it reports none.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Obroto.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Obroto.Droid.Services.CheckInternet))]
namespace Obroto.Droid.Services
{
    public class CheckInternet : ICheckInternet
    {
        public bool CheckInternetConnection()
        {
            var manager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            return manager.ActiveNetworkInfo != null && manager.ActiveNetworkInfo.IsConnected;
        }
    }
}
