/*
 * Shows a list of patient alerts. On every appearance the page shows a loading indicator, builds a
 * new view model, loads items when its list is empty, and binds it. Tapping a row or pressing its
 * button stores the patient id in App.PatientId, then RedirectToView looks up that patient's name
 * in the loaded list and opens the detail page.
 */
using Obroto.Models;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientAlertList : ContentPage
    {
        PatientAlertViewModel viewModel;
        public PatientAlertList()
        {
            InitializeComponent();
            
            Utility.SharedUtility.ToolbarTopRight(this, true,false,0);
            NavigationPage.SetBackButtonTitle(this, "");

        }

        protected override async void OnAppearing()
        {
          
            Utility.SharedUtility.ShowLoading("Loading...");
            // Waiting 500 ms before building the view model keeps the loading indicator up for at
            // least that long.
            await System.Threading.Tasks.Task.Delay(500);


            // A new view model replaces the old one on each appearance, so coming back from the
            // detail page loads the list again.
            viewModel = new PatientAlertViewModel(this);
            if (viewModel.LstPatient.Count == 0)
            { 
                    viewModel.LoadItemsCommand.Execute(null);
            };

            BindingContext = viewModel;

            Utility.SharedUtility.HideLoading();
        }        

        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection stops the row from staying highlighted and lets the same row
            // be chosen again.
            ItemsListView.SelectedItem = null;
        }

        void ButtonView_Clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // The button's CommandParameter carries the patient id, so a parameter of "42" sets
            // App.PatientId to 42.
            App.PatientId = (button != null ? Convert.ToInt32(button.CommandParameter) : 0);
            RedirectToView();

        }
        void LbPatientName_Tapped(object sender, ItemTappedEventArgs e)
        {
            var patient = (PatientAlertInfoEntity)e.Item;

            if (patient != null)
            { 
                App.PatientId = patient.PatientId;
                RedirectToView();
            
            }

        }
        void RedirectToView()
        {
         
            var patientName = "";
            // When the list is empty, the detail page gets an empty name.
            if (viewModel.LstPatient != null && viewModel.LstPatient.Count > 0)
                patientName = viewModel.LstPatient
                                    .Where(x => x.PatientId == App.PatientId)
                                    .FirstOrDefault().PatientLastFirstName;
            
           
            Navigation.PushAsync(new PatientDetailView(patientName));
        }
    }
}
