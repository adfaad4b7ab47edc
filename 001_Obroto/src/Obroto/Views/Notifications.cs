using Xamarin.Forms;

namespace Obroto.Views
{
    /// <summary>
    /// Target of the "Notifications" redirect (MainPage); nothing opens it and nothing says what it shows.
    /// </summary>
    public class Notifications : ContentPage
    {
    }
}
