/*
 * Loads the dashboard summary into Dashboard when the view model is created. It also offers two
 * checks, for recent offline signatures and new message-board items, that return whether an alert
 * is due. TapGestureCommand passes a tapped item's number on to SharedUtility.SetAndRedirect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.ViewModels
{
    public class DashboardViewModel : ObrotoBaseViewModel
    {
        DashboardItem _dashboard;
        public DashboardItem Dashboard { get { return _dashboard; } set { SetProperty(ref _dashboard, value); } }

        public ICommand TapGestureCommand { get; }

        public DashboardViewModel()
        {
            // Set before LoadData, which runs without being awaited. LoadData clears the flag in
            // finally once the request ends.
            this.IsBusy = true;
            this.Title = "Dashboard";
            LoadData();
            TapGestureCommand = new Command(NavigateToDetail);
        }

        /// <summary>
        /// Puts a placeholder with a zero expired count in place first, so bindings have an object
        /// before the reply. An OK reply replaces it; any other outcome keeps the placeholder.
        /// </summary>
        public async void LoadData()
        {
            Dashboard = new DashboardItem()
            {
                TherapistDocumentExpiredCount = 0
            };

            try
            {
                var responseData = await TherapistManager.GetDashboardSummary();
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    Dashboard = JsonConvert.DeserializeObject<DashboardItem>(responseData.responseData);
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("DashboardViewModel-LoadData", ex.Message);
            }
            finally
            {
                this.IsBusy = false;
            }
        }


        /// <summary>
        /// Returns true when the local database holds any signature dated from ten days ago through
        /// today, inclusive. The check compares dates only, so times are ignored. A null list gives
        /// false.
        /// </summary>
        public async Task<bool> OfflineSignatureCountAsync()
        {
            bool ShowOfflineAlert = false;
            var ldSignatureList = await App.Database.GetSignatureList();
            if (ldSignatureList != null)
            {
                DateTime endDate = DateTime.Now.Date;
                DateTime startDate = DateTime.Now.AddDays(-10).Date;
                ldSignatureList = ldSignatureList.Where(x => x.SignatureDate.Date >= startDate && x.SignatureDate.Date <= endDate).ToList();
                if (ldSignatureList.Count > 0)
                {
                    ShowOfflineAlert = true;
                }
            }
            return ShowOfflineAlert;
        }

        /// <summary>
        /// Returns true only for an OK reply holding at least one item. Exceptions are not caught
        /// here and reach the caller.
        /// </summary>
        public async Task<bool> MessageBoardCountAsync()
        {
            bool ShowMessageBoardAlert = false;
            var responseData = await TherapistManager.MessageBoardNew();
            if (responseData.responseCode == ResponseResultCode.OK)
            {
                var lstMessageBoard = JsonConvert.DeserializeObject<List<MessageBoardInfoEntity>>(responseData.responseData);
                if (lstMessageBoard.Count > 0)
                {
                    ShowMessageBoardAlert = true;
                }
            }
            return ShowMessageBoardAlert;
        }

        /// <summary>
        /// The tap parameter is converted to an int for SetAndRedirect. A failed conversion is only
        /// logged.
        /// </summary>
        void NavigateToDetail(object objParameter)
        {
            try
            {
                SharedUtility.SetAndRedirect(Convert.ToInt32(objParameter));
            }
            catch (Exception ex)
            {

                SharedUtility.SendExceptionData("DashboardViewModel-NavigateToDetail", ex.Message);
            }
        }

    }
}
