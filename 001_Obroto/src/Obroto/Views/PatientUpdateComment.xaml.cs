/*
 * A Xamarin.Forms page that loads its XAML, sets its toolbar, then binds a view model built from
 * the page and the given comment type.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Utility;
using Obroto.ViewModels;

namespace Obroto.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientUpdateComment : ContentPage
	{
		public PatientUpdateComment(int commentType)
		{
			InitializeComponent();
		    SharedUtility.ToolbarTopRight(this, true, false);
            BindingContext =new PatientUpdateCommentViewModel(this, commentType);
        }
	    
        private void edtComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on each text change in the editor to hold its text to at most 400 characters.
            Validators.ValidateMaxLength(sender as Editor, 400);
        }
    }
}
