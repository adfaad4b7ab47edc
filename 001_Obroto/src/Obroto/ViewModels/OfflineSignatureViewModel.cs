/*
 * Lists the signatures stored in the local App.Database, oldest first, in LstOfflineSignature.
 * When the page was opened as the logged-in variant, BindOfflineSignatureList also requests the
 * timesheet submit day over the network, or shows a connectivity alert when offline. Each stored
 * record is then copied into a display entity. The date text appears only on the first row of each
 * day, which gives one date heading per group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Obroto.Services;
using Obroto.Utility;
using System.IO;
using Obroto.Models;
using Obroto.Helpers;
using Obroto.Views;

using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.Text;


namespace Obroto.ViewModels
{
    public class OfflineSignatureViewModel : ObrotoBaseViewModel
    {
        public ObservableRangeCollection<LDSignatureDisplayEntity> LstOfflineSignature { get; set; }
        public Command LoadItemsCommand { get; set; }
        ContentPage CallingPage { get; set; }
        /// <summary>
        /// Set from the constructor. When true, the load contacts the timesheet service before it
        /// builds the list.
        /// </summary>
        bool IsLoggedInPage = false;

        public OfflineSignatureViewModel(ContentPage _callingPage, bool isLoggedInPage = false)
        {
            CallingPage = _callingPage;
            IsLoggedInPage = isLoggedInPage;
            Title = "Offline Signatures";
            LstOfflineSignature = new ObservableRangeCollection<LDSignatureDisplayEntity>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// for execute command to refresh
        /// </summary>
        private async Task ExecuteLoadItemsCommand()
        {
            await BindOfflineSignatureList();
        }
        private Stream GenerateStreamFromString(string s)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(s));
        }
        public async Task BindOfflineSignatureList()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                string timesheetSubmitDaywithCount = string.Empty;
                string SignatureDate = "";

                ObservableRangeCollection<LDSignatureDisplayEntity> InfoDataList = new ObservableRangeCollection<LDSignatureDisplayEntity>();

                // If the database returns null, the bound list is replaced with an empty one.
                List<LDSignatureEntity> offlineSignatureList = await App.Database.GetSignatureList();

                if (offlineSignatureList != null)
                {
                    if (IsLoggedInPage)
                    {
                        // When offline, the user is alerted, but the list below is still built
                        // from local data.
                        if (DependencyService.Get<ICheckInternet>().CheckInternetConnection())
                        {
                            SharedUtility.ShowLoading("Loading...");
                            var resTimesheetSubmitDay = await TimesheetManager.TimesheetSubmitDay();
                            if (resTimesheetSubmitDay.responseCode == ResponseResultCode.OK)
                            {
                                // The payload is a JSON string. It stays empty when the response
                                // code is not OK.
                                timesheetSubmitDaywithCount = JsonConvert.DeserializeObject<string>(resTimesheetSubmitDay.responseData);
                            }
                            SharedUtility.HideLoading();

                            int startDayOfWeek = 0;
                            int countDayOfWeek = 0;
                            int noOfDays = 0;

                            var strDays = string.Empty;
                            if (!string.IsNullOrEmpty(timesheetSubmitDaywithCount))
                            {
                                // The text is split on commas: the first part names a weekday and
                                // the second is read as an integer. A missing or non-numeric
                                // second part throws, and the catch below handles it.
                                var strDataAry = timesheetSubmitDaywithCount.Split(',');
                                strDays = strDataAry[0];
                                countDayOfWeek = Convert.ToInt32(strDataAry[1]);

                            }
                            switch (strDays)
                            {
                                case "Sunday": startDayOfWeek = 1;
                                    break;
                                case "Monday": startDayOfWeek = 2;
                                    break;
                                case "Tuesday": startDayOfWeek = 3;
                                    break;
                                case "Wednesday": startDayOfWeek = 4;
                                    break;
                                case "Thursday": startDayOfWeek = 5;
                                    break;
                                case "Friday": startDayOfWeek = 6;
                                    break;
                                case "Saturday": startDayOfWeek = 7;
                                    break;
                            }
                            if (countDayOfWeek > startDayOfWeek)
                            {
                                noOfDays = (countDayOfWeek - 1);
                            }
                            else
                            {
                                noOfDays = 6 + countDayOfWeek;
                            }
                            DateTime startDate = System.DateTime.Now.AddDays(-noOfDays).Date;
                            DateTime endDate = System.DateTime.Now.Date;

                            var resFrequency = offlineSignatureList.Where(x => x.SignatureDate.Date >= startDate && x.SignatureDate.Date <= endDate);

                        }
                        else
                        {
                            // The alert is awaited, so the list is built only after the user
                            // dismisses it.
                            await CallingPage.DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                        }
                    }


                    // Sorting by SignatureDate puts same-day signatures next to each other, which
                    // the per-day heading logic below relies on.
                    var orderofflineSignatureList = offlineSignatureList.OrderBy(x => x.SignatureDate);


                    foreach (var item in orderofflineSignatureList)
                    {
                        var _LDSignatureDisplayEntity = new LDSignatureDisplayEntity()
                        {
                            SignatureId = item.SignatureId,
                            FirstName = item.FirstName,
                            LastName = item.LastName,
                            SignatureFile = item.SignatureFile,
                            SignatureTypeAction = item.SignatureTypeAction,
                            SignatureDateText = item.SignatureDate.ToString("MM/dd/yyyy")
                        };
                        // SignatureDate holds the last date text that was shown. A row on the same
                        // day as the previous one gets empty date text. For example, records on
                        // days A, A and B show the date on the first and third rows only.
                        if (SignatureDate == _LDSignatureDisplayEntity.SignatureDateText)
                        {
                            _LDSignatureDisplayEntity.SignatureDateText = "";
                        }
                        else
                        {
                            SignatureDate = _LDSignatureDisplayEntity.SignatureDateText;
                        }

                        InfoDataList.Add(_LDSignatureDisplayEntity);

                    }
                }
                // The rows are swapped in with one range replacement after all of them are built,
                // so the bound view updates once.
                LstOfflineSignature.ReplaceRange(InfoDataList);
            }
            catch (Exception ex)
            {
                // The loading indicator is hidden here in case the exception was thrown between
                // ShowLoading and HideLoading.
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("OfflineSignatureViewModel-ExecuteLoadItemsCommand", ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
