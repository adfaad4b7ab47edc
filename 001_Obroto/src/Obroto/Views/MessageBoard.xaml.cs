/*
 * Shows the message board page and binds it to a view model that is given the page itself. Items
 * load when the page appears, but only while the list is empty, and a selected row is cleared at
 * once so no row stays highlighted.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Views;
using Obroto.ViewModels;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageBoard : ContentPage
    {
        MessageBoardViewModel viewModel;

        public MessageBoard()
        {
            InitializeComponent();

           // An empty title makes pages pushed from here show a back button without text.
           NavigationPage.SetBackButtonTitle(this,"");
            SharedUtility.ToolbarTopRight(this, true);

            BindingContext = viewModel = new MessageBoardViewModel(this);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (viewModel.MessageInfoList.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            ItemsListView.SelectedItem = null;
        }
    }
}
