/*
 * Connects the therapist to the chat, using App.TherapistId as the user id and App.TherapistName
 * as the display name. It opens the conversation list and logs out, each time with
 * MainApplication's activity in front.
 */
using Com.Applozic.Mobicomkit;
using Obroto.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Obroto.Droid.Services.ApplozicServices))]
namespace Obroto.Droid.Services
{
    /// <summary>
    /// The chat (Applozic): the signed-in therapist is the chat user.
    /// </summary>
    public class ApplozicServices : IApplozicServices
    {
        public void ApplozicChatLogin()
        {
            Applozic.ConnectUser(MainApplication.CurrentContextActivity, new User { UserId = App.TherapistId.ToString(), DisplayName = App.TherapistName });
        }

        public void ApplozicLaunchChat()
        {
            // Connects first when no chat user is logged in, or when another id is, so the chat
            // that opens is the current therapist's.
            if (Applozic.LoggedInUser?.UserId != App.TherapistId.ToString())
            {
                ApplozicChatLogin();
            }
            Applozic.LaunchChat(MainApplication.CurrentContextActivity);
        }

        public void ApplozicChatLogout()
        {
            Applozic.LogoutUser(MainApplication.CurrentContextActivity);
        }
    }
}
