/*
 * Hosts the app's master-detail shell, where a menu decides which page fills the detail area. One
 * constructor wraps a supplied page and listens for menu selections. The other builds its own menu
 * page and picks the first detail page from a redirect name. Most menu choices, and both
 * NavigateTo overloads, store the item's ListPageId in App.PatientListPageId, create a fresh
 * instance of its TargetType, wrap it in a NavigationPage and close the menu. Navigation errors in
 * the overloads are reported through SharedUtility.SendExceptionData.
 */
#region using

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Xml.Serialization;
using System.Linq;
using Obroto.Services;
using Obroto.Utility;
using Plugin.Media.Abstractions;
using Plugin.Media;

#endregion

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage
    {
        /// <summary>
        /// Menu page built by the redirect constructor and assigned as Master.
        /// </summary>
        MainPageMaster menuPage;

        public MainPage(Page page = null)
        {
            InitializeComponent();

            // Selecting a menu entry swaps the detail page; see ListView_ItemSelected.
            MasterPage.ListView.ItemSelected += ListView_ItemSelected;

            if (page != null)
            {
                // Wrapping the page in a NavigationPage gives it a navigation bar and its own push
                // stack, and setting IsPresented to false keeps the menu closed so the page shows
                // at once.
                Detail = new NavigationPage(page);
                IsPresented = false;
                page.BackgroundImage = ConstantImages.BackgroundImage;
            }
        }

        public MainPage(string RedirectPageName)
        {
            menuPage = new MainPageMaster();

            NavigationPage.SetHasBackButton(this, false);
            Master = menuPage;
            IsGestureEnabled = true;

            // Names are matched exactly and case-sensitively, so "Add Frequency" and
            // "FrequencyDetail" both open FrequencyDetail. The branches set the bar to #1B264F
            // with white text, except SignatureList, which keeps the default bar colours.
            if (RedirectPageName == "PatientList")
            {
                Detail = new NavigationPage(new PatientList())
                {
                    BarBackgroundColor = Color.FromHex("#1B264F"),
                    BarTextColor = Color.White
                };

            }
            else if (RedirectPageName == "Pending Approval")
            {
                Detail = new NavigationPage(new PatientInsuranceApprovalList())
                {
                    BarBackgroundColor = Color.FromHex("#1B264F"),
                    BarTextColor = Color.White
                };

            }
            else if (RedirectPageName == "SignatureList")
            {
                Detail = new NavigationPage(new SignatureList());

            }
            else if (RedirectPageName == "PatientManualSignatureList")
            {
            }

            else if (RedirectPageName == "PatientDetailView")
            {
                // Reads App.PatientName, so that value must already be set before redirecting with
                // "PatientDetailView".
                Detail = new NavigationPage(new PatientDetailView(App.PatientName))
                {
                    BarBackgroundColor = Color.FromHex("#1B264F"),
                    BarTextColor = Color.White
                };
            }
            else if (RedirectPageName == "FrequencyDetail" || RedirectPageName == "Add Frequency")
            {
                Detail = new NavigationPage(new FrequencyDetail())
                {
                    BarBackgroundColor = Color.FromHex("#1B264F"),
                    BarTextColor = Color.White
                };
            }
            else if (RedirectPageName == "Notifications")
            {
                Detail = new NavigationPage(new Notifications())
                {
                    BarBackgroundColor = Color.FromHex("#1B264F"),
                    BarTextColor = Color.White
                };
            }

            else if (RedirectPageName == "NewPageRequest")
            {
                Detail = new NavigationPage(new NewPatientRequested())
                {
                    BarBackgroundColor = Color.FromHex("#1B264F"),
                    BarTextColor = Color.White
                };
            }
        }

        public void NavigateTo(ContentPage contentPage)
        {
            try
            {
                // Type names are lower-cased on both sides, so the match ignores case. A new
                // instance of the matched TargetType is shown, not the contentPage passed in. When
                // no menu item matches, the detail page stays as it was.
                MainPageMenuItem selectMenu = MenuItemData.MenuItems.AsEnumerable().Where(x => x.TargetType.Name.ToLower() == contentPage.GetType().Name.ToLower()).FirstOrDefault();

                if (selectMenu != null)
                {
                    App.PatientListPageId = selectMenu.ListPageId;
                    var page = (Page)Activator.CreateInstance(selectMenu.TargetType);
                    Detail = new NavigationPage(page);
                    IsPresented = false;
                }
            }
            catch (Exception Ex)
            {
                SharedUtility.SendExceptionData("MainPage-NavigateTo-ContentPage", Ex.ToString());
            }
        }

        public void NavigateTo(MainPageMenuItem menu)
        {
            try
            {
                if (menu == null)
                    return;

                App.PatientListPageId = menu.ListPageId;
                var page = (Page)Activator.CreateInstance(menu.TargetType);
                page.Title = menu.Title;
                Detail = new NavigationPage(page);

                IsPresented = false;
                // Clearing the selection lets the same entry be picked again, since ItemSelected
                // fires only when the selection changes. The null selection this raises is ignored
                // by the handler's null check.
                MasterPage.ListView.SelectedItem = null;
            }
            catch (Exception Ex)
            {
                SharedUtility.SendExceptionData("MainPage-NavigateTo-MainPageMenuItem", Ex.ToString());
            }
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var item = e.SelectedItem as MainPageMenuItem;

                if (item == null)
                    return;

                // Menu id 12 acts as logout: it ends the chat session through the platform service
                // and resets the app's root page instead of opening TargetType.
                if (item.ListPageId==12)
                {
                    DependencyService.Get<IApplozicServices>().ApplozicChatLogout();
                    App.SetMainPage();
                }
                else
                {
                    App.PatientListPageId = item.ListPageId;
                    var page = (Page)Activator.CreateInstance(item.TargetType);
                    page.Title = item.Title;
                    // Unlike the NavigateTo overloads, this path also applies the shared
                    // background image to the new page.
                    page.BackgroundImage = ConstantImages.BackgroundImage;
                    Detail = new NavigationPage(page);
                    IsPresented = false;

                    MasterPage.ListView.SelectedItem = null;
                }

            }
            catch { }

        }
    }
}
