using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Geolocator;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using Obroto.ExtensionMethods;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivePatientMapView : ContentPage
    {
        /// <summary>
        /// Chooses the loader in OnAppearing: true only from the parameterless constructor, false
        /// from both to-do constructors.
        /// </summary>
        public bool MapForActivePatient;
        int IsNextWeek;

        // For viewing Active/Pending Patient Map
        public ActivePatientMapView()
        {
            MapForActivePatient = true;

            // The title depends on App.PatientListPageId as read at construction. Any value other
            // than PatientActive gives the pending evaluations title, but LoadData runs in both
            // cases.
            this.Title = (App.PatientListPageId == (int)PageEnumeration.ListPageId.PatientActive ? "Active Patients Map View" : "Pending Evaluations Map View");
        }

        //For viewing todo patient map
        public ActivePatientMapView(bool BindTodo)
        {
            MapForActivePatient = false;

            this.Title = "To Do - This Week";
        }

        public ActivePatientMapView(bool BindTodo, int isNextWeek)
        {
            IsNextWeek = isNextWeek;
            MapForActivePatient = false;

            // Example: isNextWeek 1 gives "To Do - Next Week"; 0, 2 or any other value gives the
            // this-week title.
            this.Title = isNextWeek == 1 ? "To Do - Next Week" : "To Do - This Week";
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Set before either loader is awaited, so App.CallingPage already refers to this page
            // while loading runs.
            App.CallingPage = this;
            // This runs on every appearance, including a return from a page pushed on top, so the
            // data is fetched and the map and legend are rebuilt each time.
            if (MapForActivePatient)
            {
                await LoadData();
            }
            else
                await LoadDataToDo();
        }

        async Task LoadData()
        {
            try
            {
                // Matched by HideLoading at the end of the try and again in the catch, so the
                // dialog closes whether loading succeeds or fails.
                UserDialogs.Instance.ShowLoading("Loading...");
                Grid stackListType = new Grid
                {
                    Padding = new Thickness(4, 0, 4, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                stackListType.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The star widths 3, 36, 3, 20, 3, 35 add up to 100, so each column gets that
                // percentage of the width: narrow color swatches alternate with wider label
                // columns.
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(36, GridUnitType.Star) });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });

                Grid _boxPending = new Grid { BackgroundColor = Color.FromHex("#FF9800") };//Orange
                Grid _boxActive = new Grid { BackgroundColor = Color.FromHex("#4CAF50") }; //Green
                Grid _boxReVal = new Grid { BackgroundColor = Color.FromHex("#2196F3") };
                Label _lblPending = new Label { Text = "Pending Evaluation", FontSize = 10 };
                Label _lblActive = new Label { Text = "Active", FontSize = 10 };
                Label _lblReValueation = new Label { Text = "Pending Approval", FontSize = 10 };
                // Each swatch sits beside its label in row 0: orange beside Pending Evaluation,
                // green beside Active, blue beside Pending Approval.
                stackListType.Children.Add(_boxPending, 0, 0);
                stackListType.Children.Add(_lblPending, 1, 0);
                stackListType.Children.Add(_boxActive, 2, 0);
                stackListType.Children.Add(_lblActive, 3, 0);
                stackListType.Children.Add(_boxReVal, 4, 0);
                stackListType.Children.Add(_lblReValueation, 5, 0);
                
                double currentLat = 0;
                double currentLng = 0;

                List<double> latitudes = new List<double>();
                List<double> longitudes = new List<double>();

                List<PatientActiveMapEntity> PatientMapViewList = new List<PatientActiveMapEntity>();
                ObrotoServices _service = new ObrotoServices();
                WebServiceResponseResult patientListResponse = await _service.GetPatientListForMap(App.TherapistId);

                // For any other response code the list stays empty, and the map then shows only
                // the device position, if one is found.
                if (patientListResponse.responseCode == ResponseResultCode.OK)
                {
                    // Deserialization can return null, for example when the body is a JSON null,
                    // and the null check below allows for that.
                    PatientMapViewList = JsonConvert.DeserializeObject<List<PatientActiveMapEntity>>(patientListResponse.responseData);
                }

                ActivePatientMap map = new ActivePatientMap
                {
                    MapType = MapType.Street,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                List<CustomPin> PatientPinList = new List<CustomPin>();
                if (PatientMapViewList != null)
                {
                    if (PatientMapViewList.Count > 0)
                    {

                        foreach (var pat in PatientMapViewList)
                        {
                            // An empty or null coordinate string becomes 0, which puts the pin at
                            // latitude 0, longitude 0 and stretches the bounding box to include
                            // it. Parsing uses the invariant culture, so the decimal separator is
                            // a period, and text that does not parse throws and ends in the catch
                            // block.
                            double lat = (!string.IsNullOrEmpty(pat.AddressLatitude) ? Convert.ToDouble(pat.AddressLatitude, CultureInfo.InvariantCulture) : 0);
                            double lng = (!string.IsNullOrEmpty(pat.AddressLongitude) ? Convert.ToDouble(pat.AddressLongitude, CultureInfo.InvariantCulture) : 0);

                            CustomPin _customeClient = new CustomPin
                            {
                                Pin = new Pin()
                                {
                                    Type = PinType.Place,
                                    Label = pat.PatientLastFirstName,
                                    Address = pat.PatientFullAddress,
                                    Position = new Position(lat, lng)
                                },
                                Id = "Patient" + pat.PatientId.ToString(),
                                PatientId = pat.PatientId,
                                Phone = pat.PhoneNo,
                                ListType = pat.ListType
                            };

                            PatientPinList.Add(_customeClient);
                        }
                    }
                }
                var locator = CrossGeolocator.Current;
                // Set before the position request; the call below passes a 50-second timeout.
                locator.DesiredAccuracy = 100;

                if (locator.IsGeolocationAvailable && locator.IsGeolocationEnabled)
                {
                    var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(50));
                    if (position != null)
                    {
                        currentLat = position.Latitude;
                        currentLng = position.Longitude;

                        // These coordinates are added here and added again by the pin loop below
                        // through the extra pin. The duplicate does not change the minimum or
                        // maximum.
                        latitudes.Add(position.Latitude);
                        longitudes.Add(position.Longitude);

                        // The device position becomes an extra pin with PatientId 0, Id
                        // "Patient0", an empty label and ListType 0, which sets it apart from
                        // patient pins.
                        PatientPinList.Add(new CustomPin
                        {
                            Pin = new Pin()
                            {
                                Type = PinType.Place,
                                Label = "",
                                Address = "",
                                Position = new Position(currentLat, currentLng)
                            },
                            Id = "Patient0",
                            PatientId = 0,
                            Phone = "",
                            ListType = 0

                        });
                    }
                }

                // map.CustomPins and map.Pins are filled from the same list, so each Pin in
                // map.Pins is the same object as the Pin of its CustomPin.
                map.CustomPins = PatientPinList;

                foreach (CustomPin cpin in PatientPinList)
                {
                    map.Pins.Add(cpin.Pin);
                    latitudes.Add(cpin.Pin.Position.Latitude);
                    longitudes.Add(cpin.Pin.Position.Longitude);
                }

                // DefaultIfEmpty makes Min and Max return 0 for an empty list instead of throwing.
                // In that case the Count check below skips the region move anyway.
                double minLatitude = latitudes.DefaultIfEmpty().Min();
                double minLongitude = longitudes.DefaultIfEmpty().Min();
                double maxLatitude = latitudes.DefaultIfEmpty().Max();
                double maxLongitude = longitudes.DefaultIfEmpty().Max();

                // The midpoint of the bounding box; for example, latitudes 40.0 and 40.4 give
                // 40.2.
                double centerLatitude = (minLatitude + maxLatitude) / 2;
                double centerLongitude = (minLongitude + maxLongitude) / 2;

                // The corner-to-corner distance of the box in miles is used as the radius, not
                // half of it. For example, a 10-mile diagonal gives a 10-mile radius, while 60
                // miles is cut to 25, so distant pins, including any placed at 0,0, can fall
                // outside the view.
                double Distance = DistanceCalculation.GeoCodeCalc.CalcDistance(minLatitude, minLongitude, maxLatitude, maxLongitude, DistanceCalculation.GeoCodeCalcMeasurement.Miles);
                if(Distance>25)
                {
                    Distance = 25;
				}
                // Both values being zero means no position was obtained, or the device is exactly
                // at 0,0, so the view centers on the box. Otherwise it centers on the device,
                // which lies inside the box, so the diagonal radius still reaches roughly every
                // pin, up to the 25-mile cap.
                if (currentLat == 0 && currentLng == 0)
                {

                    currentLat = centerLatitude;
                    currentLng = centerLongitude;
                }
                // With no pins at all, the map keeps its default region.
                if (latitudes.Count > 0)
                map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(currentLat, currentLng), Xamarin.Forms.Maps.Distance.FromMiles(Distance)));

                StackLayout _stackMap = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand

                };

                // The legend goes above the map. Assigning Content replaces whatever the previous
                // appearance built.
                _stackMap.Children.Add(stackListType);
                _stackMap.Children.Add(map);
                Content = _stackMap;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // Also hidden here because an exception skips the HideLoading at the end of the
                // try. The page content is not changed.
                UserDialogs.Instance.HideLoading();
                SharedUtility.SendExceptionData("ActivePatientMap-LoadData", ex.ToString());
			}
        }

        async Task LoadDataToDo()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Loading...");
                Grid stackListType = new Grid
                {
                    Padding = new Thickness(4, 0, 4, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // Two auto-height rows give a legend of two rows and three pairs each. The star
                // widths 3, 33, 3, 33, 3, 25 again add up to 100.
                stackListType.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                stackListType.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                stackListType.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

                Grid _boxReVal = new Grid { BackgroundColor = Color.FromHex("#4CAF50") }; //Green
                Grid _box30thReval = new Grid { BackgroundColor = Color.FromHex("#FF9800") };
                Grid _boxHospitalized = new Grid { BackgroundColor = Color.FromHex("#795548") };// Brown
                Grid _boxPending = new Grid { BackgroundColor = Color.FromHex("#2196F3") };
                Grid _boxFreqEnd = new Grid { BackgroundColor = Color.FromHex("#9C27B0") };//Purple
                Grid _boxResOrderEnd = new Grid { BackgroundColor = Color.FromHex("#FFEB3B") };//Yellow
                Label _lblReValueation = new Label { Text = "Pending Evaluation", FontSize = 10 };
                Label _lbl30thReval = new Label { Text = "30th Re-Eval", FontSize = 10 };
                Label _lblHospitalized = new Label { Text = "Active", FontSize = 10 };
                Label _lblPending = new Label { Text = "Frequency Ending", FontSize = 10 };
                Label _lblFreqEnd = new Label { Text = "Frequency Ended", FontSize = 10 };
                Label _lblVisitReqEnd = new Label { Text = "Hospitalized", FontSize = 10 };
                // Pairs follow the grid cells, not the variable names. Row 0 shows blue beside
                // Pending Evaluation, orange beside 30th Re-Eval and green beside Active. Row 1
                // shows yellow beside Frequency Ending, brown beside Frequency Ended and purple
                // beside Hospitalized.
                stackListType.Children.Add(_boxPending, 0, 0);
                stackListType.Children.Add(_lblReValueation, 1, 0);
                stackListType.Children.Add(_box30thReval, 2, 0);
                stackListType.Children.Add(_lbl30thReval, 3, 0);
                stackListType.Children.Add(_boxReVal, 4, 0);
                stackListType.Children.Add(_lblHospitalized, 5, 0);
                stackListType.Children.Add(_boxResOrderEnd, 0, 1);
                stackListType.Children.Add(_lblPending, 1, 1);
                stackListType.Children.Add(_boxHospitalized, 2, 1);
                stackListType.Children.Add(_lblFreqEnd, 3, 1);
                stackListType.Children.Add(_boxFreqEnd, 4, 1);
                stackListType.Children.Add(_lblVisitReqEnd, 5, 1);

                List<double> latitudes = new List<double>();
                List<double> longitudes = new List<double>();
                // IsNextWeek chooses which week's to-do records are loaded. It is 0 when the
                // single-argument constructor was used.
                var PatientList = await TodoViewModel.LoadViewModel(IsNextWeek);
                ActivePatientMap map = new ActivePatientMap
                {
                    MapType = MapType.Street,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                List<CustomPin> PatientPinList = new List<CustomPin>();
                if (PatientList != null)
                {
                    if (PatientList.Count > 0)
                    {

                        foreach (var pat in PatientList)
                        {
                            // Same parsing rule as in LoadData: missing coordinates become 0, and
                            // text that does not parse ends in the catch block.
                            double lat = (!string.IsNullOrEmpty(pat.AddressLatitude) ? Convert.ToDouble(pat.AddressLatitude, CultureInfo.InvariantCulture) : 0);
                            double lng = (!string.IsNullOrEmpty(pat.AddressLongitude) ? Convert.ToDouble(pat.AddressLongitude, CultureInfo.InvariantCulture) : 0);

                            CustomPin _customeClient = new CustomPin
                            {
                                Pin = new Pin()
                                {
                                    Type = PinType.Place,
                                    Label = pat.PatientDisplayName,
                                    Address = ("SOC: " + DataFormat.ToMMddyyyy(pat.CareStartDate)) + "\n" + pat.PatientAddress,
                                    Position = new Position(lat, lng)
								},
                                Id = "Patient" + pat.PatientId.ToString(),
                                PatientId = pat.PatientId,
                                Phone = pat.PhoneNo,
                                ListType = pat.ListType
                            };

                            PatientPinList.Add(_customeClient);
                        }
                    }
                }

                // Unlike LoadData, no device position is added, so the bounds come from patient
                // pins only.
                map.CustomPins = PatientPinList;

                foreach (CustomPin cpin in PatientPinList)
                {
                    map.Pins.Add(cpin.Pin);
                    latitudes.Add(cpin.Pin.Position.Latitude);
                    longitudes.Add(cpin.Pin.Position.Longitude);
                }

                double minLatitude = latitudes.DefaultIfEmpty().Min();
                double maxLatitude = latitudes.DefaultIfEmpty().Max();
                double minLongitude = longitudes.DefaultIfEmpty().Min();
                double maxLongitude = longitudes.DefaultIfEmpty().Max();

                double centerLatitude = (minLatitude + maxLatitude) / 2;
                double centerLongitude = (minLongitude + maxLongitude) / 2;

                // Same capped corner-to-corner radius as in LoadData; for example, pins 4 miles
                // apart give a 4-mile radius around their midpoint.
                double Distance = DistanceCalculation.GeoCodeCalc.CalcDistance(minLatitude, minLongitude, maxLatitude, maxLongitude, DistanceCalculation.GeoCodeCalcMeasurement.Miles);
                if (Distance > 25)
                {
                    Distance = 25;
                }
                // The view always centers on the bounding-box midpoint, since this mode has no
                // device position; with no pins, the default region stays.
                if (latitudes.Count > 0)
                map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(centerLatitude, centerLongitude), Xamarin.Forms.Maps.Distance.FromMiles(Distance)));


                // Unlike LoadData, the legend and map are wrapped in a ScrollView before being set
                // as Content.
                ScrollView scrollView = new ScrollView();
                StackLayout _stackMap = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand

                };

                _stackMap.Children.Add(stackListType);

                _stackMap.Children.Add(map);

                scrollView.Content = _stackMap;
                Content = scrollView;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // Closes the dialog that the exception left open; the earlier content stays on
                // screen.
                UserDialogs.Instance.HideLoading();
                SharedUtility.SendExceptionData("ActivePatientMap-LoadDataToDo", ex.ToString());
			}
        }
    }
}
