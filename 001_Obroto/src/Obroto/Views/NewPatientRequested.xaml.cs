/*
 * Lists patient requests in a searchable list and opens a detail page for the one tapped. Each
 * time the page appears it binds a new PatientRequestViewModel and runs its load command when that
 * model's list is empty. Typing in the search box or pressing its search button narrows the list.
 * Tapping an address label passes its text to the shared map helper.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewPatientRequested : ContentPage
    {
        PatientRequestViewModel viewModel;

        public NewPatientRequested()
        {
            InitializeComponent();


            // An empty title here sets the back button text on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
            Utility.SharedUtility.ToolbarTopRight(this, true);

            if (Device.RuntimePlatform == Device.Android)
            {
                this.TxSearch.BackgroundColor = Color.Transparent;
                this.TxSearch.TextColor = Color.White;
                this.TxSearch.PlaceholderColor = Color.LightGray;
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                this.TxSearch.BackgroundColor = Color.White;
                this.TxSearch.TextColor = Color.Black;
                this.TxSearch.PlaceholderColor = Color.LightGray;
            }

            this.TxSearch.Placeholder = "Search for patients             ";
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new view model is built on every appearance, so any filter shown before is
            // replaced by fresh bindings.
            this.BindingContext = viewModel = new PatientRequestViewModel();

            if (viewModel.LstNewPatientRequest.Count == 0)
                viewModel.LoadItemsCommand.Execute(null);
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as PatientRequestEntity;
            if (item == null)
                return;

            await this.Navigation.PushAsync(new NewPatientRequestDetail(new PatientRequestDetailViewModel(item)));

            // Manually deselect item.
            ItemsListView.SelectedItem = null;
        }

        private void TxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterRecord();
        }

        private void TxSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            FilterRecord();
        }

        private void FilterRecord()
        {
            try
            {
                // When the list is empty, the ItemsSource is left as it was.
                if (viewModel.LstNewPatientRequest.Count > 0)
                {
                    var strSearch = TxSearch.Text;

                    // The match is a case-insensitive substring test: "SMI" matches an entry whose
                    // text contains "smith". Empty text matches every entry. Null text throws
                    // here, and the catch below reports it.
                    var filteredList = (from x in viewModel.LstNewPatientRequest
                             where
                                 (x.PatientLastFirstNameWithPatientNo.ToLower().Contains(strSearch.ToLower()))
                             select x).ToList();


                    ItemsListView.ItemsSource = filteredList;
                    ItemsListView.EndRefresh();
                }
            }
            catch (Exception ex)
            {
                Utility.SharedUtility.SendExceptionData("NewPatientRequested-FilterRecord", ex.Message);
            }
        }

        void lbAddress_Tapped(object sender, System.EventArgs e)
        {
            var lbAddress = (Label)sender;
            if (lbAddress != null)
            {
                Utility.SharedUtility.OpenMap(lbAddress.Text);
            }
        }
    }
}
