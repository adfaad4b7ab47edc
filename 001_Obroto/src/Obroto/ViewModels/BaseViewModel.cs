/*
 * Base for the view models: busy and title properties that raise change notifications through
 * SetProperty, plus DataStore, which is resolved from DependencyService on every read.
 */
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Xamarin.Forms;

namespace Obroto.ViewModels
{
    public class ObrotoBaseViewModel : ObservableObject
    {
        public IDataStore<Item> DataStore => DependencyService.Get<IDataStore<Item>>();

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }
    }
}
