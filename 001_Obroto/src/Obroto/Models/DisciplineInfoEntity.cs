using Obroto.Helpers;

namespace Obroto.Models
{
    /// <summary>
    /// Discipline info entity
    /// </summary>
    public class DisciplineInfoEntity : ObservableObject
    {
        /// <summary>
        /// Starts at zero, the int default, until a value is set.
        /// </summary>
        int disciplineId;
        /// <summary>
        /// Discipline Id
        /// </summary>
        public int DisciplineId
        {
            get { return disciplineId; }
            set { SetProperty(ref disciplineId, value); }
        }
        /// <summary>
        /// Discipline Name
        /// </summary>
        string disciplineName = string.Empty;
        /// <summary>
        /// Discipline Name
        /// </summary>
        public string DisciplineName
        {
            // Reads as an empty string, not null, before any value is set.
            get { return disciplineName; }
            set { SetProperty(ref disciplineName, value); }
        }
    }
}
