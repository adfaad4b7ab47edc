// Stand-in for the Android start of Acr.UserDialogs and Rg.Plugins.Popup: the calls that the main activity makes
// before it loads the app.
using Android.App;
using Android.Content;
using Android.OS;
using Rg.Plugins.Popup.Services;

namespace Acr.UserDialogs
{
    public static class UserDialogsAndroid
    {
        extension(UserDialogs)
        {
            // The dialogs of the activity: until it is given, UserDialogs.Instance has none to show.
            public static void Init(Activity activity) => UserDialogs.Instance = new UserDialogsImpl();
        }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // The activity's popup stack, empty.
        public static void Init(Context context, Bundle bundle) => PopupNavigation.Instance = new PopupNavigation();
    }
}
