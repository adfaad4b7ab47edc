/*
 * Checks form input with regex and character tests, formats ten-digit phone numbers in the dashed
 * form that Phone accepts, and shortens Entry or Editor text to a maximum length by assigning the
 * shorter string back.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Obroto.Utility
{
    /// <summary>
    /// Input checks of the forms.
    /// </summary>
    public static class Validators
    {
        public static bool Email(string email)
        {
            // Needs a run of characters that are neither spaces nor @, then a single @, then a dot
            // after it with text on both sides; text with no dot after the @ fails.
            return !string.IsNullOrWhiteSpace(email) && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static bool Phone(string phone)
        {
            return !string.IsNullOrWhiteSpace(phone) && Regex.IsMatch(phone.Trim(), @"^\d{3}-\d{3}-\d{4}$");
        }

        /// <summary>
        /// Ten digits become XXX-XXX-XXXX; anything else is left as typed.
        /// </summary>
        public static string FormatPhoneNumber(string phone)
        {
            // Non-digits are dropped before counting, so ten digits typed with punctuation still
            // give the dashed form; null input is counted as empty but returned as null.
            var digits = new string((phone ?? "").Where(char.IsDigit).ToArray());
            return digits.Length == 10 ? digits.Substring(0, 3) + "-" + digits.Substring(3, 3) + "-" + digits.Substring(6) : phone;
        }

        public static bool ContainNumber(string value)
        {
            return !string.IsNullOrWhiteSpace(value) && value.Trim().All(char.IsDigit);
        }

        public static bool LengthCountTO5(string value)
        {
            // Null gives false, and five or more characters pass, with no upper limit.
            return value != null && value.Length >= 5;
        }

        public static void ValidateMaxLength(Entry entry, int maxLength)
        {
            if (entry?.Text != null && entry.Text.Length > maxLength)
            {
                entry.Text = entry.Text.Substring(0, maxLength);
            }
        }

        public static void ValidateMaxLength(Editor editor, int maxLength)
        {
            if (editor?.Text != null && editor.Text.Length > maxLength)
            {
                editor.Text = editor.Text.Substring(0, maxLength);
            }
        }
    }
}
