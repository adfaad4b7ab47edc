/*
 * Shows a list of completed weekly timesheets held by a view model and loads them the first time
 * the page appears while the list is empty. The search box filters that list on the device by week
 * date text, and each row's button opens a detail page for its timesheet id. The search box colors
 * differ between Android and iOS.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using Acr.UserDialogs;
using Obroto.Models;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeeklyInvoiceCompleted : ContentPage
    {
        /// <summary>
        /// Built with this page as its argument; its lstTimesheet is the full, unfiltered list that
        /// FilterRecord reads from.
        /// </summary>
        WeeklyInvoiceCompletedViewModel viewModel;

        public WeeklyInvoiceCompleted()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            Utility.SharedUtility.ToolbarTopRight(this, true);

            if (Device.RuntimePlatform == Device.Android)
            {
                txSearch.BackgroundColor = Color.Transparent;
                txSearch.TextColor = Color.White;
                txSearch.PlaceholderColor = Color.LightGray;
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                txSearch.BackgroundColor = Color.White;
                txSearch.TextColor = Color.Black;
                txSearch.PlaceholderColor = Color.LightGray;
            }

            txSearch.Placeholder = "Search for week (from - to)";
            BindingContext = viewModel = new WeeklyInvoiceCompletedViewModel(this);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Loads only while nothing is held, so coming back from the detail page keeps the
            // items already loaded.
            if (viewModel.lstTimesheet.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection lets the same row be tapped again; opening a detail page goes
            // through the row's button instead.
            ItemsListView.SelectedItem = null;
        }

        void txSearch_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            FilterRecord();
        }

        void txSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            FilterRecord();
        }

        void FilterRecord()
        {
            try
            {
                // With an empty list the search does nothing and the list view keeps its current
                // items.
                if (viewModel.lstTimesheet.Count > 0)
                {
                    String strSearch = txSearch.Text;
                    // Matching ignores case and looks for the text anywhere, so "jan" matches a
                    // week text containing "Jan".
                    List<TimesheetListInfoEntity> lstFilteredData = viewModel.lstTimesheet.Where(x => x.WeekDateText.ToLower().Contains(strSearch.ToLower())).ToList();
                    ItemsListView.ItemsSource = lstFilteredData;
                    ItemsListView.EndRefresh();
                }
            }
            catch (Exception ex)
            {
                Obroto.Utility.SharedUtility.SendExceptionData("WeeklyInvoiceCompleted-FilterRecord", ex.Message);
            }
        }

        void ButtonView_Clicked(object sender, EventArgs e)
        {
            var btn = ((Button)sender);
            // The button's CommandParameter holds the timesheet id; Convert.ToInt32 turns a null
            // parameter into 0.
            int intTimesheetId = btn != null ? Convert.ToInt32(btn.CommandParameter) : 0;
            
            Navigation.PushAsync(new WeeklyInvoiceDetail(intTimesheetId));
        }
    }
}
