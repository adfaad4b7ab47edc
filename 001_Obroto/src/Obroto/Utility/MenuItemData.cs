using System.Collections.Generic;
using System.Linq;
using Obroto.Views;

namespace Obroto.Utility
{
    /// <summary>
    /// The side menu (the table of MainPageMaster) and the patient-list title taken from it.
    /// </summary>
    public static class MenuItemData
    {
        /// <summary>
        /// This builds a new view model on every read, so the list is rebuilt on each access.
        /// </summary>
        public static IList<MainPageMenuItem> MenuItems => new MainPageMaster.MainPageMasterViewModel().MenuItems;
    }

    public static class PageTitlePatient
    {
        public static string ListPage()
        {
            // Falls back to "Patients" when no menu item has the current page id.
            return MenuItemData.MenuItems.FirstOrDefault(m => m.ListPageId == App.PatientListPageId)?.Title ?? "Patients";
        }
    }
}
