/*
 * Lists patients awaiting insurance approval and opens a patient's detail or frequency page from
 * it. Each time the page appears, it shows a loading overlay, builds a fresh view model, and binds
 * it. Both row buttons first store the tapped patient's id in App.PatientId, then push the next
 * page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientInsuranceApprovalList : ContentPage
    {
        PatientInsuranceApprovalViewModel viewModel;

        public PatientInsuranceApprovalList()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            SharedUtility.ToolbarTopRight(this, true, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            SharedUtility.ShowLoading("Loading...");
            viewModel = new PatientInsuranceApprovalViewModel(this);
            await System.Threading.Tasks.Task.Delay(2000);
            // After a two-second pause, the load command runs only if the new view model's patient
            // list is still empty.
            if (viewModel.LstPatient.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }
            BindingContext = viewModel;
            SharedUtility.HideLoading();
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection lets a later tap on the same row raise the event again.
            ItemsListView.SelectedItem = null;
        }

        private void btnView_Clicked(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // CommandParameter carries the patient id. If the button is null, the id becomes 0.
            App.PatientId = (btn != null) ? Convert.ToInt32(btn.CommandParameter) : 0;
            string patientName = string.Empty;
            if (viewModel.LstPatient != null && viewModel.LstPatient.Count > 0)
            {
                // The display name is looked up by the id just stored. If the list is empty, the
                // name stays empty.
                patientName = viewModel.LstPatient.Where(x => x.PatientId == App.PatientId).FirstOrDefault().PatientDisplayName;
            }
            Navigation.PushAsync(new PatientDetailView(patientName));
        }

        private void btnUpdateFrequency_Clicked(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            App.PatientId = (btn != null) ? Convert.ToInt32(btn.CommandParameter) : 0;
            Navigation.PushAsync(new AddFrequency("Add Frequency",false,false));
        }
    }
}
