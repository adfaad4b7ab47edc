/*
 * Loads the FAQ list for a page. LoadItemsCommand runs ExecuteLoadItemsCommand, which fetches the
 * FAQ data through FaqManager, deserializes the JSON payload and swaps it into LstFAQs in a single
 * range replacement. The IsBusy flag from ObrotoBaseViewModel keeps refreshes from overlapping.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Xamarin.Forms;

using Newtonsoft.Json;

using Obroto.Services;
using Obroto.Utility;
using Obroto.Models;
using Obroto.Helpers;
using Obroto.Views;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace Obroto.ViewModels
{
    public class FAQsViewModel : ObrotoBaseViewModel
    {
        public ObservableRangeCollection<FAQsEntity> LstFAQs { get; set; }
        public Command LoadItemsCommand { get; set; }

        public FAQsViewModel()
        {
            Title = "FAQ";
            LstFAQs = new ObservableRangeCollection<FAQsEntity>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// for execute command to refresh
        /// </summary>
        private async Task ExecuteLoadItemsCommand()
        {
            // A refresh that starts while another is still running returns at once. It is not
            // queued.
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                // The list is emptied before the request. A non-OK response or an exception
                // therefore leaves it empty instead of still showing the previous entries.
                LstFAQs.Clear();
                ObservableRangeCollection<FAQsEntity> InfoDataList = new ObservableRangeCollection<FAQsEntity>();

                var res = await FaqManager.FaqList();
                if (res.responseCode == ResponseResultCode.OK)
                {
                    InfoDataList = JsonConvert.DeserializeObject<ObservableRangeCollection<FAQsEntity>>(res.responseData);
                }
                // On a non-OK response, InfoDataList is still the empty collection created above.
                LstFAQs.ReplaceRange(InfoDataList);
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("FAQsViewModel-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                // This is reset in finally, so an exception cannot leave the page stuck busy.
                IsBusy = false;
            }
        }
    }
}
