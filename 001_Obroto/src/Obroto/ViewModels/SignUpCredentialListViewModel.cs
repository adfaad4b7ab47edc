/*
 * Loads the sign-up credential documents into a bindable list titled "Credential Uploads".
 * LoadItemsCommand runs the load, and IsBusy makes overlapping runs return at once.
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
    public class SignUpCredentialListViewModel : ObrotoBaseViewModel
    {
        public ObservableRangeCollection<DocumentInfoEntity> DocumentInfoList { get; set; }
        public Command LoadItemsCommand { get; set; }

        public SignUpCredentialListViewModel()
        {
            Title = "Credential Uploads";
            DocumentInfoList = new ObservableRangeCollection<DocumentInfoEntity>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// Clears the list before calling SignUpDocumentList, so a non-OK reply or an exception
        /// leaves it empty. On OK, ReplaceRange fills it in one step, and IsBusy is released in
        /// finally.
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                DocumentInfoList.Clear();
                List<DocumentInfoEntity> _listDocumentInfo = new List<DocumentInfoEntity>();
                var responseData = await TherapistManager.SignUpDocumentList();
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    _listDocumentInfo = JsonConvert.DeserializeObject<List<DocumentInfoEntity>>(responseData.responseData);
                    DocumentInfoList.ReplaceRange(_listDocumentInfo);
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("SignUpCredentialListViewModel-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
