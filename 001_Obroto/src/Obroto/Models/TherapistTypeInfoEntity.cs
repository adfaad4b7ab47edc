using Obroto.Helpers;

namespace Obroto.Models
{
    /// <summary>
    /// Therapist Type info entity
    /// </summary>
    public class TherapistTypeInfoEntity : ObservableObject
    {
        /// <summary>
        /// Therapist Type ID
        /// </summary>
        int typeId;
        /// <summary>
        /// Type ID
        /// </summary>
        public int TypeId
        {
            // Zero until assigned; nothing here rejects zero or negative ids.
            get { return typeId; }
            set { SetProperty(ref typeId, value); }
        }
        /// <summary>
        /// Therapist Type Name
        /// </summary>
        string typeName = string.Empty;
        /// <summary>
        /// Therapist Type Name
        /// </summary>
        public string TypeName
        {
            // Starts as an empty string rather than null.
            get { return typeName; }
            set { SetProperty(ref typeName, value); }
        }
    }
}
