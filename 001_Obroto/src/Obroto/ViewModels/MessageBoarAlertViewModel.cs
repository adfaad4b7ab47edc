using Obroto.Services;

namespace Obroto.ViewModels
{
    /// <summary>
    /// Messages not yet viewed, for the MessageBoardAlert popup.
    /// </summary>
    public class MessageBoarAlertViewModel : MessageBoardViewModel
    {
        public MessageBoarAlertViewModel() : base(TherapistManager.MessageBoardNew)
        {
        }
    }
}
