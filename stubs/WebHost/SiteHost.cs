// Part of the web server stand-in: lives in the site's application domain and runs one request
// through ASP.NET there.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    public class SiteHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public SiteResponse Process(SiteRequest request)
        {
            SiteWorkerRequest worker = new SiteWorkerRequest(request);
            HttpRuntime.ProcessRequest(worker);
            worker.Done.WaitOne();
            return worker.Response;
        }
    }

    public class SiteWorkerRequest : SimpleWorkerRequest
    {
        private readonly SiteRequest _request;
        public readonly SiteResponse Response = new SiteResponse();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        private readonly MemoryStream _body = new MemoryStream();

        public SiteWorkerRequest(SiteRequest request) : base("", request.Query, TextWriter.Null)
        {
            _request = request;
        }

        public override string GetHttpVerbName() { return _request.Verb; }
        public override string GetUriPath() { return _request.Path; }
        public override string GetFilePath() { return _request.Path; }
        public override string GetPathInfo() { return ""; }
        public override string GetQueryString() { return _request.Query; }
        public override string GetRawUrl() { return _request.Path + (_request.Query == "" ? "" : "?" + _request.Query); }
        public override string GetRemoteAddress() { return "127.0.0.1"; }
        public override byte[] GetPreloadedEntityBody() { return _request.Body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }

        public override string GetKnownRequestHeader(int index)
        {
            return GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return _request.Headers.Where(h => string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase)).Select(h => h[1]).FirstOrDefault();
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            return _request.Headers.Where(h => GetKnownRequestHeaderIndex(h[0]) < 0).ToArray();
        }

        public override void SendStatus(int statusCode, string statusDescription) { Response.Status = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value) { Response.Headers.Add(new[] { name, value }); }

        public override void SendResponseFromMemory(byte[] data, int length) { _body.Write(data, 0, length); }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                file.Position = offset;
                byte[] data = new byte[length < 0 ? file.Length - offset : length];
                file.Read(data, 0, data.Length);
                _body.Write(data, 0, data.Length);
            }
        }

        public override void EndOfRequest() { Finish(); }

        // On an error page Mono calls only this, not EndOfRequest.
        public override void CloseConnection() { Finish(); }

        private void Finish()
        {
            Response.Body = _body.ToArray();
            Done.Set();
        }
    }
}
