/*
 * Holds one FAQ entry, which may be null by default, for a detail page with a fixed title.
 */
using Obroto.Models;

namespace Obroto.ViewModels
{
    public class FAQsDetailViewModel : ObrotoBaseViewModel
    {
        public FAQsEntity FAQsDetail { get; set; }

        public FAQsDetailViewModel(FAQsEntity fAQsDetail = null)
        {
               Title = "FAQ Detail";
               FAQsDetail = fAQsDetail;
        }
    }
}
