/*
 * Exercises Computer's address handling, ping refresh, Wake-on-LAN, RDP file generation and
 * copying to the administrative share, using loopback and the part's template files. The
 * constructor sets the working directory to the part's folder, and Dispose restores it. xUnit
 * makes one instance per test and disposes it afterwards, so every test starts there and is put
 * back afterwards. That holds even for tests that move elsewhere through Repo.EnterNewFolder.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SystemsAdmin;
using Xunit;

namespace Tests.SystemsAdminPart
{
    public class SystemsAdminTests : IDisposable
    {
        readonly string _cwd = Environment.CurrentDirectory;

        public SystemsAdminTests()
        {
            // Computer reads templates\rdp_template.txt from the working directory.
            Environment.CurrentDirectory = Repo.PathOf("007_SystemsAdmin");
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _cwd;
        }

        [Fact]
        public void IpAddressIsNormalisedWhenSet()
        {
            // Leading zeros in each octet are dropped.
            Assert.Equal("10.1.2.3", new Computer("00-00-00-00-00-01", "PC1", "010.001.002.003").IPAddress);
            // All-zero and non-address values leave IPAddress null.
            Assert.Null(new Computer("00-00-00-00-00-01", "PC1", "0.0.0.0").IPAddress);
            Assert.Null(new Computer("00-00-00-00-00-01", "PC1", "PC1").IPAddress);
        }

        [Fact]
        public void RefreshSetsIsOnWhenThePingAnswersAndKeepsItWhenThePingFails()
        {
            Computer answering = new Computer("00-00-00-00-00-01", "local", "127.0.0.1");
            // IsON is set before the handlers are attached, so setting it adds nothing to the
            // list.
            Computer failing = new Computer("00-00-00-00-00-02", "nowhere", "nowhere") { IsON = true };
            List<string> changed = new List<string>();
            answering.PropertyChanged += (sender, e) => changed.Add(((Computer)sender).Name + " " + e.PropertyName);
            failing.PropertyChanged += (sender, e) => changed.Add(((Computer)sender).Name + " " + e.PropertyName);

            answering.Refresh();
            failing.Refresh();

            // The answering ping sets IsON and raises one change; the failed ping of an
            // unresolvable name keeps the earlier true and raises none.
            Assert.True(answering.IsON);
            Assert.True(failing.IsON);
            Assert.Equal(new[] { "local IsON" }, changed);
        }

        [Fact]
        public void TurnOnSendsTheMagicPacketToTheConfiguredAddress()
        {
            // Reaches the settings' Default instance by reflection and points Wake-on-LAN at
            // loopback so the listener below can receive the packet.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(Computer).Assembly.GetType("SystemsAdmin.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["WakeOnLanAddress"] = "127.0.0.1";
            // The listener binds the port before TurnOn sends; a datagram to an unbound port would
            // be lost.
            using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, WOL.PORT)))
            {
                // The 5000 ms timeout makes Receive throw instead of hanging if nothing arrives.
                listener.Client.ReceiveTimeout = 5000;
                new Computer("00-1A-2B-3C-4D-5E", "PC1", "10.1.2.3").TurnOn();

                IPEndPoint from = null;
                byte[] packet = listener.Receive(ref from);

                byte[] mac = { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E };
                // A magic packet is 6 bytes of 0xFF followed by the MAC 16 times: 6 + 16 × 6 = 102
                // bytes.
                Assert.Equal(Enumerable.Repeat((byte)0xFF, 6).Concat(Enumerable.Repeat(mac, 16).SelectMany(b => b)), packet);
            }
        }

        [Fact]
        public void GenerateRdpFileFillsTheTemplateWithTheIpAddress()
        {
            // Read while the working directory is still the part's folder; after EnterNewFolder
            // this relative path would no longer resolve.
            string template = File.ReadAllText("templates/rdp_template.txt");
            Computer computer = new Computer("00-00-00-00-00-01", "PC1", "10.1.2.3");
            Repo.EnterNewFolder();

            string path = computer.GenerateRdpFile();

            // The file is named after the computer's Name and written to the current directory.
            Assert.Equal(Path.GetFullPath("PC1.rdp"), path);
            Assert.Contains("full address:s:10.1.2.3", File.ReadAllText(path));
            // The placeholder, with its two spaces before %>, is the only difference from the
            // template.
            Assert.Equal(template.Replace("<%= @ip_address_to_view  %>", "10.1.2.3"), File.ReadAllText(path));
        }

        [Fact]
        public void CopyingToTheAdministrativeShareReturnsTheErrorsText()
        {
            Computer computer = new Computer("00-00-00-00-00-01", "PC1", "10.1.2.3");

            Assert.Contains("/10.1.2.3/C$/Tools/rdp_template.txt", computer.CopyFiles("templates/rdp_template.txt", "C:\\Tools\\rdp_template.txt"));
            // A missing source folder yields the text of a DirectoryNotFoundException instead of
            // throwing.
            Assert.Contains("DirectoryNotFoundException", computer.CopyFolder("no such folder", "C:\\Tools"));
        }
    }
}
