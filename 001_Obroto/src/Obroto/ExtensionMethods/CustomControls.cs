using System.Collections.Generic;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Obroto.ExtensionMethods
{
    /// <summary>
    /// Calendar of confirmed signatures (drawn by the Android CustomAppointmentCalendarRenderer).
    /// </summary>
    public class CustomAppointmentCalendar : RadCalendar
    {
    }

    /// <summary>
    /// Switch whose track takes SwitchOnColor / SwitchOffColor.
    /// </summary>
    public class TextSwitch : Switch
    {
        public Color SwitchOnColor { get; set; }
        public Color SwitchOffColor { get; set; }
    }

    /// <summary>
    /// Circle around a position; Radius in metres.
    /// </summary>
    public class CustomCircle
    {
        public Position Position { get; set; }
        public double Radius { get; set; }
    }

    /// <summary>
    /// Service-area map with up to five circles.
    /// </summary>
    public class CustomMap : Map
    {
        public CustomCircle Circle { get; set; }
        public CustomCircle Circle2 { get; set; }
        public CustomCircle Circle3 { get; set; }
        public CustomCircle Circle4 { get; set; }
        public CustomCircle Circle5 { get; set; }
        public bool IsDrawnDone { get; set; }
    }

    /// <summary>
    /// Pin of a patient on the map.
    /// </summary>
    public class CustomPin
    {
        public Pin Pin { get; set; }
        public string Id { get; set; }
        public int PatientId { get; set; }
        public string Phone { get; set; }
        public int ListType { get; set; }
    }

    /// <summary>
    /// Map of patients.
    /// </summary>
    public class ActivePatientMap : Map
    {
        public List<CustomPin> CustomPins { get; set; }
    }
}
