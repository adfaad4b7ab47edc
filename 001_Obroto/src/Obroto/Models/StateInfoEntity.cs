using Obroto.Helpers;

namespace Obroto.Models
{
    /// <summary>
    /// State info entity
    /// </summary>
    public class StateInfoEntity : ObservableObject
    {
        /// <summary>
        /// State Code
        /// </summary>
        string stateCode = string.Empty;
        /// <summary>
        /// State Code
        /// </summary>
        public string StateCode
        {
            // Empty string, not null, until a code is set; no length or case rule is applied.
            get { return stateCode; }
            set { SetProperty(ref stateCode, value); }
        }
        /// <summary>
        /// State Name
        /// </summary>
        string stateName = string.Empty;
        /// <summary>
        /// State Name
        /// </summary>
        public string StateName
        {
            // Also starts empty rather than null.
            get { return stateName; }
            set { SetProperty(ref stateName, value); }
        }
    }
}
