/*
 * Loads the therapist's service areas from the web service and draws them on a newly built map
 * each time the page appears. OnAppearing runs Layout, which checks connectivity and fetches the
 * area list into the ServiceAreaDetails field. Layout then places one pin and one circle for each
 * of the first five entries at most, and swaps the new map into slMap. When there is nothing to
 * draw, lbMessage is shown instead. The Update handler opens ServiceAreaUpdate, and coming back
 * from it raises OnAppearing again, so the map is rebuilt from fresh data.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Obroto.Services;
using Obroto.Utility;
using Xamarin.Forms.Xaml;
using Obroto.ExtensionMethods;
using Obroto.Models;
using Obroto.Helpers;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceArea : ContentPage
    {
        /// <summary>
        /// Holds the list from the last successful fetch. It is reassigned only on an OK response,
        /// so after an offline or failed call Layout draws the previously loaded areas, or shows
        /// lbMessage if none were ever loaded.
        /// </summary>
        public ObservableRangeCollection<ServiceAreaInfoEntity> ServiceAreaDetails;
        public ServiceArea()
        {
            try
            {
                InitializeComponent();
                // An empty back-button title makes pages pushed from here show a back button
                // without text.
                NavigationPage.SetBackButtonTitle(this, "");
                SharedUtility.ToolbarTopRight(this, true);
            }
            catch (Exception ex)
            {
                // Constructor failures are reported and swallowed, so the page can still be
                // created with its setup only partly done.
                SharedUtility.SendExceptionData("ServiceArea-ServiceArea", ex.Message);
            }
        }
        /// <summary>
        /// Runs on every appearance, including the return from ServiceAreaUpdate, so the displayed
        /// areas are reloaded each time.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await Layout();
        }
        public async Task Layout()
        {
            try
            {
                // Hidden first so a message left visible by an earlier run is cleared. The
                // branches below show it again only when no areas are available.
                lbMessage.IsVisible = false;
                // When offline, the fetch is skipped but the code still goes on to the drawing
                // step with whatever ServiceAreaDetails already holds.
                var check = DependencyService.Get<ICheckInternet>().CheckInternetConnection();
                if (check)
                {
                    ObrotoServices obrotoServices = new ObrotoServices();
                    // App.TherapistId selects whose areas are fetched. A non-OK code deserializes
                    // responseData as an error object and shows its Message.
                    WebServiceResponseResult webresult = await obrotoServices.GetServiceAreaDetail(App.TherapistId);
                    if (webresult.responseCode == ResponseResultCode.OK)
                        ServiceAreaDetails = JsonConvert.DeserializeObject<ObservableRangeCollection<ServiceAreaInfoEntity>>(webresult.responseData);
                    else
                        SharedUtility.ShowError(JsonConvert.DeserializeObject<ResponseErrorResult>(webresult.responseData).Message);
                }
                else
                {
                    await DisplayAlert("Alert", "Please check your internet connection.", "Ok");
                }
                // A new map is built on each call and replaces the old one in slMap, so pins and
                // circles from earlier runs are not carried over.
                var map = new CustomMap()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    MapType= MapType.Street
                };
                #region Getting Location Cordinates
                if (ServiceAreaDetails != null)
                {
                    if (ServiceAreaDetails.Count > 0)
                    {
                        if (ServiceAreaDetails.Count > 0)
                        {
                            // Each of the entries at index 0 to 4 has its own block that fills a
                            // fixed slot, Circle through Circle5. Entries after the fifth are not
                            // drawn.
                            var position = new Position(Convert.ToDouble(ServiceAreaDetails[0].AddressLatitude), Convert.ToDouble(ServiceAreaDetails[0].AddressLongitude));
                            var pin = new Pin
                            {
                                Type = PinType.Place,
                                Position = position,
                                Label = "",
                                Address = ServiceAreaDetails[0].TherapistAddress
                            };
                            // DistanceInMiles is converted at 1609.34 metres per mile. For
                            // example, 3 miles gives a radius of 4828.02.
                            map.Circle = new CustomCircle
                            {
                                Position = position,
                                Radius = Convert.ToDouble(ServiceAreaDetails[0].DistanceInMiles) * 1609.34,
                            };
                            map.Pins.Add(pin);
                            // Each block recentres the map on its own entry with a 4-mile span, so
                            // the final view is centred on the last area drawn. For example, it is
                            // the third area when three are returned.
                            map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(4)));
                        }
                        if (ServiceAreaDetails.Count > 1)
                        {
                            var position = new Position(Convert.ToDouble(ServiceAreaDetails[1].AddressLatitude), Convert.ToDouble(ServiceAreaDetails[1].AddressLongitude));
                            var pin = new Pin
                            {
                                Type = PinType.Place,
                                Position = position,
                                Label ="",
                                Address = ServiceAreaDetails[1].TherapistAddress
                            };
                            map.Circle2 = new CustomCircle
                            {
                                Position = position,
                                Radius = Convert.ToDouble(ServiceAreaDetails[1].DistanceInMiles) * 1609.34,
                            };
                            map.Pins.Add(pin);
                            map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(4)));
                        }
                        if (ServiceAreaDetails.Count > 2)
                        {
                            var position = new Position(Convert.ToDouble(ServiceAreaDetails[2].AddressLatitude), Convert.ToDouble(ServiceAreaDetails[2].AddressLongitude));
                            var pin = new Pin
                            {
                                Type = PinType.Place,
                                Position = position,
                                Label = "",
                                Address = ServiceAreaDetails[2].TherapistAddress
                            };
                            map.Circle3 = new CustomCircle
                            {
                                Position = position,
                                Radius = Convert.ToDouble(ServiceAreaDetails[2].DistanceInMiles) * 1609.34,
                            };
                            map.Pins.Add(pin);
                            map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(4)));
                        }
                        if (ServiceAreaDetails.Count > 3)
                        {
                            var position = new Position(Convert.ToDouble(ServiceAreaDetails[3].AddressLatitude), Convert.ToDouble(ServiceAreaDetails[3].AddressLongitude));
                            var pin = new Pin
                            {
                                Type = PinType.Place,
                                Position = position,
                                Label = "",
                                Address = ServiceAreaDetails[3].TherapistAddress
                            };
                            map.Circle4 = new CustomCircle
                            {
                                Position = position,
                                Radius = Convert.ToDouble(ServiceAreaDetails[3].DistanceInMiles) * 1609.34,
                            };
                            map.Pins.Add(pin);
                            map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(4)));
                        }
                        if (ServiceAreaDetails.Count > 4)
                        {
                            var position = new Position(Convert.ToDouble(ServiceAreaDetails[4].AddressLatitude), Convert.ToDouble(ServiceAreaDetails[4].AddressLongitude));
                            var pin = new Pin
                            {
                                Type = PinType.Place,
                                Position = position,
                                Label = "",
                                Address = ServiceAreaDetails[4].TherapistAddress
                            };
                            map.Circle5 = new CustomCircle
                            {
                                Position = position,
                                Radius = Convert.ToDouble(ServiceAreaDetails[4].DistanceInMiles) * 1609.34,
                            };
                            map.Pins.Add(pin);
                            map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(4)));
                        }
                        map.IsDrawnDone = false;
                        // Clearing first keeps slMap holding a single map after repeated
                        // appearances.
                        slMap.Children.Clear();
                        slMap.Children.Add(map);
                    }
                    else
                        lbMessage.IsVisible = true;
                }
                else
                    lbMessage.IsVisible = true;
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception during the fetch, parsing or drawing stops Layout and is only
                // reported. slMap keeps what it showed before, because it is cleared only after
                // every pin and circle has been built.
                SharedUtility.SendExceptionData("ServiceArea-Layout", ex.Message);
            }
        }
        /// <summary>
        /// Records this page in App.CallingPage and then pushes ServiceAreaUpdate. The push is not
        /// awaited.
        /// </summary>
        private void Update_Clicked(object sender, EventArgs e)
        {
            App.CallingPage = this;
            Navigation.PushAsync(new ServiceAreaUpdate());
        }
    }
}
