using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Utility;

namespace Obroto.Views
{
    /// <summary>
    /// Target of the "Notifications" push redirect (MainPage).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Notifications : ContentPage
    {
        public Notifications()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            SharedUtility.ToolbarTopRight(this, true);
        }
    }
}
