using Obroto.Helpers;

namespace Obroto.Models
{
    public class TimeSheetGroupList : ObservableObject
    {
        public string systemNo = string.Empty;

        public string SystemNo
        {
            get { return systemNo; }
            set { SetProperty(ref systemNo, value); }
        }

        public int totalCount = 0;

        public int TotalCount
        {
            get { return totalCount; }
            set { SetProperty(ref totalCount, value); }
        }

        /// <summary>
        /// Gets the system no and total text.
        /// </summary>
        /// <value>The system no and total text.</value>
        public string SystemNoAndTotalText
        {
            get
            {
                // Built on each read: SystemNo "A1" with TotalCount 3 gives "A1 - 3". With nothing
                // set it gives " - 0".
                return string.Format("{0} - {1}", SystemNo, TotalCount);
            }
        }
    }
}
