/*
 * Dashboard page that, each time it appears, binds to a new DashboardViewModel, shows a
 * message-board popup and an offline-signature banner when the view model's checks return true,
 * and sends tapped alert labels to a popup or a pushed list page.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;

using Acr.UserDialogs;

using ImageCircle.Forms.Plugin.Abstractions;

using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

using SignaturePad.Forms;

using Telerik.XamarinForms.Input;

using Obroto.Utility;
using Obroto.ViewModels;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageDetail : ContentPage
    {
        public MainPageDetail()
        {
            InitializeComponent();
            
            NavigationPage.SetBackButtonTitle(this, "");
            SharedUtility.ToolbarTopRight(this, true, false, 0);
        }
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Hidden on every appearance, so the banner shows only when the current
                // offline-signature check passes.
                StackOfflineAlert.IsVisible = false;;

                var DashboardInfoData = new DashboardViewModel();
                // A new view model for each appearance, so the bindings never keep data from an
                // earlier visit.
                BindingContext = DashboardInfoData;

                if(await DashboardInfoData.MessageBoardCountAsync())
                {
                    // Opened only when the message-board check returns true.
                    var page = new MessageBoardAlert(this);
                    await this.Navigation.PushPopupAsync(page);
                }

                if (await DashboardInfoData.OfflineSignatureCountAsync())
                {
                    StackOfflineAlert.IsVisible = true;
                }

                await Task.Delay(1000);
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is reported under this tag and swallowed, so the
                // page still shows.
                SharedUtility.SendExceptionData("MainPageDetail-OnAppearing", ex.ToString());
            }
        }

        async void LabelCredentialAlert_Tapped(object sender, EventArgs e)
        {
            // Credential alerts open as a popup over this page, while the other two alerts push
            // full pages.
            var page = new DocumentExpiredAlertList(this);
            await Navigation.PushPopupAsync(page);
        }
        
        async void LabelAlert_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PatientAlertList());
        }

        async void LabelOfflineAlert_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new OfflineSignatureList());
        }
    }
}
