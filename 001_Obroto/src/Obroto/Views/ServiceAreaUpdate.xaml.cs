/*
 * Xamarin.Forms page that loads its compiled XAML, sets up its toolbar through a shared helper,
 * then binds to a view model that receives the page itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceAreaUpdate : ContentPage
    {
        public ServiceAreaUpdate()
        {
            InitializeComponent();
            Utility.SharedUtility.ToolbarTopRight(this, true, false, 0);
            // Runs after InitializeComponent, so the view model gets a page whose XAML elements
            // already exist.
            this.BindingContext = new ViewModels.ServiceAreaUpdateViewModel(this);
        }
    }
}
