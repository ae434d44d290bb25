// Stand-in for Google's calendar server and its ClientLogin sign-in (can't be had here).
// POST accounts/ClientLogin gives a token to a user with a non-empty password and refuses an empty
// one. calendar/feeds/<id>/private/full answers a calendar's events in Atom, 25 a page, with edit,
// batch and next links; its batch address applies inserts and deletes and answers each entry with
// its batch status (201 inserted, 200 deleted, 400 for an event that ends before it begins, 404 for
// an unknown one). Its links name Google's addresses. Calendars are kept in memory and made on
// first use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace CalendarServers
{
    public class CalendarEvent
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string Where { get; set; }
    }

    public class GoogleCalendarServer : HttpServer
    {
        /// <summary>
        /// The page size is fixed at 25 and a max-results query is ignored, whereas Google's GData
        /// feeds let max-results set how many entries a page holds.
        /// </summary>
        private const int PAGE_SIZE = 25;
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace Gd = "http://schemas.google.com/g/2005";
        private static readonly XNamespace Batch = "http://schemas.google.com/gdata/batch";

        private readonly HashSet<string> _tokens = new HashSet<string>();
        private int _last_event_id;

        public Dictionary<string, List<CalendarEvent>> Calendars { get; private set; }

        public GoogleCalendarServer(string address) : base(address)
        {
            Calendars = new Dictionary<string, List<CalendarEvent>>();
        }

        public List<CalendarEvent> Calendar(string calendar_id)
        {
            if (!Calendars.ContainsKey(calendar_id))
                Calendars.Add(calendar_id, new List<CalendarEvent>());
            return Calendars[calendar_id];
        }

        protected override void Answer(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            if (path == "/accounts/ClientLogin")
            {
                SignIn(context, body.Split('&').Select(pair => pair.Split('=')).ToDictionary(pair => pair[0], pair => WebUtility.UrlDecode(pair[1])));
                return;
            }
            Match feed = Regex.Match(path, "^/calendar/feeds/([^/]+)/private/full(/batch)?$");
            string authorization = context.Request.Headers["Authorization"] ?? "";
            if (!feed.Success)
                Reply(context, 404, "text/plain", "Not found: " + path);
            else if (!_tokens.Contains(authorization.Replace("GoogleLogin auth=", "")))
                Reply(context, 401, "text/plain", "Token invalid");
            else if (feed.Groups[2].Success)
                ApplyBatch(context, WebUtility.UrlDecode(feed.Groups[1].Value), XDocument.Parse(body));
            else
                AnswerFeed(context, WebUtility.UrlDecode(feed.Groups[1].Value), int.Parse(context.Request.QueryString["start-index"] ?? "1"));
        }

        private void SignIn(HttpListenerContext context, Dictionary<string, string> form)
        {
            if (!form.ContainsKey("Passwd") || form["Passwd"] == "")
            {
                Reply(context, 403, "text/plain", "Error=BadAuthentication\n");
                return;
            }
            // The SID, LSID and Auth lines all carry this one token, whereas Google's ClientLogin
            // answers three different values.
            string token = Guid.NewGuid().ToString("N");
            _tokens.Add(token);
            Reply(context, 200, "text/plain", "SID=" + token + "\nLSID=" + token + "\nAuth=" + token + "\n");
        }

        /// <summary>Links name Google's own addresses, which the client hands to GoogleAddressRedirect.</summary>
        private static string FeedAddress(string calendar_id)
        {
            return "https://www.google.com/calendar/feeds/" + WebUtility.UrlEncode(calendar_id) + "/private/full";
        }

        private void AnswerFeed(HttpListenerContext context, string calendar_id, int start_index)
        {
            List<CalendarEvent> events = Calendar(calendar_id);
            string feed_address = FeedAddress(calendar_id);
            // The feed has no openSearch totalResults, startIndex or itemsPerPage elements, which
            // Google's GData feeds carry, so a client can only page by following the next link.
            XElement feed = new XElement(Atom + "feed",
                new XAttribute(XNamespace.Xmlns + "gd", Gd),
                new XElement(Atom + "id", feed_address),
                new XElement(Atom + "updated", XmlNow()),
                new XElement(Atom + "title", calendar_id),
                Link("http://schemas.google.com/g/2005#feed", feed_address),
                Link("http://schemas.google.com/g/2005#post", feed_address),
                Link("http://schemas.google.com/g/2005#batch", feed_address + "/batch"),
                Link("self", feed_address + "?start-index=" + start_index),
                events.Skip(start_index - 1).Take(PAGE_SIZE).Select(e => EventEntry(feed_address, e)));
            if (events.Count >= start_index + PAGE_SIZE)
                feed.Add(Link("next", feed_address + "?start-index=" + (start_index + PAGE_SIZE)));
            Reply(context, 200, "application/atom+xml", feed.ToString());
        }

        private void ApplyBatch(HttpListenerContext context, string calendar_id, XDocument request)
        {
            List<CalendarEvent> events = Calendar(calendar_id);
            string feed_address = FeedAddress(calendar_id);
            XElement answer = new XElement(Atom + "feed",
                new XAttribute(XNamespace.Xmlns + "batch", Batch),
                new XElement(Atom + "id", feed_address + "/batch"),
                new XElement(Atom + "updated", XmlNow()),
                new XElement(Atom + "title", "Batch results"));
            foreach (XElement entry in request.Root.Elements(Atom + "entry"))
            {
                string operation = (string)entry.Element(Batch + "operation").Attribute("type");
                XElement when = entry.Element(Gd + "when");
                CalendarEvent calendar_event;
                int status;
                // Every operation type other than delete is handled as an insert, so an update or
                // query entry adds a new event, whereas GData batches apply update and query as
                // such.
                if (operation == "delete")
                {
                    int id = int.Parse(((string)entry.Element(Atom + "id")).Split('/').Last());
                    calendar_event = events.SingleOrDefault(e => e.Id == id) ?? new CalendarEvent { Id = id, Title = (string)entry.Element(Atom + "title") };
                    status = events.Remove(calendar_event) ? 200 : 404;
                }
                else
                {
                    calendar_event = new CalendarEvent
                    {
                        Title = (string)entry.Element(Atom + "title"),
                        Content = (string)entry.Element(Atom + "content"),
                        StartTime = (string)when.Attribute("startTime"),
                        EndTime = (string)when.Attribute("endTime"),
                        Where = (string)entry.Elements(Gd + "where").Select(w => w.Attribute("valueString")).FirstOrDefault()
                    };
                    status = DateTimeOffset.Parse(calendar_event.EndTime) < DateTimeOffset.Parse(calendar_event.StartTime) ? 400 : 201;
                    if (status == 201)
                    {
                        // Event ids are sequential integers counted across all calendars together,
                        // whereas Google gives each event an opaque string id.
                        calendar_event.Id = ++_last_event_id;
                        events.Add(calendar_event);
                    }
                    else
                    {
                        calendar_event = new CalendarEvent { Title = calendar_event.Title };
                    }
                }
                XElement result = EventEntry(feed_address, calendar_event);
                result.Add(new XElement(Batch + "id", (string)entry.Element(Batch + "id")),
                    new XElement(Batch + "operation", new XAttribute("type", operation)),
                    new XElement(Batch + "status", new XAttribute("code", status),
                        new XAttribute("reason", status == 400 ? "The event ends before it begins" : ((HttpStatusCode)status).ToString())));
                answer.Add(result);
            }
            Reply(context, 200, "application/atom+xml", answer.ToString());
        }

        private static XElement EventEntry(string feed_address, CalendarEvent calendar_event)
        {
            string event_address = feed_address + "/" + calendar_event.Id;
            return new XElement(Atom + "entry",
                new XElement(Atom + "id", event_address),
                new XElement(Atom + "updated", XmlNow()),
                new XElement(Atom + "category", new XAttribute("scheme", "http://schemas.google.com/g/2005#kind"),
                    new XAttribute("term", "http://schemas.google.com/g/2005#event")),
                new XElement(Atom + "title", new XAttribute("type", "text"), calendar_event.Title),
                new XElement(Atom + "content", new XAttribute("type", "text"), calendar_event.Content),
                Link("edit", event_address),
                calendar_event.StartTime == null ? null : new XElement(Gd + "when",
                    new XAttribute("startTime", calendar_event.StartTime), new XAttribute("endTime", calendar_event.EndTime)),
                calendar_event.Where == null ? null : new XElement(Gd + "where", new XAttribute("valueString", calendar_event.Where)));
        }

        private static XElement Link(string rel, string href)
        {
            return new XElement(Atom + "link", new XAttribute("rel", rel), new XAttribute("type", "application/atom+xml"), new XAttribute("href", href));
        }

        private static string XmlNow()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
        }
    }
}
