// Stand-in for the school website's calendar SOAP service (can't be had here). SaveCalendar
// receives the events' names, messages, begin and end date-times, a comment and a key; it keeps
// the events it was sent, replacing those of the call before, and answers a status text that
// tells what it received.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace CalendarServers
{
    public class SavedEvent
    {
        public string Name { get; set; }
        public string Message { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
    }

    public class SchoolWebsiteServer : HttpServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Calendar = "http://school-calendar.example/";

        public List<SavedEvent> Events { get; private set; }
        public int Calls { get; private set; }

        public SchoolWebsiteServer(string address) : base(address)
        {
            Events = new List<SavedEvent>();
        }

        protected override void Answer(HttpListenerContext context, string body)
        {
            XElement call = XDocument.Parse(body).Descendants(Calendar + "SaveCalendar").Single();
            List<string> names = Items(call, "event_names").ToList();
            List<string> messages = Items(call, "event_messages").ToList();
            List<DateTime> begins = Items(call, "begin_dates").Select(Date).ToList();
            List<DateTime> ends = Items(call, "end_dates").Select(Date).ToList();
            Events = names.Select((name, i) => new SavedEvent { Name = name, Message = messages[i], Begin = begins[i], End = ends[i] }).ToList();
            Calls++;

            string status = "Saved " + Events.Count + " events"
                + (Events.Count > 0 ? " from " + begins.Min().ToString("s") + " to " + ends.Max().ToString("s") : "")
                + " (" + (string)call.Element(Calendar + "comment") + ", key " + (string)call.Element(Calendar + "key") + ")";
            XElement answer = new XElement(Soap + "Envelope", new XElement(Soap + "Body",
                new XElement(Calendar + "SaveCalendarResponse", new XElement(Calendar + "SaveCalendarResult", status))));
            Reply(context, 200, "text/xml", answer.ToString());
        }

        private static IEnumerable<string> Items(XElement call, string name)
        {
            return call.Element(Calendar + name).Elements().Select(item => item.Value);
        }

        private static DateTime Date(string text)
        {
            return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
        }
    }
}
