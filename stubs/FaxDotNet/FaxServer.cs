// Stand-in for the Windows fax service and its modem (Tourreau.Gilles.FaxDotNet, not served here).
// It "transmits" a document by copying it into outbox/<recipient number>/ under the working
// directory, where a run can see what was sent and to which number.
using System;
using System.IO;

namespace Tourreau.Gilles.FaxDotNet
{
    public class FaxInformations
    {
        public string RecipientName { get; set; }
        public string RecipientNumber { get; set; }
    }

    public class FaxJob
    {
        public string Status { get; set; }
    }

    public class FaxServer : IDisposable
    {
        private bool _disposed;

        public FaxServer(string server_name, string printer_name)
        {
        }

        public FaxInformations GetDefaultInformations()
        {
            return new FaxInformations();
        }

        /// <summary>Throws FileNotFoundException when the document isn't there.</summary>
        public FaxJob Send(FaxInformations informations, string path)
        {
            string line = Path.Combine("outbox", informations.RecipientNumber);
            Directory.CreateDirectory(line);
            File.Copy(path, Path.Combine(line, Path.GetFileName(path)), true);
            return new FaxJob { Status = "Sent" };
        }

        public bool CheckIsDisposed()
        {
            return _disposed;
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
