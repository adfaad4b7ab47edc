/*
 * Shows a list of frequencies bound to a FrequencyDetailViewModel, which is built fresh each time
 * the page appears, behind a two-second loading overlay, and loaded only if its list is empty. The
 * add and re-evaluate buttons push an AddFrequency page with different flags. Delete passes the
 * tapped button's command parameter to the view model as an id. Both constructors register the
 * page as App.CallingPage and set up the top-right toolbar.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrequencyDetail : ContentPage
    {
        FrequencyDetailViewModel viewModel;
        ContentPage PageToRemove;

        public FrequencyDetail()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            App.CallingPage = this;

            Utility.SharedUtility.ToolbarTopRight(this, true);
        }

        /// <summary>
        /// The given page is removed from the navigation stack the first time this page appears, so
        /// going back skips it.
        /// </summary>
        public FrequencyDetail(ContentPage pageToRemove)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            App.CallingPage = this;

            Utility.SharedUtility.ToolbarTopRight(this, true);
            PageToRemove = pageToRemove;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (PageToRemove != null)
            {
                Navigation.RemovePage(PageToRemove);
                // Clearing the field stops later appearances from trying to remove the same page
                // again.
                PageToRemove = null;
            }
            Utility.SharedUtility.ShowLoading("Loading...");
            // A new view model is created on every appearance, such as returning from
            // AddFrequency, so stale list state is not reused.
            viewModel = new FrequencyDetailViewModel();
            await Task.Delay(2000);
            if (viewModel.LstFrequency.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }

            this.BindingContext = viewModel;
            // Button visibility is copied once here rather than bound, so it only reflects the
            // view model's value at this moment.
            StackButtons.IsVisible = viewModel.ButtonsDisplay;
            Utility.SharedUtility.HideLoading();
        }

        async void ButtonAddFrequency_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AddFrequency("Add Frequency", false, false));
        }

        async void ButtonReEvaluate_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AddFrequency("Re-evaluate", true, true));
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Resetting the selection keeps a tapped row from staying highlighted.
            ItemsListView.SelectedItem = null;
        }

        async void ButtonDelete_Clicked(object sender, EventArgs e)
        {
            try
            {
                var item = sender as Button;
                // A sender that is not a Button yields id 0.
                var id = item != null ? Convert.ToInt32(item.CommandParameter) : 0;
                await viewModel.DeleteFrequency(id, this);
            }
            catch (Exception ex)
            {
                Utility.SharedUtility.SendExceptionData("FrequencyDetail-ButtonDelete_Clicked", "Device Type:" + Device.RuntimePlatform + "<br>" + ex.Message);
            }
        }
    }
}
