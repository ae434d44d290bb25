/*
 * Tests FaxCore as the shipped Spring XML wires it. Each test gets a new working folder with
 * received, relayed, outgoing and sent folders, a console redirected into _printed and a FaxCore
 * built after both, and Dispose undoes all three in reverse. Tests drop files into those folders
 * and then either poll for the relayed copy or call SendFaxes and read outbox/ and the printed
 * text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using FaxServerNET;
using Spring.Context.Support;
using Xunit;

namespace Tests.FaxServerNETPart
{
    /// <summary>FaxCore and its relayer as the shipped XML joins them, in a new working folder.</summary>
    public class FaxServerNETTests : IDisposable
    {
        static readonly string[] Folders = { "received", "relayed", "outgoing", "sent" };
        readonly string _cwd = Environment.CurrentDirectory;
        readonly TextWriter _console = Console.Out;
        readonly StringWriter _printed = new StringWriter();
        readonly FaxCore _core;

        public FaxServerNETTests()
        {
            Repo.EnterNewFolder(Folders);
            Console.SetOut(_printed);
            // Built after the folder and console are switched, so anything the core prints during
            // setup also lands in _printed.
            _core = (FaxCore)new XmlApplicationContext(Repo.PathOf("003_FaxServerNET/configuration/applicationContext.XML")).GetObject("faxCore");
        }

        public void Dispose()
        {
            _core.Dispose();
            Console.SetOut(_console);
            Environment.CurrentDirectory = _cwd;
        }

        static bool WaitFor(string path)
        {
            // Polls at most 50 times at 100 ms, about five seconds, and gives the final existence
            // check as the answer.
            for (int i = 0; i < 50 && !File.Exists(path); i++)
                Thread.Sleep(100);
            return File.Exists(path);
        }

        [Fact]
        public void ReceivedFaxIsRelayed()
        {
            File.WriteAllText("received/fax1.txt", "fax");

            Assert.True(WaitFor("relayed/fax1.txt"));
            Assert.Contains("A new  file has been created!", _printed.ToString());
        }

        [Fact]
        public void FaxStillBeingWrittenIsRelayedOnceWritten()
        {
            // Mono records a file's sharing only after creating it, so the fax is written beside the
            // watched folder and moved in while still held open.
            using (FileStream writer = new FileStream("held.txt", FileMode.Create, FileAccess.Write, FileShare.Read | FileShare.Delete))
            {
                writer.WriteByte(1);
                File.Move("held.txt", "received/held.txt");
                Thread.Sleep(1500);
                // While the writer still holds the file open, 1.5 s pass without a relay; the
                // relay only follows once the using block closes it.
                Assert.False(File.Exists("relayed/held.txt"));
            }

            Assert.True(WaitFor("relayed/held.txt"));
        }

        [Fact]
        public void WaitingFilesAreFaxedToTheirNumbersOnce()
        {
            File.WriteAllText("outgoing/5551234.txt", "one");
            File.WriteAllText("outgoing/5557777.txt", "two");

            _core.SendFaxes();

            Assert.Equal("one", File.ReadAllText("outbox/5551234/5551234.txt"));
            Assert.Equal("two", File.ReadAllText("outbox/5557777/5557777.txt"));
            string printed = _printed.ToString();
            // The file is reported from sent/, so it has been moved out of outgoing/ by the time
            // it is sent.
            Assert.Contains("Going to send : " + Path.GetFullPath("sent/5551234.txt"), printed);
            Assert.Contains("Current status : Sent", printed);

            _core.SendFaxes();

            // A second call prints nothing new, so files already faxed are not sent again.
            Assert.Equal(printed, _printed.ToString());
        }

        [Fact]
        public void ExitEndsTheServerAndDisposeDisposesTheFaxServer()
        {
            // Main gets "Hello" and then "Exit" as input; getting past this call shows Exit ends
            // the server.
            Repo.RunMain(typeof(FaxCore).Assembly, "003_FaxServerNET", xml => xml, "Hello\nExit\n", Folders);

            _core.Dispose();
            // The private _fax_server field is read through reflection to check that disposing the
            // core disposed it.
            object fax_server = typeof(FaxCore).GetField("_fax_server", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_core);
            Assert.True(((Tourreau.Gilles.FaxDotNet.FaxServer)fax_server).CheckIsDisposed());
        }
    }
}
