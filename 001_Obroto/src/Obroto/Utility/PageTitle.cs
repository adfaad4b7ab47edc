/*
 * Holds fixed page title texts for the FAQ list and its detail page.
 */
namespace Obroto.Utility
{
    public static class PageTitle
    {
        public const string FAQ = "FAQ";
        public const string FAQDetail = "FAQ Detail";
    }
}
