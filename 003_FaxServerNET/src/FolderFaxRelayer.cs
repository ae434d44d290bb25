using System.Collections.Generic;
using System.IO;

namespace FaxServerNET
{
    /// <summary>
    /// Copies each received fax into RelayFolderPath. The files waiting in OutgoingFolderPath are the
    /// files to fax, each to the number its name (without extension) gives; a file is moved into
    /// SentFolderPath when it is handed out, so it is handed out once.
    /// </summary>
    public class FolderFaxRelayer : IFaxRelayer
    {
        public string RelayFolderPath { get; set; }
        public string OutgoingFolderPath { get; set; }
        public string SentFolderPath { get; set; }

        public void SendFaxReceived(string path)
        {
            File.Copy(path, Path.Combine(RelayFolderPath, Path.GetFileName(path)), true);
        }

        public IEnumerable<FileToFax> GetFilesToFax()
        {
            List<FileToFax> files_to_fax = new List<FileToFax>();
            foreach (string path in Directory.GetFiles(OutgoingFolderPath))
            {
                string taken_path = Path.Combine(SentFolderPath, Path.GetFileName(path));
                File.Move(path, taken_path);
                files_to_fax.Add(new FileToFax { FaxNumber = Path.GetFileNameWithoutExtension(path), FilePath = taken_path });
            }
            return files_to_fax;
        }
    }
}
