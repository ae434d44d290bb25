using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CalendarServers;
using Castle.ActiveRecord.Framework.Config;
using Export2GoogleCalendar;
using Spring.Context.Support;
using Xunit;

namespace Tests.Export2GoogleCalendarPart
{
    /// <summary>
    /// Program against PostgreSQL (the school database, schema loaded by .ci/run) and the calendar
    /// stand-ins on the addresses that the program's App.config (the tests' config) names.
    /// </summary>
    public class Export2GoogleCalendarTests
    {
        /// <summary>
        /// The calendar ids the tests read; the asserts show the configured program puts NORTH's
        /// events in the first and SOUTH's in the second.
        /// </summary>
        const string North = "north@group.calendar.example", South = "south@group.calendar.example";
        static readonly string Part = Repo.PathOf("002_Export2GoogleCalendar");
        static readonly GoogleCalendarServer Google = new GoogleCalendarServer("http://127.0.0.1:8089/");
        static readonly SchoolWebsiteServer Website = new SchoolWebsiteServer("http://127.0.0.1:8090/");

        /// <summary>
        /// A static constructor runs once per test run, so both listeners start once and stay up
        /// across all tests.
        /// </summary>
        static Export2GoogleCalendarTests()
        {
            Google.Start();
            Website.Start();
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with no calendars and no
        /// CalendarConfig rows.
        /// </summary>
        public Export2GoogleCalendarTests()
        {
            Google.Calendars.Clear();
            Execute("DELETE FROM CalendarConfig");
        }

        static void Execute(string sql, params object[] values)
        {
            // The connection string comes from the program's own appconfig.xml, so the tests write
            // to the same database the program reads.
            Repo.Sql(new XmlConfigurationSource(Path.Combine(Part, "appconfig.xml")).Properties["connection.connection_string"], sql, values);
        }

        /// <summary>Adds an event; days as yyyy-MM-dd, times as HH:mm.</summary>
        static void Event(string school, string title, string begin_date, string end_date, string begin_time, string end_time, string address = null)
        {
            Func<string, DateTime> day = text => DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            // A time is stored as 1900-01-01 plus the time of day, e.g. "09:30" becomes 1900-01-01
            // 09:30.
            Func<string, DateTime> time = text => new DateTime(1900, 1, 1).Add(TimeSpan.Parse(text));
            // City, State and Zip are filled only when an address is given; they come back joined
            // after it, as in "1 Main St, Springfield, IL 62701".
            Execute("INSERT INTO CalendarConfig (SchoolCode, Title, Message, BeginDate, EndDate, BeginTime, EndTime, MQ_Address, City, State, Zip) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                school, title, "About " + title, day(begin_date), day(end_date), time(begin_time), time(end_time), address, address == null ? null : "Springfield", address == null ? null : "IL", address == null ? null : "62701");
        }

        /// <summary>
        /// Runs the action in the program's folder (appconfig.xml, configuration\); returns the log,
        /// ending with "Thrown: " and the exception's type if it threw.
        /// </summary>
        static string Logged(Action action)
        {
            string cwd = Environment.CurrentDirectory;
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            try
            {
                Environment.CurrentDirectory = Part;
                Console.SetOut(log);
                action();
            }
            catch (Exception ex)
            {
                // The entry point is called through reflection, which wraps the program's
                // exception in an outer one, so the inner type is logged when there is one.
                log.WriteLine("Thrown: " + (ex.InnerException ?? ex).GetType());
            }
            finally
            {
                // Restoring in finally keeps a throwing action from leaving the console and
                // working folder switched for later tests.
                Console.SetOut(console);
                Environment.CurrentDirectory = cwd;
            }
            return log.ToString();
        }

        static Program Configured()
        {
            // Each call builds a new context, so a test can change Password or CalendarIds on its
            // own Program without touching others.
            return (Program)new XmlApplicationContext(Path.Combine(Part, "configuration/applicationContext.XML")).GetObject("program");
        }

        static string Local(string time)
        {
            // Values with a "T" are date-times and get shown on the local clock; values without
            // one are all-day dates and pass through unchanged, e.g. "2025-03-03".
            return time.Contains("T") ? DateTimeOffset.Parse(time).LocalDateTime.ToString("yyyy-MM-dd HH:mm") : time;
        }

        static string When(string calendar, string title)
        {
            CalendarEvent e = Google.Calendars[calendar].Single(c => c.Title == title);
            return Local(e.StartTime) + " / " + Local(e.EndTime) + (e.Where == null ? "" : " @ " + e.Where);
        }

        [Fact]
        public void EachCalendarHoldsExactlyItsSchoolsEventsAfterEveryRun()
        {
            Event("NORTH", "One day", "2025-03-03", "2025-03-03", "00:00", "00:00");
            Event("NORTH", "Several days", "2025-03-10", "2025-03-12", "00:00", "00:00", "1 Main St");
            Event("NORTH", "Timed", "2025-03-14", "2025-03-14", "09:30", "11:00");
            Event("NORTH", "Ends before begins", "2025-03-15", "2025-03-15", "15:00", "14:00");
            Event("SOUTH", "Midnight", "2025-04-01", "2025-04-01", "00:00", "10:00");
            // Twenty-six fillers plus Midnight give SOUTH 27 events.
            for (int i = 0; i < 26; i++)
                Event("SOUTH", "Filler " + i, "2025-05-01", "2025-05-01", "08:00", "09:00");
            Action main = () => typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });

            Logged(main);
            // The program runs twice and only the second log is checked; the counts below still
            // match the rows, so a second run does not add duplicates.
            string log = Logged(main);

            Assert.Contains("All batch operations successful!", log);
            Assert.Equal(4, Google.Calendars[North].Count);
            Assert.Equal(27, Google.Calendars[South].Count);
            // Begin and end both at 00:00 give an all-day event on that date.
            Assert.Equal("2025-03-03 / 2025-03-03", When(North, "One day"));
            // A multi-day event ends on the day after EndDate: 03-12 becomes 03-13.
            Assert.Equal("2025-03-10 / 2025-03-13 @ 1 Main St, Springfield, IL 62701", When(North, "Several days"));
            Assert.Equal("2025-03-14 09:30 / 2025-03-14 11:00", When(North, "Timed"));
            // When the end time is earlier than the begin time, the end becomes one hour after the
            // begin, 15:00 giving 16:00.
            Assert.Equal("2025-03-15 15:00 / 2025-03-15 16:00", When(North, "Ends before begins"));
            // A begin at 00:00 keeps the event all-day even though the end is 10:00.
            Assert.Equal("2025-04-01 / 2025-04-01", When(South, "Midnight"));
        }

