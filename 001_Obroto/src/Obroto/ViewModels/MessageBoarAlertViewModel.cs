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
    /// <summary>
    /// Messages not yet viewed, for the MessageBoardAlert popup.
    /// </summary>
    public class MessageBoarAlertViewModel : ObrotoBaseViewModel
    {
        public ObservableRangeCollection<MessageBoardInfoEntity> MessageInfoList { get; set; }
        public Command LoadItemsCommand { get; set; }

        public MessageBoarAlertViewModel()
        {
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
                var responseData = await TherapistManager.MessageBoardNew();
                if (responseData.responseCode == 200)
                {
                    MessageInfoList.ReplaceRange(JsonConvert.DeserializeObject<List<MessageBoardInfoEntity>>(responseData.responseData));
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("MessageBoarAlertViewModel-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
