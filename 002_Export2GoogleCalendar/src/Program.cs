/*
 * Copies school calendar events from a database into Google calendars and then posts the same
 * events to a school web calendar service. Main builds Program from a Spring XML context. Run logs
 * in to Google and initializes ActiveRecord, then for each school code clears the paired Google
 * calendar, loads that school's events and inserts them as one batch. AddEventsGoogleCalendar
 * turns each event's begin and end into combined date-and-time values and appends the event to a
 * shared list. After every school is done, SaveCalendarToWebServer sends that list in one SOAP
 * call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using Google.GData.Calendar;
using Google.GData.Client;
using Google.GData.Extensions;
using log4net;
using Spring.Context;
using Spring.Context.Support;
using Spring.Objects.Factory;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Config;

namespace Export2GoogleCalendar
{
    public class Program
    {
        private static readonly ILog logger = LogManager.GetLogger("default");
        /// <summary>
        /// Assigned in Run; ClearGoogleCalendar, AddEventsGoogleCalendar and CommitBatchToGoogle
        /// all use it, so they only work once Run has logged in.
        /// </summary>
        private CalendarService _myService;

        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Both are comma-separated lists paired by position: the i-th school code is written to
        /// the i-th calendar id.
        /// </summary>
        public string SchoolCodes { get; set; }
        public string CalendarIds { get; set; }

        static void Main(string[] args)
        {
            // The path is relative to the working directory, and the "program" object taken from
            // this context is what Run executes with.
            IApplicationContext ctx = new XmlApplicationContext("configuration\\applicationContext.XML");
            Program program = (Program)ctx.GetObject("program");
            program.Run();
        }

        /// <summary>
        /// Constructor. Sets up a logger.
        /// </summary>
        public Program()
        {
            // Configures log4net from the application's XML configuration before any logging
            // happens.
            log4net.Config.XmlConfigurator.Configure();
        }

        public void Run()
        {
            _myService = new CalendarService("Renweb2GoogleCalendar");
            _myService.setUserCredentials(Username, Password);

            XmlConfigurationSource xmlConfig = new XmlConfigurationSource("appconfig.xml");
            // Must run before CalendarConfig.FindCalendarItemsBySchool, which loads events through
            // ActiveRecord.
            ActiveRecordStarter.Initialize(xmlConfig, typeof(CalendarConfig)); 

            List<CalendarConfig> calendar_items_storage = new List<CalendarConfig>(50);
            // Split does not trim, so "A, B" yields the code " B" with a leading space.
            string[] schoolCodes = SchoolCodes.Split(',');  //for handling multiple schools
            string[] calendarIds = CalendarIds.Split(',');

            int i = 0;
            foreach (string schoolCode in schoolCodes)
            {
                logger.Info("Doing School Code: " + schoolCode);
                // Indexing by i means more school codes than calendar ids throws an
                // IndexOutOfRangeException when the extra code is reached.
                logger.Info("Google ID: " + calendarIds[i]);
                // Clearing first means each calendar ends up holding only the events inserted
                // next; the boolean results of both calls are ignored.
                ClearGoogleCalendar(calendarIds[i]);    //clear google's calendar
                IList<CalendarConfig> school_events = CalendarConfig.FindCalendarItemsBySchool(schoolCode);    //get events
                // Adds to calendar_items_storage, which collects the events of every school for
                // the single web upload below.
                AddEventsGoogleCalendar(calendarIds[i], school_events, calendar_items_storage);
                i += 1;
            }

            //calendar_items_storage is a list of CalendarConfigs
            //each CalendarConfig will be sent to the web site.
            SaveCalendarToWebServer(calendar_items_storage);
        }

        /// <summary>
        /// Builds the same four arrays and makes the same SaveCalendar call as
        /// SaveCalendarToWebServer.
        /// </summary>
        private void DevelopmentSaveCalendarToWebServer(List<CalendarConfig> calendar_items_storage)
        {
            DaldaliaWebCalendar.CalendarSoapClient calendarService = new DaldaliaWebCalendar.CalendarSoapClient();

            DaldaliaWebCalendar.ArrayOfString event_names = new DaldaliaWebCalendar.ArrayOfString();
            DaldaliaWebCalendar.ArrayOfString event_messages = new DaldaliaWebCalendar.ArrayOfString();
            DaldaliaWebCalendar.ArrayOfDateTime begin_dates = new DaldaliaWebCalendar.ArrayOfDateTime();
            DaldaliaWebCalendar.ArrayOfDateTime end_dates = new DaldaliaWebCalendar.ArrayOfDateTime();

            //sort out the list to be able to pass in as an array
            foreach (CalendarConfig c in calendar_items_storage)
            {
                event_names.Add(c.Title);
                event_messages.Add(c.Message);
                begin_dates.Add(c.BeginDate);
                end_dates.Add(c.EndDate);
            }

            // Seeded with the day of the month, so runs on the same day of the month get the same
            // first draw, which lies between 234004 and 298799.
            Random rnd = new Random(DateTime.Now.Day);

            string status = calendarService.SaveCalendar(event_names, event_messages, begin_dates, end_dates, "Test: void changes in line 45", rnd.Next(234004,298800));
            logger.Info(status);
        }

        private void SaveCalendarToWebServer(List<CalendarConfig> calendar_items_storage)
        {
            DaldaliaWebCalendar.CalendarSoapClient calendarService = new DaldaliaWebCalendar.CalendarSoapClient();

            DaldaliaWebCalendar.ArrayOfString event_names = new DaldaliaWebCalendar.ArrayOfString();
            DaldaliaWebCalendar.ArrayOfString event_messages = new DaldaliaWebCalendar.ArrayOfString();
            DaldaliaWebCalendar.ArrayOfDateTime begin_dates = new DaldaliaWebCalendar.ArrayOfDateTime();
            DaldaliaWebCalendar.ArrayOfDateTime end_dates = new DaldaliaWebCalendar.ArrayOfDateTime();

            //sort out the list to be able to pass in as an array
            foreach (CalendarConfig c in calendar_items_storage)
            {
                // The four arrays stay parallel: position k in each belongs to the same event.
                event_names.Add(c.Title);
                event_messages.Add(c.Message);
                begin_dates.Add(c.BeginDate);
                end_dates.Add(c.EndDate);
            }

            Random rnd = new Random(DateTime.Now.Day);

            string status = calendarService.SaveCalendar(event_names, event_messages, begin_dates, end_dates, "Test: void changes in line 45", rnd.Next(234004, 298800));
            logger.Info(status);
        }

        private bool ClearGoogleCalendar(string calendar_id)
        {
            try
            {
                // Retrieve all events.
                EventQuery eventQuery = new EventQuery("http://www.google.com/calendar/feeds/" + calendar_id + "/private/full");
                // The first query returns only the first page of events; the loop below follows
                // NextChunk to reach the rest.
                EventFeed cFeed = _myService.Query(eventQuery);
                AtomFeed batchFeed = new AtomFeed(cFeed);

                // Loop through feed
                // Retrieve all entries, and loop through them...
                // If we don't do this - then we will only receive 25 entries [per feed - hence the Query/cFeed pair
                bool hasMoreChunks;
                do
                {
                    // Construct batchRequest:
                    foreach (EventEntry entry in cFeed.Entries)
                    {
                        // Each entry's Id is replaced with its edit URI before it is queued as a
                        // batch delete.
                        entry.Id = new AtomId(entry.EditUri.ToString());
                        entry.BatchData = new GDataBatchEntryData("C", GDataBatchOperationType.delete);
                        batchFeed.Entries.Add(entry);
                    }

                    // Check if more entries exist:
                    hasMoreChunks = cFeed.NextChunk != null;
                    if (hasMoreChunks)
                    {
                        // Fetches the next page, so the loop ends only when a page has no
                        // NextChunk.
                        eventQuery = new EventQuery(cFeed.NextChunk);
                        cFeed = _myService.Query(eventQuery);
                    }

                } while (hasMoreChunks);

                // cFeed is now the last page fetched; CommitBatchToGoogle uses it only for its
                // batch URI.
                return CommitBatchToGoogle(cFeed, batchFeed);
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace, then rethrows, so a failure stops Run.
                logger.Error(ex.Message);
                logger.Error(ex.StackTrace);
                throw ex;
            }
        }

        private bool AddEventsGoogleCalendar(string calendar_id, IList<CalendarConfig> school_events, List<CalendarConfig> calendar_items_storage)
        {
            // Queries the calendar only to get a feed whose batch URI and template the insert
            // batch can use.
            EventQuery eventQuery = new EventQuery("http://www.google.com/calendar/feeds/" + calendar_id + "/private/full");
            EventFeed cFeed = _myService.Query(eventQuery);
            AtomFeed batchFeed = new AtomFeed(cFeed);

            foreach (CalendarConfig cconfig in school_events)
            {
                EventEntry entry = new EventEntry(cconfig.Title);
                entry.Content.Content = cconfig.Message;

                DateTime begin_date = cconfig.BeginDate;
                DateTime begin_time = cconfig.BeginTime;
                DateTime end_date;
                DateTime end_time = cconfig.EndTime;

                // When the end date is not after the begin date, the event is treated as a single
                // day. The end time is moved to one hour after the begin time only when the begin
                // time is later than the end time, on the next day when that hour passes midnight.
                // An equal begin and end time is left as it is.
                if (begin_date >= cconfig.EndDate)
                {
                    end_date = cconfig.BeginDate;
                    // Example: begin time 23:30 with end time 10:00 moves the end to 00:30 of the
                    // next day, and because 00:30 is past midnight the end date also moves forward
                    // one day.
                    if (begin_time > end_time)
                    {
                        end_time = begin_time.AddHours(1);
                        // Example: begin time 23:00 gives an end of exactly 00:00; the time of day
                        // is zero, so the date is not advanced here and the branch below supplies
                        // the extra day.
                        if (end_time.Date > begin_time.Date && end_time.TimeOfDay.TotalSeconds > 0)
                            end_date = end_date.AddDays(1);
                    }
                }
                else
                {
                    end_date = cconfig.EndDate;
                }

                // Combines each date with the time of day from its time field.
                begin_date = begin_date.Add(begin_time.TimeOfDay);
                end_date = end_date.Add(end_time.TimeOfDay);

                Google.GData.Extensions.When eventTime;
                // Example: an event whose begin and end dates differ and whose end time is 00:00
                // ends at midnight at the start of its last day, so one day is added to cover that
                // whole day.
                if (begin_date == end_date || end_time.TimeOfDay.TotalSeconds > 0)
                {
                    eventTime = new Google.GData.Extensions.When(begin_date, end_date);
                }
                else // For spans over several days without an end time - the end date is exclusive, so add one day.
                {
                    eventTime = new Google.GData.Extensions.When(begin_date, end_date.AddDays(1));
                }
                
                // Marks the event all-day whenever it begins at midnight, even if an end time is
                // set.
                if (begin_time.TimeOfDay.TotalSeconds == 0)
                    eventTime.AllDay = true;

                entry.Times.Add(eventTime);

                // A location is attached only when MQ_Address is set; the full text comes from
                // GetFullAddressLocation.
                if (cconfig.MQ_Address != null)
                {
                    Where eventLocation = new Where();
                    eventLocation.ValueString = cconfig.GetFullAddressLocation();
                    entry.Locations.Add(eventLocation);
                }

                entry.BatchData = new GDataBatchEntryData("D", GDataBatchOperationType.insert);
                batchFeed.Entries.Add(entry);

                //add data to the calendar item -> this will be used to save the information to the website
                cconfig.BeginDate = begin_date;
                // The stored event now carries the combined date-and-time values, without the
                // extra day added to eventTime for all-day spans.
                cconfig.EndDate = end_date;
                calendar_items_storage.Add(cconfig);
            }

            return CommitBatchToGoogle(cFeed, batchFeed);
        }

        private bool CommitBatchToGoogle(EventFeed feed, AtomFeed batchFeed)
        {
            // Sends every queued operation in one batch request to the feed's batch URI.
            EventFeed batchResultFeed = (EventFeed)_myService.Batch(batchFeed, new Uri(feed.Batch));

            bool isSuccess = true;
            foreach (EventEntry entry in batchResultFeed.Entries)
            {
                // Status 200 or 201 counts as success; any other code marks the whole batch failed
                // but the loop keeps logging every failing title.
                if (entry.BatchData.Status.Code != 200 && entry.BatchData.Status.Code != 201)
                {
                    isSuccess = false;
                    logger.Error("The batch operation with Title " + entry.Title.Text + " failed.");
                }
            }

            if (isSuccess)
            {
                logger.Info("All batch operations successful!");
            }
            // Returns false when any entry failed; no exception is thrown for failed entries.
            return isSuccess;
        }

        /// <summary>
        /// Get settings from the config file.
        /// </summary>
        /// <returns>Collection of key/value pairs</returns>
        public static KeyValueConfigurationCollection GetAssemblySettings()
        {
            // Loads the running executable's own configuration file as raw XML rather than through
            // typed settings.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            XmlDocument doc = new XmlDocument();
            doc.Load(config.FilePath);

            KeyValueConfigurationCollection settings = new KeyValueConfigurationCollection();

            string[] settingType = { "applicationSettings", "userSettings" };
            foreach (string s in settingType)
            {
                // The descendant query takes the first matching section anywhere under
                // configuration; a missing section is skipped.
                XmlNode node = doc.SelectSingleNode("//configuration//" + s);
                if (node != null)
                {
                    try
                    {
                        if (node.HasChildNodes)
                        {
                            foreach (XmlNode n in node.ChildNodes)
                            {
                                if (n.HasChildNodes)
                                {

                                    foreach (XmlNode child in n.ChildNodes)
                                    {
                                        if (child != null && child.Attributes != null && child.Attributes.Count > 0)
                                        {
                                            // Each grandchild with attributes becomes one pair:
                                            // its first attribute's value is the key and its inner
                                            // text is the value.
                                            settings.Add(child.Attributes[0].Value, child.InnerText);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
            }

            return settings;
        }
    }
}
