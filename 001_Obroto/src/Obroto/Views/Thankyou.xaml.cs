/*
 * Shows a message page whose title and two detail lines come from the caller, over the shared
 * background image. Its button logs the user out through SharedUtility rather than navigating
 * back.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
  
    public partial class Thankyou : ContentPage
	{
		public ThankYouViewModel MsgList;

        public Thankyou(string MessageTitle,string MessageDetail1,string MessageDetail2)
		{
			InitializeComponent ();
			this.BackgroundImage = ConstantImages.BackgroundImage;

           lbTitle.Text = MessageTitle;
            lbMessageDetail1.Text = MessageDetail1;
            lbMessageDetail2.Text = MessageDetail2;

        }

        void ButtonLoginClicked(object sender, EventArgs e)
        {
            // Logout is the only action this page takes, and it does not pop itself first.
            SharedUtility.Logout();
        }
    }

    /// <summary>
    /// Holds the same three texts that the page constructor takes; the page reads its labels from
    /// the constructor arguments, not from this type.
    /// </summary>
    public class ThankYouViewModel
    {
        public string MessageTitle { get; set; }
        public string MessageDetail1 { get; set; }
        public string MessageDetail2 { get; set; }
    }
}
