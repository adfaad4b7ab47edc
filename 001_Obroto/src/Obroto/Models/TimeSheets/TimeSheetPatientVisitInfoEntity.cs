using Obroto.Helpers;
using Obroto.Utility;

namespace Obroto.Models
{
	/// <summary>
	/// One patient's visit row for a timesheet week. Day1 to Day7 hold one integer per day, each
	/// starting at 0.
	/// </summary>
	public class TimeSheetPatientVisitInfoEntity : ObservableObject
	{
        /// <summary>
        /// The backing fields are public, and assigning them directly skips SetProperty, unlike
        /// assigning through the properties.
        /// </summary>
        public int timesheetId = 0;

        public int TimesheetId
        {
            get { return timesheetId; }
            set { SetProperty(ref timesheetId, value); }
        }

        public int patientId = 0;

		/// <summary>
		/// Gets or sets the patient identifier.
		/// </summary>
		/// <value>The patient identifier.</value>
		public int PatientId
		{
			get { return patientId; }
			set { SetProperty(ref patientId, value); }
		}

        public string patientName = string.Empty;

		/// <summary>
		/// Gets or sets the name of the patient.
		/// </summary>
		/// <value>The name of the patient.</value>
		public string PatientName
		{
			get { return patientName; }
			set { SetProperty(ref patientName, value);}
		}

		public int day1 = 0;

		/// <summary>
		/// Gets or sets the day1.
		/// </summary>
		/// <value>The day1.</value>
		public int Day1
		{
			get { return day1; }
			set { SetProperty(ref day1, value); }
		}

		public int day2 = 0;

		/// <summary>
		/// Gets or sets the day2.
		/// </summary>
		/// <value>The day2.</value>
		public int Day2
		{
			get { return day2; }
			set { SetProperty(ref day2, value); }
		}

		public int day3 = 0;

		/// <summary>
		/// Gets or sets the day3.
		/// </summary>
		/// <value>The day3.</value>
		public int Day3
		{
			get { return day3; }
			set { SetProperty(ref day3, value); }
		}

		public int day4 = 0;

		/// <summary>
		/// Gets or sets the day4.
		/// </summary>
		/// <value>The day4.</value>
		public int Day4
		{
			get { return day4; }
			set { SetProperty(ref day4, value); }
		}

		public int day5 = 0;

		/// <summary>
		/// Gets or sets the day5.
		/// </summary>
		/// <value>The day5.</value>
		public int Day5
		{
			get { return day5; }
			set { SetProperty(ref day5, value); }
		}

		public int day6 = 0;

		/// <summary>
		/// Gets or sets the day6.
		/// </summary>
		/// <value>The day6.</value>
		public int Day6
		{
			get { return day6; }
			set { SetProperty(ref day6, value); }
		}

		public int day7 = 0;

		/// <summary>
		/// Gets or sets the day7.
		/// </summary>
		/// <value>The day7.</value>
		public int Day7
		{
			get { return day7; }
			set { SetProperty(ref day7, value); }
		}

        /// <summary>
        /// Gets the sheet day1 text.
        /// </summary>
        /// <value>The sheet day1 text.</value>
        public string Day1Text
        {
            get
            {
                // The day labels are fixed literals "Day1" to "Day7". They never reflect the day
                // values or any real date.
                return "Day1";
            }
        }

        /// <summary>
        /// Gets the sheet day2 text.
        /// </summary>
        /// <value>The sheet day2 text.</value>
        public string Day2Text
        {
            get
            {
                return "Day2";
            }
        }

        /// <summary>
        /// Gets the sheet day3 text.
        /// </summary>
        /// <value>The sheet day3 text.</value>
        public string Day3Text
        {
            get
            {
                return "Day3";
            }
        }

        /// <summary>
        /// Gets the sheet day4 text.
        /// </summary>
        /// <value>The sheet day4 text.</value>
        public string Day4Text
        {
            get
            {
                return "Day4";
            }
        }

        /// <summary>
        /// Gets the sheet day5 text.
        /// </summary>
        /// <value>The sheet day5 text.</value>
        public string Day5Text
        {
            get
            {
                return "Day5";
            }
        }

        /// <summary>
        /// Gets the sheet day6 text.
        /// </summary>
        /// <value>The sheet day6 text.</value>
        public string Day6Text
        {
            get
            {
                return "Day6";
            }
        }

        /// <summary>
        /// Gets the sheet day7 text.
        /// </summary>
        /// <value>The sheet day7 text.</value>
        public string Day7Text
        {
            get
            {
                return "Day7";
            }
        }

        public string systemNo = string.Empty;

		/// <summary>
		/// Gets or sets the system no.
		/// </summary>
		/// <value>The system no.</value>
		public string SystemNo
		{
			get { return systemNo; }
			set { SetProperty(ref systemNo, value); }
		}

        public string patientLastName = string.Empty;

		/// <summary>
		/// Gets or sets the last name of the patient.
		/// </summary>
		/// <value>The last name of the patient.</value>
		public string PatientLastName
		{
			get { return patientLastName; }
			set { SetProperty(ref patientLastName, value); }
		}

        /// <summary>
        /// VisitWeekTotal and VisitWeekCount are set on their own. Nothing here sums Day1 to Day7
        /// into them, so they can disagree with the day values if not kept in step.
        /// </summary>
        public int visitWeekTotal = 0;

		/// <summary>
		/// Gets or sets the visit week total.
		/// </summary>
		/// <value>The visit week total.</value>
		public int VisitWeekTotal
		{
			get { return visitWeekTotal; }
			set { SetProperty(ref visitWeekTotal, value); }
		}

        public int visitWeekCount = 0;

		/// <summary>
		/// Gets or sets the visit week count.
		/// </summary>
		/// <value>The visit week count.</value>
		public int VisitWeekCount
		{
			get { return visitWeekCount; }
			set { SetProperty(ref visitWeekCount, value); }
		}

        /// <summary>
        /// Gets the patient last first name.
        /// </summary>
        /// <value>The patient last first name.</value>
        public string PatientLastFirstName
        {
            get
            {
                // Last name first: "Doe" and "Ann" give "Doe, Ann". With both names left empty the
                // result is ", ".
                return string.Format("{0}, {1}", this.PatientLastName, this.PatientName);
            }
        }
	}
}
