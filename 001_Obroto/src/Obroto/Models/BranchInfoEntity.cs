using Obroto.Helpers;

namespace Obroto.Models
{
    /// <summary>
    /// Branch Details Entity
    /// </summary>
    public class BranchInfoEntity : ObservableObject
    {
        /// <summary>
        /// Branch Id
        /// </summary>
        int branchId;
        /// <summary>
        /// Branch ID
        /// </summary>
        public int BranchId
        {
            // Zero until assigned; nothing in this class rejects zero or negative ids.
            get { return branchId; }
            set { SetProperty(ref branchId, value); }
        }
        /// <summary>
        /// Branch Name
        /// </summary>
        string branchName = string.Empty;
        /// <summary>
        /// Branch Name
        /// </summary>
        public string BranchName
        {
            // Reads as an empty string, not null, before any value is set.
            get { return branchName; }
            set { SetProperty(ref branchName, value); }
        }
    }
}
