using System.Collections.Generic;

namespace FaxServerNET
{
    /// <summary>
    /// Hands received faxes on to the people who read them, and gives the files waiting to be faxed.
    /// </summary>
    public interface IFaxRelayer
    {
        void SendFaxReceived(string path);

        IEnumerable<FileToFax> GetFilesToFax();
    }

    public class FileToFax
    {
        public string FaxNumber { get; set; }
        public string FilePath { get; set; }
    }
}
