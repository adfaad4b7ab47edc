/*
 * Browses directories: the view model lists entries, and selecting one replaces the current
 * directory with that entry's text and asks the view model to reload.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileBrowser : ContentPage
    {
        string Directory;
        FileBrowserViewModel viewModel;

        public FileBrowser()
        {
            InitializeComponent();
            BindingContext = viewModel = new FileBrowserViewModel(this);
            Directory = viewModel.Directory;
        }
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing the selection below raises this event again with null, which this check
                // ignores.
                if (e.SelectedItem == null)
                {
                    return;
                }

                // Appending to an empty string converts the selected item to its string form.
                Directory = "";
                Directory += e.SelectedItem;

                ((ListView)sender).SelectedItem = null;

                viewModel.Directory = Directory;
                viewModel.LoadDataAsync();
            }
            catch (Exception Ex)
            {
                SharedUtility.SendExceptionData("FileBrowser-ListView_ItemSelected", "Device Type:" + Device.RuntimePlatform + "<br>" + Ex.Message);
            }
        }
    }
}
