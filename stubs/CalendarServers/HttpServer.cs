// Part of the calendar stand-ins: answers the requests to one address, one at a time, on a
// background thread.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace CalendarServers
{
    public abstract class HttpServer
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>The address served, ending with a slash, e.g. http://127.0.0.1:8089/.</summary>
        public string Address { get; private set; }

        protected HttpServer(string address)
        {
            Address = address;
            _listener.Prefixes.Add(address);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context = _listener.GetContext();
                try
                {
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    Answer(context, body);
                }
                catch (Exception ex)
                {
                    Reply(context, 500, "text/plain", ex.ToString());
                }
            }
        }

        protected abstract void Answer(HttpListenerContext context, string body);

        protected static void Reply(HttpListenerContext context, int status, string content_type, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = content_type + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
