/*
 * Shows a popup listing the expired documents held by a new view model, asking it to load items
 * when its list starts empty. Update closes the popup and then opens CredentialList through the
 * page passed to the second constructor; Close only closes the popup.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Obroto.ViewModels;

namespace Obroto.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentExpiredAlertList : PopupPage
	{
        private CredentialExpiredListViewModel _viewModel;
        ContentPage pageReferrer;
        public DocumentExpiredAlertList ()
		{
			InitializeComponent();

            _viewModel = new CredentialExpiredListViewModel();
            // Loading runs only when the fresh view model's list holds no items.
            if (_viewModel.DocumentInfoList.Count == 0)
            {
                _viewModel.LoadItemsCommand.Execute(null);
            }

            listView.ItemsSource = _viewModel.DocumentInfoList;
        }
        public DocumentExpiredAlertList(ContentPage _pageReferrer)
        {
            InitializeComponent();
            _viewModel = new CredentialExpiredListViewModel();
            if (_viewModel.DocumentInfoList.Count == 0)
            {
                _viewModel.LoadItemsCommand.Execute(null);
            }
            listView.ItemsSource = _viewModel.DocumentInfoList;
            pageReferrer = _pageReferrer;
        }
        async void OnUpdate(object sender, EventArgs e)
        {
            // The popup is closed first and then the push is awaited, so the two steps run in that
            // order.
            await Navigation.PopPopupAsync(true);
            await pageReferrer.Navigation.PushAsync(new CredentialList());
        }
        async void OnClose(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync(true);
        }
    }
}
