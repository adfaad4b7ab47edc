using Xamarin.Forms;

namespace Obroto.Views
{
    /// <summary>
    /// Target of the patient action "Home Exercises", which is never offered; nothing says what it shows.
    /// </summary>
    public class PatientExerciseList : ContentPage
    {
    }
}
