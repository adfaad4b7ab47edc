/*
 * Shows the missed-visit list. Each time the page appears, it shows a loading indicator, creates a
 * new view model and waits briefly. It runs the load command only when that model's list is empty,
 * then binds the page and hides the indicator. Tapping a row only clears the selection.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.ViewModels;
using Obroto.Utility;
using Obroto.Models;
using Obroto.Services;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissedVisitReport : ContentPage
    {

        #region Fields 
        MissedVisitViewModel viewModel;

        #endregion

        public MissedVisitReport()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            SharedUtility.ToolbarTopRight(this);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            SharedUtility.ShowLoading("Loading...");
            // A new view model is built on every appearance, so nothing from an earlier visit to
            // the page is kept.
            viewModel = new MissedVisitViewModel();
            await Task.Delay(500);

            if (viewModel.LstMissedVisit.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }

            // The binding is set only after the load command has been started.
            this.BindingContext = viewModel;
            SharedUtility.HideLoading();
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection removes the highlight and lets the same row be tapped again.
            ItemsListMissedView.SelectedItem = null;
        }

        
    }
}
