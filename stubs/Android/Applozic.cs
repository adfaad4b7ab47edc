// Stand-in for the Applozic chat SDK (Android binding): connects a user, opens the conversation list, logs out; the
// phone shows each thing it was asked ("chat: ...").
using Android.Content;
using Xamarin.Forms.StandIn;

namespace Com.Applozic.Mobicomkit
{
    public class User
    {
        public string UserId { get; set; }
        public string DisplayName { get; set; }
        public override string ToString() => DisplayName + " (" + UserId + ")";
    }

    public static class Applozic
    {
        public static User LoggedInUser { get; private set; }

        public static void ConnectUser(Context context, User user)
        {
            LoggedInUser = user;
            Host.Log("chat: logged in as " + user);
        }

        public static void LaunchChat(Context context) =>
            Host.Log(LoggedInUser == null ? "chat: not logged in" : "chat: conversations of " + LoggedInUser);

        public static void LogoutUser(Context context)
        {
            Host.Log(LoggedInUser == null ? "chat: not logged in" : "chat: logged out " + LoggedInUser);
            LoggedInUser = null;
        }
    }
}
