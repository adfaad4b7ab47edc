using Xamarin.Forms;

namespace Obroto.Views
{
    /// <summary>
    /// Target of the "Notifications" redirect (MainPage).
    /// </summary>
    public class Notifications : ContentPage
    {
    }
}
