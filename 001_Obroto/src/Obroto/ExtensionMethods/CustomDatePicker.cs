/*
 * A DatePicker that can show no date, with NullableDate and Date kept in step both ways. Setting
 * NullableDate to a date copies it into Date, while null leaves Date as it was. Any change of
 * Date, whether picked or set from code, is written back into NullableDate.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Obroto.ExtensionMethods
{
    /// <summary>
    /// DatePicker that can be empty: NullableDate is null until a date is set or picked.
    /// </summary>
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(CustomDatePicker), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (newValue is DateTime date)
                {
                    ((CustomDatePicker)bindable).Date = date;
                }
            });

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(Date))
            {
                // This write raises NullableDate's callback, which sets Date to the value it
                // already has, so Date raises no further change and the exchange stops after one
                // round.
                NullableDate = Date;
            }
        }
    }
}
