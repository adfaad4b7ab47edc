/*
 * Shows one week's confirmed signatures from SignatureListByWeekViewModel, which also holds the
 * weeks to choose from and does the delete. The list loads when the page appears with nothing in
 * it, and reloads when a week is picked from an action sheet. The week button's text always
 * follows the chosen week's display text.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    /// <summary>
    /// The therapist's confirmed signatures of a chosen week, with delete.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatureListByWeek : ContentPage
    {
        SignatureListByWeekViewModel viewModel;

        public SignatureListByWeek()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            SharedUtility.ToolbarTopRight(this, true);
            BindingContext = viewModel = new SignatureListByWeekViewModel(this);
            // The ?. leaves the button blank when the view model starts with no week chosen.
            ButtonWeekRange.Text = viewModel.SelectedWeekDate?.DisplayDate;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The list loads only while it is empty, so returning from another page keeps the list
            // and week. A week with no signatures is asked for again on every appearance.
            if (viewModel.LstSignature.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection stops rows staying highlighted and lets the same row be
            // tapped again.
            ItemsListView.SelectedItem = null;
        }

        async void ButtonWeekRange_Clicked(object sender, EventArgs e)
        {
            try
            {
                string actionText = await DisplayActionSheet("", "CANCEL", null, viewModel.LstTimesheetWeek.Select(x => x.DisplayDate).ToArray());
                // Choosing cancel, or getting an empty answer, leaves the week and the list
                // unchanged.
                if (!string.IsNullOrEmpty(actionText) && actionText != "CANCEL")
                {
                    ButtonWeekRange.Text = actionText;
                    // The week is found by its display text, so of two weeks with the same text
                    // the first wins, and no match gives null.
                    viewModel.SelectedWeekDate = viewModel.LstTimesheetWeek.Where(x => x.DisplayDate == actionText).FirstOrDefault();
                    SharedUtility.ShowLoading("Loading...");
                    await viewModel.BindSignatureList();
                    SharedUtility.HideLoading();
                }
            }
            catch (Exception ex)
            {
                // The overlay is hidden here too, so a failed load does not leave it on screen.
                SharedUtility.HideLoading();
                SharedUtility.SendExceptionData("SignatureListByWeek-ButtonWeekRange_Clicked", ex.Message);
            }
        }

        async void ButtonDelete_Clicked(object sender, EventArgs e)
        {
            // The row's signature id arrives as the button's CommandParameter.
            int signatureId = Convert.ToInt32(((Button)sender).CommandParameter);
            await viewModel.DeleteSignature(signatureId, this);
            SharedUtility.HideLoading();    // DeleteSignature shows the loading but does not hide it
        }
    }
}
