/*
 * Loads message-board entries into a bindable list through a loader delegate fixed at
 * construction: the public constructor uses TherapistManager.MessageBoardList, and
 * MessageBoarAlertViewModel passes MessageBoardNew instead. LoadItemsCommand runs one load at a
 * time and replaces the list only on an OK response; otherwise the old items stay.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.ViewModels
{
    public class MessageBoardViewModel : ObrotoBaseViewModel
    {
        readonly Func<Task<WebServiceResponseResult>> LoadMessages;

        public ObservableRangeCollection<MessageBoardInfoEntity> MessageInfoList { get; set; }
        public Command LoadItemsCommand { get; set; }

        public MessageBoardViewModel(ContentPage page) : this(TherapistManager.MessageBoardList)
        {
        }

        protected MessageBoardViewModel(Func<Task<WebServiceResponseResult>> loadMessages)
        {
            LoadMessages = loadMessages;
            Title = "Message Board";
            MessageInfoList = new ObservableRangeCollection<MessageBoardInfoEntity>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                var responseData = await LoadMessages();
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    MessageInfoList.ReplaceRange(JsonConvert.DeserializeObject<List<MessageBoardInfoEntity>>(responseData.responseData));
                }
            }
            catch (Exception ex)
            {
                // The exception is reported under the runtime type's name, so a failed load in
                // MessageBoarAlertViewModel is labelled with that name.
                SharedUtility.SendExceptionData(GetType().Name + "-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                // Resetting in finally keeps a failed load from blocking every later refresh.
                IsBusy = false;
            }
        }
    }
}
