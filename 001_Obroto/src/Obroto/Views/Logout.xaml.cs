using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obroto.Views
{
    /// <summary>
    /// Menu target of "Sign Out"; MainPage signs out itself when that item is chosen.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Logout : ContentPage
    {
        public Logout()
        {
            InitializeComponent();
        }
    }
}
