using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obroto.Views
{
    /// <summary>
    /// Target of the patient action "Home Exercises".
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientExerciseList : ContentPage
    {
        public PatientExerciseList()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
