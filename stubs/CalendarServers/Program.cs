// Starts the calendar stand-ins: Google's calendar server (first argument, default
// http://127.0.0.1:8089/) and the school website's SOAP service (second argument, default
// http://127.0.0.1:8090/); they run until the process is stopped.
using System;
using System.Threading;

namespace CalendarServers
{
    class Program
    {
        static void Main(string[] args)
        {
            GoogleCalendarServer google = new GoogleCalendarServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8089/");
            SchoolWebsiteServer website = new SchoolWebsiteServer(args.Length > 1 ? args[1] : "http://127.0.0.1:8090/");
            google.Start();
            website.Start();
            Console.WriteLine("Google calendar stand-in on " + google.Address + ", school website stand-in on " + website.Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
