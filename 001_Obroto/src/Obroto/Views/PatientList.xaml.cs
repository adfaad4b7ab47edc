/*
 * Lists patients on a page whose variant comes from App.PatientListPageId. The constructor styles
 * the search box for each platform and decides whether the map and week-range buttons show. Each
 * appearance builds a fresh PatientViewModel, loads it when empty and binds it. Search text
 * narrows the list view's items source without touching LstPatient. Tapping a name or a view
 * button stores the id in App.PatientId, which RedirectToView reads to push the detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientList : ContentPage
    {
        /// <summary>
        /// Stays null until OnAppearing first runs; FilterRecord, ButtonWeekRange_Clicked and
        /// RedirectToView all read it.
        /// </summary>
        PatientViewModel viewModel;
        public PatientList()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            SharedUtility.ToolbarTopRight(this, true, false, 0);
            TxSearch.PlaceholderColor = Color.LightGray;
            if (Device.RuntimePlatform == Device.Android)
            {
                TxSearch.BackgroundColor = Color.Transparent;
                TxSearch.TextColor = Color.White;
            }
            else if(Device.RuntimePlatform == Device.iOS)
            {
                TxSearch.BackgroundColor = Color.White;
                TxSearch.TextColor = Color.Black;
            }
            TxSearch.Placeholder = "Search for patients             ";
            // The map button shows only for the active-patient and pending-evaluation lists.
            ButtonMapView.IsVisible = (App.PatientListPageId == (int)PageEnumeration.ListPageId.PatientActive || App.PatientListPageId == (int)PageEnumeration.ListPageId.PendingEvaluation);
            ButtonWeekRange.IsVisible = false;
            // The week range is shown only for the frequency-ending and thirty-day re-evaluation
            // lists; every other list keeps it hidden.
            if(App.PatientListPageId == (int)PageEnumeration.ListPageId.PatientFrequencyEnding || App.PatientListPageId == (int)PageEnumeration.ListPageId.PatientThirtyDayReEval)
            {
                ButtonWeekRange.IsVisible = true;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            SharedUtility.ShowLoading("Loading...");
            // A new view model on every appearance means returning from a pushed page replaces the
            // previous data and binding.
            viewModel = new PatientViewModel(this);
            // Waits 500 ms with the loader shown before checking the count; LoadItemsCommand runs
            // only when LstPatient is still empty.
            await System.Threading.Tasks.Task.Delay(500);
            if (viewModel.LstPatient.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }

            BindingContext = viewModel;

            // The button label takes the selected week only when weeks exist and this list type
            // shows the button.
            if (viewModel.LstTimesheetWeek.Count > 0)
            {
                if (App.PatientListPageId == (int)PageEnumeration.ListPageId.PatientFrequencyEnding || App.PatientListPageId == (int)PageEnumeration.ListPageId.PatientThirtyDayReEval)
                {
                    ButtonWeekRange.Text = viewModel.SelectedWeekDate.DisplayDate;
                }
            }

            SharedUtility.HideLoading();
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection straight away leaves no row highlighted, so the same row can
            // be chosen again.
            ItemsListView.SelectedItem = null;
        }

        private void ButtonMapView_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new ActivePatientMapView());
        }

        void TxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterRecord();
        }

        void TxSearch_SearchButtonPressed(object sender, System.EventArgs e)
        {
            FilterRecord();
        }

        private async void ButtonWeekRange_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                var lstWeekDates = new List<string>();
                
                if (viewModel.LstTimesheetWeek.Count > 0)
                {
                    foreach (var objWeek in viewModel.LstTimesheetWeek)
                    {
                        lstWeekDates.Add(objWeek.DisplayDate);
                    }
                }
                // Each week's DisplayDate becomes an option; the cancel choice returns "CANCEL"
                // and dismissal may return null, both filtered out below.
                string actionText = await DisplayActionSheet("", "CANCEL", null, lstWeekDates.ToArray());

                if (!string.IsNullOrEmpty(actionText) && actionText != "CANCEL")
                {
                    ButtonWeekRange.Text = actionText;
                    // FirstOrDefault takes the first week with a matching DisplayDate, so
                    // duplicate labels resolve to the earliest entry.
                    viewModel.SelectedWeekDate = viewModel.LstTimesheetWeek.Where(x => x.DisplayDate == actionText).FirstOrDefault();
                    SharedUtility.ShowLoading("Loading...");
                    await viewModel.BindPatientList();
                    SharedUtility.HideLoading();
                }
            }
            catch (Exception ex)
            {
                // Hiding the loader here keeps a failed reload from leaving it on screen.
                SharedUtility.HideLoading();
                SharedUtility.ShowError("Communication error, please try after some time.", 2500);
                SharedUtility.SendExceptionData("PatientList-ButtonWeekRange_Clicked", ex.Message);
            }

        }

        private void ButtonView_Clicked(object sender, System.EventArgs e)
        {
            var btn = (Button)sender;
            // The button's CommandParameter carries the patient id, converted to int.
            App.PatientId = btn != null ? System.Convert.ToInt32(btn.CommandParameter) : 0;
            RedirectToView();
        }

        private void LbPatientName_Tapped(object sender, ItemTappedEventArgs e)
        {
            var objPatient = (PatientInfoEntity)e.Item;
            if (objPatient != null)
            {
                App.PatientId = objPatient.PatientId;
                RedirectToView();
            }
        }

        private void FilterRecord()
        {
            try
            {
                // With no patients loaded the list keeps its current source untouched.
                if (viewModel.LstPatient.Count > 0)
                {
                    var strSearch = TxSearch.Text;
                    // Case-insensitive substring match: typing "SMI" keeps entries containing
                    // "smi", and cleared text matches every patient because Contains("") is true.
                    var lstFilteredData = viewModel.LstPatient.Where(x => x.PatientLastFirstAndSystemNo.ToLower().Contains(strSearch.ToLower())).ToList();
                    ItemsListView.ItemsSource = lstFilteredData;
                    ItemsListView.EndRefresh();
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("PatientList-FilterRecord", ex.Message);
            }
        }

        private void RedirectToView()
        {
            var patientName = string.Empty;

            if (viewModel.LstPatient != null && viewModel.LstPatient.Count > 0)
            {
                // The name is looked up by App.PatientId in the full LstPatient rather than the
                // filtered list; with no patients it stays empty.
                patientName = viewModel.LstPatient.Where(x => x.PatientId == App.PatientId).FirstOrDefault().PatientLastFirstName;
            }
            
            Navigation.PushAsync(new PatientDetailView(patientName));
        }

    }
}
