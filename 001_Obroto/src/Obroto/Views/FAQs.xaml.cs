/*
 * A Xamarin.Forms page that shows FAQ entries held by a view model and lets the user search them,
 * open one in a detail page, or go to an ask-question page. The view model is made once in the
 * constructor and serves as both the binding context and the source that searching filters. Search
 * text matches the question or the answer, ignoring case.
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
    public partial class FAQs : ContentPage
    {
        FAQsViewModel viewModel;

        public FAQs()
        {
            InitializeComponent();

            SharedUtility.ToolbarTopRight(this, true);
            NavigationPage.SetBackButtonTitle(this, "");

            if (Device.RuntimePlatform == Device.Android)
            {
                TxSearch.BackgroundColor = Color.Transparent;
                TxSearch.TextColor = Color.White;
                TxSearch.PlaceholderColor = Color.LightGray;
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                TxSearch.BackgroundColor = Color.White;
                TxSearch.TextColor = Color.Black;
                TxSearch.PlaceholderColor = Color.LightGray;
            }
            TxSearch.Placeholder = "Search for faq's";

            BindingContext = viewModel = new FAQsViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The load command runs only while the list is empty, so coming back from a detail
            // page keeps the loaded entries.
            if (viewModel.LstFAQs.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as FAQsEntity;
            if (item == null)
                return;

            await Navigation.PushAsync(new FAQsDetail(new FAQsDetailViewModel(item)));

            // Clearing the selection lets the same entry be tapped again, because this handler
            // runs only when the selection changes.
            ItemsListView.SelectedItem = null;
        }

        private void TxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.FilterRecord();
        }

        private void TxSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            this.FilterRecord();
        }

        private void FilterRecord()
        {
            if (viewModel.LstFAQs.Count > 0)
            {
                // Null text becomes an empty string, which every question contains, so clearing
                // the box shows all entries again.
                string strSearch = TxSearch.Text ?? "";

                List<FAQsEntity> FilteredList = viewModel.LstFAQs.
                                                            Where(x => x.Question.ToLower().Contains(strSearch.ToLower())
                                                                    || x.Answer.ToLower().Contains(strSearch.ToLower())).ToList();

                // Only the filtered copy is shown, and LstFAQs is left whole, so each later search
                // still filters every entry.
                ItemsListView.ItemsSource = FilteredList;
                ItemsListView.EndRefresh();
            }
        }

        private void ButtonAskQuestion_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AskQuestion());
        }

    }
}
