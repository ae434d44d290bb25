// Stand-in for the web server (IIS; Debian's xsp4 does not run on this Mono). It serves an ASP.NET
// site folder on an http address of this machine: an HttpListener hands each request to ASP.NET in
// the site's own application domain, and starts that domain again when ASP.NET has unloaded it
// (after a change to Web.config or bin/).
//   mono WebHost.exe <site folder> [address, default http://127.0.0.1:8080/]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web.Hosting;

namespace WebHost
{
    [Serializable]
    public class SiteRequest
    {
        public string Verb;
        public string Path;
        public string Query;
        public string[][] Headers;
        public byte[] Body;
    }

    [Serializable]
    public class SiteResponse
    {
        public int Status = 200;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body = new byte[0];
    }

    public class WebServer
    {
        private readonly string _site_folder;
        private readonly HttpListener _listener = new HttpListener();
        private SiteHost _host;

        public WebServer(string site_folder, string address)
        {
            _site_folder = Path.GetFullPath(site_folder);
            _listener.Prefixes.Add(address);
        }

        static void Main(string[] args)
        {
            string address = args.Length > 1 ? args[1] : "http://127.0.0.1:8080/";
            new WebServer(args[0], address).Start();
            Console.WriteLine("Serving " + args[0] + " on " + address);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            // The host class must load in the site's domain, which finds assemblies in its bin/.
            File.Copy(typeof(SiteHost).Assembly.Location, Path.Combine(_site_folder, "bin", Path.GetFileName(typeof(SiteHost).Assembly.Location)), true);
            _host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", _site_folder);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            // Requests are served one at a time on this single thread, unlike IIS, which handles
            // them concurrently.
            while (true)
            {
                HttpListenerContext context = _listener.GetContext();
                HttpListenerRequest request = context.Request;
                SiteRequest site_request = new SiteRequest
                {
                    Verb = request.HttpMethod,
                    Path = request.Url.AbsolutePath,
                    Query = request.Url.Query.TrimStart('?'),
                    Headers = request.Headers.AllKeys.Select(name => new[] { name, request.Headers[name] }).ToArray(),
                    Body = ReadAll(request.InputStream)
                };
                SiteResponse site_response;
                try
                {
                    site_response = Process(site_request);
                }
                catch (Exception ex)
                {
                    site_response = new SiteResponse { Status = 500, Body = System.Text.Encoding.UTF8.GetBytes(ex.ToString()) };
                }
                context.Response.StatusCode = site_response.Status;
                foreach (string[] header in site_response.Headers)
                {
                    if (header[0] == "Content-Length" || header[0] == "Transfer-Encoding")
                        continue;
                    context.Response.AddHeader(header[0], header[1]);
                }
                // The whole body is buffered and sent with a Content-Length, so a response that
                // IIS would stream in chunks arrives here only once complete.
                context.Response.ContentLength64 = site_response.Body.Length;
                context.Response.OutputStream.Write(site_response.Body, 0, site_response.Body.Length);
                context.Response.Close();
            }
        }

        private SiteResponse Process(SiteRequest request)
        {
            while (true)
            {
                try
                {
                    return _host.Process(request);
                }
                catch (AppDomainUnloadedException)
                {
                    _host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", _site_folder);
                }
            }
        }

        private static byte[] ReadAll(Stream stream)
        {
            MemoryStream bytes = new MemoryStream();
            stream.CopyTo(bytes);
            return bytes.ToArray();
        }
    }
}
