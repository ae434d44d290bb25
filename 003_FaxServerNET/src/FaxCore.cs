using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tourreau.Gilles.FaxDotNet;

namespace FaxServerNET
{
    public class FaxCore : IDisposable
    {
        private List<string> _files_to_process;

        private FileSystemWatcher _watcher;

        private Timer _retry_timer;

        private FaxServer _fax_server;

		public IFaxRelayer FaxRelayer { get; set; }

		public int RunEverySeconds { get; set; }

	    public string ReceivedFaxesFolderPath
	    {
			get { return _watcher.Path; }
			set { _watcher.Path = value; _watcher.EnableRaisingEvents = true; }
	    }

	    public FaxCore()
        {
            // C:\Faxes is watched until another folder is set, if it exists.
            _watcher = new FileSystemWatcher();
	        _watcher.Created += OnFaxReceived;
            if (Directory.Exists("C:\\Faxes"))
            {
                _watcher.Path = "C:\\Faxes";
                _watcher.EnableRaisingEvents = true;
            }

            _fax_server = new FaxServer(null, "Fax");

            _files_to_process = new List<string>();
            _retry_timer = new Timer(state => { lock (_files_to_process) TryRelayReceivedFaxes(); }, null, 1000, 1000);
        }

        /// <summary>
        /// Blocks until the console reads "Exit", or its input ends; watcher events keep being
        /// handled on other threads meanwhile.
        /// </summary>
        public void RunServer()
        {
            string line;
            while((line = Console.In.ReadLine()) != null && line != "Exit");
        }

        private void OnFaxReceived(object sender, FileSystemEventArgs e)
        {
            Console.WriteLine("A new  file has been created!");

            // Files that are not ready yet stay queued and are retried every second. Events arrive
            // on several threads at once, so the queue is only touched under its lock.
            lock (_files_to_process)
            {
                _files_to_process.Add(e.FullPath);
                TryRelayReceivedFaxes();
            }
        }

        private void TryRelayReceivedFaxes()
        {
            // Iterate over a snapshot because removing entries from the list inside a foreach over
            // that same list would throw.
            var files_to_process = new string[_files_to_process.Count];
            _files_to_process.CopyTo(files_to_process);
            foreach (var path in files_to_process)
            {
                if(IsFileReady(path)){
                    _files_to_process.Remove(path);
					FaxRelayer.SendFaxReceived(path);
                }
            }
        }

        bool IsFileReady(string path)
        {
            // If the file can be opened for exclusive access it means that the file
            // is no longer locked by another process.
            try
            {
                // FileShare.None fails while the writer still holds the file open, so success
                // means writing has finished.
                using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return true;
                }
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public void SendFaxes()
        {
            var files_to_fax = FaxRelayer.GetFilesToFax();
            foreach(var file in files_to_fax)
            {
                // Only the fax number is used; the recipient name is left empty.
                SendFax("", file.FaxNumber, file.FilePath);
            }
        }

        private void SendFax(string recipient, string phone_number, string filename)
        {
            var informations = _fax_server.GetDefaultInformations();
            informations.RecipientName = recipient;
            informations.RecipientNumber = phone_number;

            Console.WriteLine("Going to send : " + Path.GetFullPath(filename));
            // Relative paths from the relayer resolve against the process's current directory.
            var job = _fax_server.Send(informations, Path.GetFullPath(filename));
            Console.WriteLine("Current status : " + job.Status);
        }

        protected virtual void Dispose(bool dispose)
        {
            if (dispose && !_fax_server.CheckIsDisposed())
            {
                _retry_timer.Dispose();
                _watcher.Dispose();
                _fax_server.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        ~FaxCore()
        {
            Dispose(false);
        }
    }
}
