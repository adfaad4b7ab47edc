/*
 * Edits up to five service-area rows, each made of an address, a zip code and a distance in miles,
 * and saves them all in one call. The constructor starts LoadDataAsync without awaiting it. That
 * fetch copies the first five returned entries into the numbered fields of the public
 * ServiceAreaDetail. ExecuteSaveCommandAsync checks those fields row by row and stops at the first
 * failing check with an error message. It then sends all fifteen values to UpdateServiceArea and
 * pops the page on success. The loading overlay is shown at the start of each operation and hidden
 * in its finally block.
 */
using System;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Obroto.Views;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Obroto.ViewModels
{
    public class ServiceAreaUpdateViewModel : ObrotoBaseViewModel
    {
        ObservableRangeCollection<ServiceAreaInfoEntity> lstServiceArea;
        ServiceAreaDetailEntity serviceAreaDetail;
        ContentPage CallingPage;

        /// <summary>
        /// This property is private; the loaded entries are kept here, and only ServiceAreaDetail
        /// is exposed.
        /// </summary>
        ObservableRangeCollection<ServiceAreaInfoEntity> LstServiceArea
        {
            get { return lstServiceArea; }
            set { SetProperty(ref lstServiceArea, value); }
        }

        public ServiceAreaDetailEntity ServiceAreaDetail
        {
            get { return serviceAreaDetail; }
            set { SetProperty(ref serviceAreaDetail, value); }
        }

        public Command SaveCommand { get; }
        /// <summary>
        /// One service client is shared by the load and the save.
        /// </summary>
        ObrotoServices webService = new ObrotoServices();

        public ServiceAreaUpdateViewModel(ContentPage page)
        {
            Title = "Service Area";

            SaveCommand = new Command(async () => await ExecuteSaveCommandAsync());

            LstServiceArea = new ObservableRangeCollection<ServiceAreaInfoEntity>();
            // This assigns the backing field directly, so SetProperty raises no change notice.
            // LoadDataAsync later fills this object's members in place rather than replacing the
            // object.
            serviceAreaDetail = new ServiceAreaDetailEntity();
            // LoadDataAsync is async void, so the constructor returns before any data arrives. Its
            // failures are handled in its own catch, not here.
            LoadDataAsync();

            // CallingPage is set after the load has started. Only the save path uses it, for the
            // final PopAsync.
            CallingPage = page;
        }

        protected async void LoadDataAsync()
        {
            try
            {
                SharedUtility.ShowLoading("Loading...");
                LstServiceArea.Clear();
                WebServiceResponseResult ResponseResult = await webService.GetServiceAreaDetail(App.TherapistId);

                if (ResponseResult.responseCode == ResponseResultCode.OK)
                {
                    // The response body is parsed straight into the collection type that is added
                    // below.
                    ObservableRangeCollection<ServiceAreaInfoEntity> infoDataList = JsonConvert.DeserializeObject<ObservableRangeCollection<ServiceAreaInfoEntity>>(ResponseResult.responseData);

                    // LstServiceArea was just cleared, so its first entries are exactly the parsed
                    // ones, in order. The loop below reads index i from here as the i-th returned
                    // entry.
                    LstServiceArea.AddRange(infoDataList);

                    for (int serviceAreaIndex = 0; serviceAreaIndex < infoDataList.Count; serviceAreaIndex++)
                    {
                        LstServiceArea.Add(new ServiceAreaInfoEntity());

                        // Indexes 0 to 4 feed the row 1 to 5 fields. Entries past the fifth reach
                        // no field. With fewer than five entries, the remaining rows keep whatever
                        // the new ServiceAreaDetailEntity held.
                        if (serviceAreaIndex == 0)
                        {
                            ServiceAreaDetail.Address1 = LstServiceArea[serviceAreaIndex].TherapistAddress;
                            ServiceAreaDetail.ZipCode1 = LstServiceArea[serviceAreaIndex].TherapistZip;
                            ServiceAreaDetail.DistanceInMiles1 = LstServiceArea[serviceAreaIndex].DistanceInMiles;

                        }
                        if (serviceAreaIndex == 1)
                        {
                            ServiceAreaDetail.Address2 = LstServiceArea[serviceAreaIndex].TherapistAddress;
                            ServiceAreaDetail.ZipCode2 = LstServiceArea[serviceAreaIndex].TherapistZip;
                            ServiceAreaDetail.DistanceInMiles2 = LstServiceArea[serviceAreaIndex].DistanceInMiles;

                        }
                        if (serviceAreaIndex == 2)
                        {
                            ServiceAreaDetail.Address3 = LstServiceArea[serviceAreaIndex].TherapistAddress;
                            ServiceAreaDetail.ZipCode3 = LstServiceArea[serviceAreaIndex].TherapistZip;
                            ServiceAreaDetail.DistanceInMiles3 = LstServiceArea[serviceAreaIndex].DistanceInMiles;

                        }
                        if (serviceAreaIndex == 3)
                        {
                            ServiceAreaDetail.Address4 = LstServiceArea[serviceAreaIndex].TherapistAddress;
                            ServiceAreaDetail.ZipCode4 = LstServiceArea[serviceAreaIndex].TherapistZip;
                            ServiceAreaDetail.DistanceInMiles4 = LstServiceArea[serviceAreaIndex].DistanceInMiles;

                        }
                        if (serviceAreaIndex == 4)
                        {
                            ServiceAreaDetail.Address5 = LstServiceArea[serviceAreaIndex].TherapistAddress;
                            ServiceAreaDetail.ZipCode5 = LstServiceArea[serviceAreaIndex].TherapistZip;
                            ServiceAreaDetail.DistanceInMiles5 = LstServiceArea[serviceAreaIndex].DistanceInMiles;

                        }

                    }
                }

            }
            catch (Exception ex)
            {
                SharedUtility.HideLoading();
                // Only the message is reported. Rows copied before the failure stay in
                // ServiceAreaDetail.
                SharedUtility.SendExceptionData("ServiceAreaUpdateViewModel-LoadData", ex.Message);
            }
            finally
            {
                SharedUtility.HideLoading();
            }

        }

        /// <summary>
        /// Row 1 must be complete. Rows 2 to 5 must each be either all blank or all filled. Any row
        /// with an address needs its zip code and distance to pass Validators.ContainNumber. Rows
        /// are checked in order from 1 to 5, and the first failure hides the overlay, shows its
        /// message and ends the save without calling the server.
        /// </summary>
        async Task ExecuteSaveCommandAsync()
        {
            try
            {
                SharedUtility.ShowLoading("Loading...");

                // Row 1 is mandatory: a null or whitespace value in any of its three fields stops
                // the save.
                if (string.IsNullOrWhiteSpace(ServiceAreaDetail.Address1) || string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode1) || string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles1))
                {
                    SharedUtility.HideLoading();
                    SharedUtility.ShowError("All values for first row required.", 2500);
                    return;
                }

                if (string.IsNullOrWhiteSpace(ServiceAreaDetail.Address1) || string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode1) || string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles1))
                {
                    if (!string.IsNullOrWhiteSpace(ServiceAreaDetail.Address1) || !string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode1) || !string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles1))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("All values for first row required.", 2500);
                        return;

                    }
                }
                
                // The numeric checks run only when the address is filled. The check above already
                // ensures that a filled row 1 also has its zip code and distance.
                if (!string.IsNullOrWhiteSpace(ServiceAreaDetail.Address1))
                {
                    if (!Validators.ContainNumber(ServiceAreaDetail.ZipCode1))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Please Enter Intger Values.", 2500);
                        return;
                    }
                    if (!Validators.ContainNumber(ServiceAreaDetail.DistanceInMiles1))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Please Enter Intger Values.", 2500);
                        return;
                    }
                }


                // Row 2 is optional but all-or-nothing. For example, an address and zip code with
                // a blank distance hit this error, while all three blank pass both this check and
                // the numeric one.
                if (string.IsNullOrWhiteSpace(ServiceAreaDetail.Address2) || string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode2) || string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles2))
                {
                    if (!string.IsNullOrWhiteSpace(ServiceAreaDetail.Address2) || !string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode2) || !string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles2))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("All values for second row required.", 2500);
                        return;
                    }

                }

                // Once row 2 has an address, the all-or-nothing check has already ensured the zip
                // code and distance are present. They are then checked with ContainNumber.
                if (!string.IsNullOrWhiteSpace(ServiceAreaDetail.Address2))
                {
                    if (!Validators.ContainNumber(ServiceAreaDetail.ZipCode2))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Please Enter Intger Values.", 2500);
                        return;
                    }
                    if (!Validators.ContainNumber(ServiceAreaDetail.DistanceInMiles2))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Please Enter Intger Values.", 2500);
                        return;
                    }
                }

                
                // Row 3 follows the same all-or-nothing rule as row 2.
                if (string.IsNullOrWhiteSpace(ServiceAreaDetail.Address3) || string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode3) || string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles3))
                {
                    if (!string.IsNullOrWhiteSpace(ServiceAreaDetail.Address3) || !string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode3) || !string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles3))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("All values for third row required.", 2500);
                        return;
                    }

                }

                if (!string.IsNullOrWhiteSpace(ServiceAreaDetail.Address3))
                {
                    if (!Validators.ContainNumber(ServiceAreaDetail.ZipCode3))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Please Enter Intger Values.", 2500);
                        return;
                    }
                    if (!Validators.ContainNumber(ServiceAreaDetail.DistanceInMiles3))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Please Enter Intger Values.", 2500);
                        return;
                    }
                }

                // Row 4 follows the same all-or-nothing rule.
                if (string.IsNullOrWhiteSpace(ServiceAreaDetail.Address4) || string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode4) || string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles4))
                {
                    if (!string.IsNullOrWhiteSpace(ServiceAreaDetail.Address4) || !string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode4) || !string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles4))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("All values for fourth row required.", 2500);
                        return;
                    }

                }

                if (!string.IsNullOrWhiteSpace(ServiceAreaDetail.Address4))
                {
                    if (!Validators.ContainNumber(ServiceAreaDetail.ZipCode4))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Please Enter Intger Values.", 2500);
                        return;
                    }
                    if (!Validators.ContainNumber(ServiceAreaDetail.DistanceInMiles4))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Please Enter Intger Values.", 2500);
                        return;
                    }
                }

                // Row 5 is the last row checked and follows the same all-or-nothing rule.
                if (string.IsNullOrWhiteSpace(ServiceAreaDetail.Address5) || string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode5) || string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles5))
                {
                    if (!string.IsNullOrWhiteSpace(ServiceAreaDetail.Address5) || !string.IsNullOrWhiteSpace(ServiceAreaDetail.ZipCode5) || !string.IsNullOrWhiteSpace(ServiceAreaDetail.DistanceInMiles5))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("All values for fifth row required.", 2500);
                        return;
                    }

                }

                if (!string.IsNullOrWhiteSpace(ServiceAreaDetail.Address5))
                {
                    if (!Validators.ContainNumber(ServiceAreaDetail.ZipCode5))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Please Enter Intger Values.", 2500);
                        return;
                    }
                    if (!Validators.ContainNumber(ServiceAreaDetail.DistanceInMiles5))
                    {
                        SharedUtility.HideLoading();
                        SharedUtility.ShowError("Please Enter Intger Values.", 2500);
                        return;
                    }
                }


                // All fifteen fields are passed by position in row order. Blank optional rows are
                // sent as they are.
                WebServiceResponseResult resultData = await webService.UpdateServiceArea(ServiceAreaDetail.Address1, ServiceAreaDetail.ZipCode1, ServiceAreaDetail.DistanceInMiles1,
                    ServiceAreaDetail.Address2, ServiceAreaDetail.ZipCode2, ServiceAreaDetail.DistanceInMiles2,
                    ServiceAreaDetail.Address3, ServiceAreaDetail.ZipCode3, ServiceAreaDetail.DistanceInMiles3,
                    ServiceAreaDetail.Address4, ServiceAreaDetail.ZipCode4, ServiceAreaDetail.DistanceInMiles4,
                    ServiceAreaDetail.Address5, ServiceAreaDetail.ZipCode5, ServiceAreaDetail.DistanceInMiles5);

                // On success the method shows a toast, then pops back to the previous page with
                // animation. The finally block calls HideLoading again after the pop.
                if (resultData.responseCode == ResponseResultCode.OK)
                {
                    SharedUtility.HideLoading();
                    SharedUtility.ShowSuccess("Record has been updated successfully.", 2500);
                    await CallingPage.Navigation.PopAsync(true);
                }
                else
                {
                    SharedUtility.HideLoading();
                    // A non-OK body is parsed as ResponseErrorResult and its Message is shown with
                    // a duration of 5000, where the other errors use 2500. If the body cannot be
                    // parsed, the exception goes to the catch, which shows the generic
                    // communication error.
                    SharedUtility.ShowError(JsonConvert.DeserializeObject<ResponseErrorResult>(resultData.responseData).Message, 5000);
                }
            }
            catch (Exception ex)
            {
                // Any thrown error, from the network, from parsing or from navigation, shows the
                // generic message and is reported.
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("ServiceAreaUpdateViewModel-ExecuteSaveCommand", ex.Message);
            }
            finally
            {
                SharedUtility.HideLoading();
            }
        }


    }
}
