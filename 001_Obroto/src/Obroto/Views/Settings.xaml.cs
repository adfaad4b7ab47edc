/*
 * The settings page. Each of its four buttons pushes a new instance of one page (profile, service
 * area, passcode, password change) onto the navigation stack. The constructor blanks the
 * back-button title that the pages pushed from here show, and adds the shared top-right toolbar.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : ContentPage
    {
        public Settings()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            SharedUtility.ToolbarTopRight(this, true);
        }

        async void ButtonProfile_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Profile());
        }

        async void ButtonServiceArea_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ServiceArea());
        }

        async void ButtonPinLogin_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PasscodeAddUpdate());
        }

        async void ButtonChangePassword_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePassword());
        }
    }
}
