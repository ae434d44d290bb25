using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using WebHost;

namespace Tests.ElvoDorPart
{
    /// <summary>
    /// A browser on the ElvoDor site, which the web server stand-in serves on 127.0.0.1:8091 over
    /// the cms database (schema loaded by .ci/run), holding CMSDB.sample.sql afresh for every test.
    /// </summary>
    public class Site
    {
        const string Address = "http://127.0.0.1:8091";
        static readonly string Folder = Repo.PathOf("004_ElvoDor");
        /// <summary>
        /// Lazy starts the server on first use only, so every test shares one listener on the port.
        /// </summary>
        static readonly Lazy<WebServer> Server = new Lazy<WebServer>(() =>
        {
            WebServer server = new WebServer(Folder, Address + "/");
            server.Start();
            return server;
        });
        readonly CookieContainer _cookies = new CookieContainer();

        public Site()
        {
            // RESTART IDENTITY resets the ID sequences so generated IDs repeat from test to test,
            // and CASCADE also empties tables that reference these.
            Sql("TRUNCATE \"Content\", \"Menu\", \"Usr\", \"Page\", \"Website\" RESTART IDENTITY CASCADE;"
                + File.ReadAllText(Path.Combine(Folder, "CMSDB.sample.sql")));
            // Reading Value starts the server with the first Site, after its database has already
            // been loaded.
            WebServer started = Server.Value;
        }

        public static string PathOf(string relative)
        {
            return Path.Combine(Folder, relative);
        }

        public static object Sql(string sql, params object[] values)
        {
            // The connection string comes from the CMSDB entry of the site's own Web.config and is
            // re-read on each call, so tests use the same database as the site.
            string connection_string = (string)XDocument.Load(PathOf("Web.config")).Descendants("add").First(a => (string)a.Attribute("name") == "CMSDB").Attribute("connectionString");
            return Repo.Sql(connection_string, sql, values);
        }

        /// <summary>A GET, or a POST of the form's fields ("a=1&amp;b=2"); redirects are not followed.</summary>
        public (int Status, string Location, string Body) Request(string path, string form = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Address + path);
            request.CookieContainer = _cookies;
            request.AllowAutoRedirect = false;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.UTF8.GetBytes(form);
                // The form string is sent as given, so callers must URL-encode its values.
                request.GetRequestStream().Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // Error statuses throw WebException; taking its response returns their status and
                // body like any other, while failures with no response still throw.
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                return ((int)response.StatusCode, response.Headers["Location"], reader.ReadToEnd());
        }

        public Site SignedIn()
        {
            // The logon response is not checked; the session cookie it sets lands in _cookies.
            Request("/Account/LogOn", "userName=editor&password=editor1");
            return this;
        }
    }
}
