using Obroto.Helpers;

namespace Obroto.Models
{
    /// <summary>
    /// Service area entity model
    /// </summary>
    public class ServiceAreaInfoEntity : ObservableObject
    {
        /// <summary>
        /// Address ID
        /// </summary>
        public int AddressId { get; set; }
        /// <summary>
        /// Therapist ID
        /// </summary>
        public int TherapistId { get; set; }
        /// <summary>
        /// Service Area Address
        /// </summary>
        public string TherapistAddress { get; set; }
        /// <summary>
        /// Service Area Zip Code
        /// </summary>
        public string TherapistZip { get; set; }
        /// <summary>
        /// Service Area Distance in Miles
        /// </summary>
        public string DistanceInMiles { get; set; }
        /// <summary>
        /// Longitude in Address
        /// </summary>
        public string AddressLongitude { get; set; }
        /// <summary>
        /// Latitude in Address
        /// </summary>
        public string AddressLatitude { get; set; }
    }
    /// <summary>
    /// Service Area Model Temporarily for add/update operation
    /// </summary>
    public class ServiceAreaDetailEntity : ObservableObject
    {
        /// <summary>
        /// Service Area Detail observable range
        /// </summary>
        ObservableRangeCollection<ServiceAreaInfoEntity> lstServiceArea;
        /// <summary>
        /// Service Area Detail observable range
        /// </summary>
        public ObservableRangeCollection<ServiceAreaInfoEntity> LstServiceArea
        {
            // No initializer, so this is null until a collection is assigned; callers must set one
            // before adding items. Items are ServiceAreaInfoEntity, whose members are plain
            // auto-properties and skip SetProperty.
            get { return lstServiceArea; }
            // Only replacing the whole collection passes through here; adding or removing items
            // does not call this setter.
            set { SetProperty(ref lstServiceArea, value); }
        }
        /// <summary>
        /// Service Address 1
        /// </summary>
        string address1 = string.Empty;
        /// <summary>
        /// Service address 1
        /// </summary>
        public string Address1
        {
            // Address, ZipCode and DistanceInMiles each come in slots 1 to 5; this class keeps no
            // link between slots with the same number.
            get { return address1; }
            set { SetProperty(ref address1, value); }
        }
        /// <summary>
        /// Service address 2
        /// </summary>
        string address2 = string.Empty;
        /// <summary>
        /// Service address 2
        /// </summary>
        public string Address2
        {
            // Slots 2 to 5 start as empty strings like slot 1, so an untouched slot reads empty,
            // not null.
            get { return address2; }
            set { SetProperty(ref address2, value); }
        }
        /// <summary>
        /// Service address 3
        /// </summary>
        string address3 = string.Empty;
        /// <summary>
        /// Service address 3
        /// </summary>
        public string Address3
        {
            get { return address3; }
            set { SetProperty(ref address3, value); }
        }
        /// <summary>
        /// Service address 4
        /// </summary>
        string address4 = string.Empty;
        /// <summary>
        /// Service address 4
        /// </summary>
        public string Address4
        {
            get { return address4; }
            set { SetProperty(ref address4, value); }
        }
        /// <summary>
        /// Service address 5
        /// </summary>
        string address5 = string.Empty;
        /// <summary>
        /// Service address 5
        /// </summary>
        public string Address5
        {
            get { return address5; }
            set { SetProperty(ref address5, value); }
        }
        /// <summary>
        /// Service zipCode 1
        /// </summary>
        string zipCode1 = string.Empty;
        /// <summary>
        /// service zipCode 1
        /// </summary>
        public string ZipCode1
        {
            // Zip codes are strings, so leading zeros survive and no numeric check is made.
            get { return zipCode1; }
            set { SetProperty(ref zipCode1, value); }
        }
        /// <summary>
        /// service zipCode 2
        /// </summary>
        string zipCode2 = string.Empty;
        /// <summary>
        /// service zipCode 2
        /// </summary>
        public string ZipCode2
        {
            get { return zipCode2; }
            set { SetProperty(ref zipCode2, value); }
        }
        /// <summary>
        /// service zipCode 3
        /// </summary>
        string zipCode3 = string.Empty;
        /// <summary>
        /// service zipCode 3
        /// </summary>
        public string ZipCode3
        {
            get { return zipCode3; }
            set { SetProperty(ref zipCode3, value); }
        }
        /// <summary>
        /// service zipCode 4
        /// </summary>
        string zipCode4 = string.Empty;
        /// <summary>
        /// service zipCode 4
        /// </summary>
        public string ZipCode4
        {
            get { return zipCode4; }
            set { SetProperty(ref zipCode4, value); }
        }
        /// <summary>
        /// service zipCode 5
        /// </summary>
        string zipCode5 = string.Empty;
        /// <summary>
        /// service zipCode 5
        /// </summary>
        public string ZipCode5
        {
            get { return zipCode5; }
            set { SetProperty(ref zipCode5, value); }
        }
        /// <summary>
        /// service distance in miles 1
        /// </summary>
        string distanceInMiles1 = string.Empty;
        /// <summary>
        /// service distance in miles 1
        /// </summary>
        public string DistanceInMiles1
        {
            // Distance is stored as text; code that parses it must handle the empty starting value
            // and non-numeric input.
            get { return distanceInMiles1; }
            set { SetProperty(ref distanceInMiles1, value); }
        }
        /// <summary>
        /// service distance in miles 2
        /// </summary>
        string distanceInMiles2 = string.Empty;
        /// <summary>
        /// service distance in miles 2
        /// </summary>
        public string DistanceInMiles2
        {
            // A distance slot left unset reads as an empty string rather than zero.
            get { return distanceInMiles2; }
            set { SetProperty(ref distanceInMiles2, value); }
        }/// <summary>
         /// service distance in miles 3
         /// </summary>
        string distanceInMiles3 = string.Empty;
        /// <summary>
        /// service distance in miles 3
        /// </summary>
        public string DistanceInMiles3
        {
            get { return distanceInMiles3; }
            set { SetProperty(ref distanceInMiles3, value); }
        }
        /// <summary>
        /// service distance in miles 4
        /// </summary>
        string distanceInMiles4 = string.Empty;
        /// <summary>
        /// service distance in miles 4
        /// </summary>
        public string DistanceInMiles4
        {
            get { return distanceInMiles4; }
            set { SetProperty(ref distanceInMiles4, value); }
        }
        /// <summary>
        /// service distance in miles 5
        /// </summary>
        string distanceInMiles5 = string.Empty;
        /// <summary>
        /// service distance in miles 5
        /// </summary>
        public string DistanceInMiles5
        {
            // Five slots are fixed by the property set; a sixth address, zip or distance has
            // nowhere to go in this model.
            get { return distanceInMiles5; }
            set { SetProperty(ref distanceInMiles5, value); }
        }
    }
}
