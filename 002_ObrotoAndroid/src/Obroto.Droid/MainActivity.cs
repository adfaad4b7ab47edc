/*
 * The launcher activity. It starts Xamarin.Forms, then the dialog, popup and maps libraries with
 * this activity, and only then loads the shared App, whose pages rely on all of them.
 */
using Acr.UserDialogs;
using Android.App;
using Android.OS;

namespace Obroto.Droid
{
    [Activity(Label = "Obroto", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            UserDialogs.Init(this);
            Rg.Plugins.Popup.Popup.Init(this, savedInstanceState);
            Xamarin.FormsMaps.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
