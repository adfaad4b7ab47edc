using System;
using System.Globalization;
using Xamarin.Forms;

namespace Obroto.Utility
{
    /// <summary>
    /// true when the bound string has text (XAML key StringNullOrEmptyBoolConverter).
    /// </summary>
    public class StringToBoolenConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string values, such as numbers, become null through the "as" cast and give
            // false.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This works one way only. A TwoWay binding that writes back would throw.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// true when the bound object is null.
    /// </summary>
    public class ObjectToBoolInvertedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is inverted: null gives true and any object, even an empty one, gives false.
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Caption of the patient-document button: add when none is selected, else update.
    /// </summary>
    public class UpdateTherapistDocumentEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The captions are fixed English text, and culture and parameter are ignored.
            return value == null ? "Add Document" : "Update Document";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
