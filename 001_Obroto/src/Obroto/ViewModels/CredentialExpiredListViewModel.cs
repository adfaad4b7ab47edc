/*
 * Loads the therapist's expired credential documents into a bindable list, with the "Expired
 * Credentials" title. LoadItemsCommand runs the load, and the IsBusy guard makes overlapping runs
 * return at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.ViewModels
{
    public class CredentialExpiredListViewModel : ObrotoBaseViewModel
    {
        public ObservableRangeCollection<DocumentExpiryInfoEntity> DocumentInfoList { get; set; }
        public Command LoadItemsCommand { get; set; }

        public CredentialExpiredListViewModel()
        {
            Title = "Expired Credentials";
            DocumentInfoList = new ObservableRangeCollection<DocumentExpiryInfoEntity>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// The list is cleared before the request, so a non-OK reply or an exception leaves it
        /// empty. ReplaceRange swaps in the parsed items in one step. Only the exception message is
        /// reported.
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                DocumentInfoList.Clear();
                List<DocumentExpiryInfoEntity> _listDocumentInfo = new List<DocumentExpiryInfoEntity>();
                var responseData = await TherapistManager.DocumentExpiredList();
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    _listDocumentInfo = JsonConvert.DeserializeObject<List<DocumentExpiryInfoEntity>>(responseData.responseData);
                    DocumentInfoList.ReplaceRange(_listDocumentInfo);
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("CredentialExpiredListViewModel-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
