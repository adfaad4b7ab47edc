using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    /// <summary>
    /// To-do patients of this or next week; the map icon shows the same week on the map.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TodoList : ContentPage
    {
        TodoViewModel viewModel;

        public TodoList()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            BindingContext = viewModel = new TodoViewModel();
            SetToolbar();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The list reloads on every appearance, so coming back from a patient's details
            // refreshes the week last chosen.
            viewModel.LoadItemsCommand.Execute(null);
        }

        void SetToolbar()
        {
            // SetToolbar runs again on every week change, so the items of the last call are
            // removed before ToolbarTopRight is called for the new week.
            ToolbarItems.Clear();
            SharedUtility.ToolbarTopRight(this, false, true, viewModel.IsNextWeek);
            // Any value other than 1 gives the this-week title.
            viewModel.Title = viewModel.IsNextWeek == 1 ? "To Do - Next Week" : "To Do - This Week";
        }

        void ButtonThisWeek_Clicked(object sender, EventArgs e)
        {
            viewModel.IsNextWeek = 0;
            SetToolbar();
            viewModel.LoadItemsCommand.Execute(null);
        }

        void ButtonNextWeek_Clicked(object sender, EventArgs e)
        {
            viewModel.IsNextWeek = 1;
            SetToolbar();
            viewModel.LoadItemsCommand.Execute(null);
        }

        async void ItemsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var todoPatient = e.Item as TodoPatientInfoEntity;
            // The selection is cleared before the null check, so no tapped row stays highlighted.
            ItemsListView.SelectedItem = null;
            if (todoPatient != null)
            {
                // The id is passed through App rather than to the page, so it must be set before
                // the push.
                App.PatientId = todoPatient.PatientId;
                await Navigation.PushAsync(new PatientDetailView(todoPatient.PatientDisplayName));
            }
        }
    }
}