        [Fact]
        public void LateEventEndsAnHourLaterOnTheNextDay()
        {
            Event("NORTH", "Late", "2025-03-03", "2025-03-03", "23:30", "08:00");
            Event("SOUTH", "Assembly", "2025-04-01", "2025-04-01", "10:00", "11:00");
            int calls = Website.Calls;

            string log = Logged(() => Configured().Run());

            Assert.DoesNotContain("failed", log);
            // The one-hour rule crosses midnight: 23:30 gives an end at 00:30 on the next day.
            Assert.Equal("2025-03-03 23:30 / 2025-03-04 00:30", When(North, "Late"));
            Assert.Equal("Assembly", Google.Calendars[South].Single().Title);
            Assert.Equal(calls + 1, Website.Calls);
        }

        [Fact]
        public void WebsiteReceivesEveryEventOfBothSchoolsInOneCall()
        {
            Event("NORTH", "Timed", "2025-03-14", "2025-03-14", "09:30", "11:00");
            Event("SOUTH", "Several days", "2025-04-10", "2025-04-12", "08:00", "17:00");
            int calls = Website.Calls;

            string log = Logged(() => Configured().Run());

            Assert.Equal(calls + 1, Website.Calls);
            // The website gets NORTH's event first and then SOUTH's, each with its full begin and
            // end.
            Assert.Equal(new[] { "Timed 2025-03-14T09:30:00 2025-03-14T11:00:00", "Several days 2025-04-10T08:00:00 2025-04-12T17:00:00" },
                Website.Events.Select(e => e.Name + " " + e.Begin.ToString("s") + " " + e.End.ToString("s")));
            // The summary spans from the earliest begin to the latest end of everything sent.
            Assert.Contains("Saved 2 events from 2025-03-14T09:30:00 to 2025-04-12T17:00:00 (Test: void changes in line 45", log);
        }

        [Fact]
        public void AssemblySettingsAreTheConfigsSettings()
        {
            Assert.Equal("http://127.0.0.1:8089/", Program.GetAssemblySettings()["GoogleAddress"].Value);
        }

        [Fact]
        public void RefusedSignInEndsTheRunBeforeAnythingChanges()
        {
            Event("NORTH", "Timed", "2025-03-14", "2025-03-14", "09:30", "11:00");
            Google.Calendar(North).Add(new CalendarEvent { Id = 1000, Title = "Kept" });
            int calls = Website.Calls;
            Program program = Configured();
            program.Password = "";

            string log = Logged(program.Run);

            Assert.Contains("ERROR Invalid credentials", log);
            Assert.Equal("Kept", Google.Calendars[North].Single().Title);
            Assert.Equal(calls, Website.Calls);
        }

        [Fact]
        public void FewerCalendarIdsThanSchoolsEndsTheRunAtThatSchool()
        {
            Event("NORTH", "Timed", "2025-03-14", "2025-03-14", "09:30", "11:00");
            Event("SOUTH", "Assembly", "2025-04-01", "2025-04-01", "10:00", "11:00");
            int calls = Website.Calls;
            Program program = Configured();
            // One id for two schools: NORTH is exported first, then SOUTH's lookup of a second id
            // throws, so NORTH's calendar is written, SOUTH gets no calendar and the website is
            // never called.
            program.CalendarIds = North;

            string log = Logged(program.Run);

            Assert.EndsWith("Thrown: System.IndexOutOfRangeException" + Environment.NewLine, log);
            Assert.Equal("Timed", Google.Calendars[North].Single().Title);
            Assert.Equal(new[] { North }, Google.Calendars.Keys);
            Assert.Equal(calls, Website.Calls);
        }
    }
}
