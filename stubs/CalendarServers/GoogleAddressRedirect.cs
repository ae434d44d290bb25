// Part of the Google calendar stand-in: registered in a program's config under
// <system.net><webRequestModules> for Google's addresses, it sends their requests to the address
// that the GoogleAddress setting of applicationSettings/CalendarServers.Settings names (the
// stand-in server).
using System;
using System.Configuration;
using System.Net;

namespace CalendarServers
{
    public class GoogleAddressRedirect : IWebRequestCreate
    {
        public WebRequest Create(Uri uri)
        {
            ClientSettingsSection settings = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/CalendarServers.Settings");
            string address = settings.Settings.Get("GoogleAddress").Value.ValueXml.InnerText;
            return WebRequest.Create(new Uri(new Uri(address), uri.PathAndQuery));
        }
    }
}
