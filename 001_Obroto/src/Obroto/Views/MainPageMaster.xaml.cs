/*
 * Builds the master side of a master-detail menu. After the XAML loads, the constructor fills the
 * header from values held on App (name, rating, profile photo) and binds the page to a view model
 * whose fixed MenuItems collection feeds the menu list. The list control is exposed through a
 * public field so code outside the page can react to selections. Each MainPageMenuItem carries an
 * id, title, icon, the page type to open and a visibility flag.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageMaster : ContentPage
    {
        /// <summary>
        /// Assigned at the end of the constructor from the XAML list, so it is null until
        /// construction finishes.
        /// </summary>
        public ListView ListView;
        public MainPageMaster()
        {
            // Must run first, because the named controls used below are created here.
            InitializeComponent();
            // Gives the back button on pages pushed over this one an empty title.
            NavigationPage.SetBackButtonTitle(this, "");
            BindingContext = new MainPageMasterViewModel();
            lbUser.Text = App.TherapistName;
            rating.Value = App.RateCount;
            // A null or empty URL leaves the image on whatever source the XAML set; otherwise the
            // string is converted implicitly to an ImageSource.
            if (!string.IsNullOrEmpty(App.ProfilePhotoUrl))
            {
                imgProfile.Source = App.ProfilePhotoUrl;
            }

            ListView = MenuItemsListView;
        }

        /// <summary>
        /// Nested view model; MenuItems is the only property the page relies on.
        /// </summary>
        public class MainPageMasterViewModel : INotifyPropertyChanged
        {
            
            public ObservableCollection<MainPageMenuItem> MenuItems { get; set; }

            public MainPageMasterViewModel()
            {
                // Items appear in array order. Five entries share TargetType PatientList (pending
                // evaluations, active, hospitalized, frequency ending, 30th day), so ListPageId is
                // what tells them apart. Ids come either from PageEnumeration.ListPageId or from
                // literals between 11 and 19. Only Message Board starts with IsVisible true.
                MenuItems = new ObservableCollection<MainPageMenuItem>(new[]
                {
                   new MainPageMenuItem { ListPageId = 11, Icon = "lm_dashboard", Title = "Dashboard",TargetType = typeof(MainPageDetail),IsVisible=false},
                   new MainPageMenuItem { ListPageId = (int)PageEnumeration.ListPageId.NewPatientRequested, Icon = "lm_patient_request", Title = "New Patient Requests",TargetType = typeof(NewPatientRequested),IsVisible=false},
                   new MainPageMenuItem {ListPageId=(int)PageEnumeration.ListPageId.PendingEvaluation, Icon = "lm_pending_evaluation" , Title="Pending Evaluations" ,TargetType=typeof(PatientList),IsVisible=false},
                   new MainPageMenuItem { ListPageId = (int)PageEnumeration.ListPageId.PendingApproval, Icon = "lm_pending_approval", Title = "Pending Approval",TargetType = typeof(PatientInsuranceApprovalList),IsVisible=false},
                   new MainPageMenuItem { ListPageId = (int)PageEnumeration.ListPageId.PatientActive, Icon = "lm_active_patients", Title = "Active Patients",TargetType = typeof(PatientList),IsVisible=false},
                   new MainPageMenuItem { ListPageId = (int)PageEnumeration.ListPageId.PatientHospitalized, Icon = "lm_hospitalized_patients", Title = "Hospitalized Patients",TargetType = typeof(PatientList),IsVisible=false},
                   new MainPageMenuItem { ListPageId = (int)PageEnumeration.ListPageId.PatientFrequencyEnding, Icon = "lm_frequency_ending", Title = "Frequency Ending",TargetType = typeof(PatientList),IsVisible=false},
                   new MainPageMenuItem {ListPageId=(int)PageEnumeration.ListPageId.PatientThirtyDayReEval, Icon= "lm_30th_day" , Title="30th Day",TargetType=typeof(PatientList),IsVisible=false},
                   new MainPageMenuItem {ListPageId=(int)PageEnumeration.ListPageId.SignatureListByWeek, Icon = "lm_confirmed_signatures" , Title="Confirmed Signatures" ,TargetType=typeof(DemoCalendar),IsVisible=false},
                   new MainPageMenuItem { ListPageId = (int)PageEnumeration.ListPageId.WeeklyInvoiceCompleted, Icon = "lm_invoice_report", Title = "Invoice Report",TargetType = typeof(WeeklyInvoiceCompleted),IsVisible=false},
                   new MainPageMenuItem { ListPageId = 14, Icon = "lm_credential_document", Title = "Credentials ",TargetType = typeof(CredentialList),IsVisible=false},
                   new MainPageMenuItem { ListPageId = 19, Icon = "lm_inbox", Title = "Message Board",TargetType = typeof(MessageBoard),IsVisible=true},
                   new MainPageMenuItem { ListPageId = 17, Icon = "lm_confirmed_signatures", Title = "Offline Signatures",TargetType = typeof(OfflineSignatureList),IsVisible=false},
                   new MainPageMenuItem { ListPageId = 13, Icon = "lm_setting", Title = "Settings",TargetType = typeof(Settings),IsVisible=false},
                   new MainPageMenuItem { ListPageId = 16, Icon = "faq", Title = "FAQ",TargetType = typeof(FAQs),IsVisible=false},
                   new MainPageMenuItem { ListPageId = 12, Icon = "lm_logout", Title = "Sign Out",TargetType = typeof(Logout),IsVisible=false},
                });
            }
            

            #region INotifyPropertyChanged Implementation
            public event PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// CallerMemberName fills propertyName with the calling member's name, so setters can
            /// call this without arguments; with no subscribers it returns without raising
            /// anything.
            /// </summary>
            void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                if (PropertyChanged == null)
                    return;

                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }
    }
    /// <summary>
    /// Plain data item describing one menu entry.
    /// </summary>
    public class MainPageMenuItem
    {
        public MainPageMenuItem()
        {
            // Default target; object initializers run after this constructor, so entries that set
            // TargetType replace it.
            TargetType = typeof(MainPageDetail);
        }
        public int ListPageId { get; set; }
        public string Title { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// The type of the page to open for this entry, not an instance of it.
        /// </summary>
        public Type TargetType { get; set; }

        /// <summary>
        /// Not set by the entries above, so it stays null for them.
        /// </summary>
        public ContentPage Page { get; set; }
        public bool IsVisible { get; set; }
    }
}
