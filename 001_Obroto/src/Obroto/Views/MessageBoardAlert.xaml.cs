/*
 * Shows a popup that lists messages from its own view model, whose load command runs during
 * construction when the list is empty. The collection is handed straight to the list view as its
 * item source rather than through a binding context. Closing first awaits
 * TherapistManager.MessageBoardViewedUpdate and only then pops the popup with animation.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Obroto.ViewModels;
using Obroto.Models;
using Obroto.Services;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageBoardAlert : PopupPage
    {

        private MessageBoarAlertViewModel _viewModel;
        /// <summary>
        /// Set only by the second constructor; the parameterless one leaves it null.
        /// </summary>
        private ContentPage pageReferrer;

        public MessageBoardAlert()
        {
            InitializeComponent();
            _viewModel = new MessageBoarAlertViewModel();

            if (_viewModel.MessageInfoList.Count == 0)
            {
                _viewModel.LoadItemsCommand.Execute(null);
            }

            listView.ItemsSource = _viewModel.MessageInfoList;   
        }

        public MessageBoardAlert(ContentPage _pageReferrer)
        {
            InitializeComponent();
            _viewModel = new MessageBoarAlertViewModel();

            if (_viewModel.MessageInfoList.Count == 0)
            {
                _viewModel.LoadItemsCommand.Execute(null);
            }

            listView.ItemsSource = _viewModel.MessageInfoList;
            pageReferrer = _pageReferrer;
        }


        async void OnClose(object sender, EventArgs e)
        {
            await TherapistManager.MessageBoardViewedUpdate();
            await Navigation.PopPopupAsync(true);
        }
    }
}
