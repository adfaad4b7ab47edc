/*
 * Holds a text and description pair as an Item; both start as empty strings rather than null and
 * are assigned through the inherited SetProperty helper.
 */
using Obroto.Helpers;

namespace Obroto.Models
{
    public class Item : BaseDataObject
    {
        string text = string.Empty;

        public string Text
        {
            get { return text; }
            set { SetProperty(ref text, value); }
        }

        string description = string.Empty;

        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }
    }
}
