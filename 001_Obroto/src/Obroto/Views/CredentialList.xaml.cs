/*
 * Shows a page listing credential documents, backed by a view model that is rebuilt each time the
 * page appears. Each row's buttons carry a value in CommandParameter: the upload button reads it
 * as a document id and opens an upload page for the matching entry, while the view button reads it
 * as a URI and opens it outside the app.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obroto.Views {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CredentialList : global::Xamarin.Forms.ContentPage {
        private global::Obroto.ViewModels.CredentialListViewModel _viewModel;
        
        public CredentialList() {
            this.InitializeComponent();
            // Pages pushed from here show a back button with no title text.
            global::Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();

            // A new view model replaces the old one on every appearance, and loading runs only
            // when its list starts empty.
            _viewModel = new global::Obroto.ViewModels.CredentialListViewModel();
            if (_viewModel.DocumentInfoList.Count == 0)
            {
                _viewModel.LoadItemsCommand.Execute(null);
            }
            BindingContext = _viewModel;
        }
        protected void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection means tapped rows are not left highlighted.
            ItemsListView.SelectedItem = null;
        }

        async void ButtonUpload_Clicked(object sender, EventArgs e)
        {
            Button clickedButton = (Button)sender;
            // A null sender gives id 0, and a parameter of "7" gives 7.
            Int32 _documentId = clickedButton != null ? Convert.ToInt32(clickedButton.CommandParameter) : 0;

            // If no entry matches, null is passed on to the upload page.
            var documentInfoEntity = _viewModel.DocumentInfoList.Where(x => x.documentId == _documentId).FirstOrDefault();

            await this.Navigation.PushAsync(new CredentialUpload(documentInfoEntity, false));
        }

        private void ButtonView_Clicked(object sender, EventArgs e)
        {
            Button clickedButton = (Button)sender;
            if (clickedButton != null)
            {
                // A missing or empty parameter does nothing.
                if (!String.IsNullOrEmpty(clickedButton.CommandParameter?.ToString()))
                {
                    Device.OpenUri(new Uri(clickedButton.CommandParameter.ToString()));
                }
                
            }
        }
    }
}
