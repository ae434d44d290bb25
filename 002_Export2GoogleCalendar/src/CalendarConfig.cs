using System;
using System.Collections.Generic;
using Castle.ActiveRecord;

namespace Export2GoogleCalendar
{
    /// <summary>
    /// One event of a school's calendar in the school database. BeginDate and EndDate hold the days,
    /// BeginTime and EndTime the clock times.
    /// </summary>
    [ActiveRecord]
    public class CalendarConfig : ActiveRecordBase<CalendarConfig>
    {
        [PrimaryKey]
        public int Id { get; set; }

        [Property]
        public string SchoolCode { get; set; }

        [Property]
        public string Title { get; set; }

        [Property]
        public string Message { get; set; }

        [Property]
        public DateTime BeginDate { get; set; }

        [Property]
        public DateTime EndDate { get; set; }

        [Property]
        public DateTime BeginTime { get; set; }

        [Property]
        public DateTime EndTime { get; set; }

        [Property]
        public string MQ_Address { get; set; }

        [Property]
        public string City { get; set; }

        [Property]
        public string State { get; set; }

        [Property]
        public string Zip { get; set; }

        /// <summary>The address on one line: "street, city, state zip".</summary>
        public string GetFullAddressLocation()
        {
            return MQ_Address + ", " + City + ", " + State + " " + Zip;
        }

        public static IList<CalendarConfig> FindCalendarItemsBySchool(string school_code)
        {
            return FindAllByProperty("SchoolCode", school_code);
        }
    }
}
