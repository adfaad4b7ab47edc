using Xamarin.Forms;

namespace Obroto.Views
{
    /// <summary>
    /// Target of the patient action "Home Exercises".
    /// </summary>
    public class PatientExerciseList : ContentPage
    {
    }
}
