/*
 * Holds the title and the signature date, copied once from App.SignatureDate at construction, for
 * the manual signature upload page.
 */
using Xamarin.Forms;
using Obroto.Utility;

namespace Obroto.ViewModels
{
    public class PatientManualSignatureAddUpdateViewModel : ObrotoBaseViewModel
    {
        ContentPage CallingPage;
        public PatientManualSignatureAddUpdateViewModel(ContentPage _CallingPage)
        {

            Title = "Manual Signature Upload";
            CallingPage = _CallingPage;
            SignatureDate = App.SignatureDate;
        }

        public string SignatureDate { get; set; }
    }
}
