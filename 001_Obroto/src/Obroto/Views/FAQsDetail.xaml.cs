/*
 * Shows one FAQ entry: the caller supplies the view model, which gets the page title and becomes
 * the binding source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAQsDetail : ContentPage
    {
        FAQsDetailViewModel viewModel;
        public FAQsDetail(FAQsDetailViewModel vModel)
        {          
            try
            {
                InitializeComponent();
                vModel.Title = "FAQ Detail";
                BindingContext = viewModel = vModel;
            }
            catch (System.Exception Ex)
            {
                // Setup failures are reported rather than thrown, so the page still opens,
                // possibly unbound.
                SharedUtility.SendExceptionData("FAQsDetail", Ex.Message);
            }
        }
    }
}
