/*
 * Models one networked machine for admin tasks. GetComputersInDomain lists a WinNT domain's
 * computer entries, resolves each by DNS, reads its MAC via ARP and starts a background ping per
 * machine. Refresh sets IsON from that ping and raises PropertyChanged, so handlers run on worker
 * threads. The RDP template is read once into a static field shared by all instances and filled in
 * by GenerateRdpFile. The copy methods write to administrative shares and report either
 * FILES_COPIED_OK_MSG or the exception text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Runtime.InteropServices;

namespace SystemsAdmin
{
    public class Computer : INotifyPropertyChanged
    {
        /// <summary>
        /// CopyFolder and CopyFiles return exactly this string on success, so callers can compare
        /// against it to tell success from exception text.
        /// </summary>
        public static string FILES_COPIED_OK_MSG = "Files Copied!";

        /// <summary>
        /// Null until the first Computer is constructed, which loads it.
        /// </summary>
        private static string _rdp_template;

        /// <summary>
        /// SendARP takes IPv4 addresses as Int32 in network byte order and writes the MAC into
        /// pMacAddr; PhyAddrLen goes in as the buffer size and comes back as the byte count.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("iphlpapi.dll", ExactSpelling = true)]

        public static extern int SendARP(Int32 DestIP, Int32 SrcIP, [Out] Byte[] pMacAddr, ref Int32 PhyAddrLen);

        public Computer(string mac_address, string name, string ip_address)
        {
            this.MACAddress = mac_address;
            this.Name = name;
            this.IPAddress = ip_address;
            // Only the first construction reads the template file; if the file is missing, that
            // constructor throws.
            if (_rdp_template == null)
                LoadRDPTemplate();
        }

        public string MACAddress { get; set; }

        /// <summary>
        /// Starts false and changes only when Refresh gets a reply or a failed status.
        /// </summary>
        public bool IsON { get; set; }

        public string Name { get; set; }

        private string _ip_address;
        public string IPAddress
        {
            get
            {
                return _ip_address;
            }
            set
            {
                string ip_address = value;
                // The following block of code is a "normalizer" in that it cleans or corrects the given IP address.
                if (ip_address.Contains(".") && ip_address != "0.0.0.0")
                {
                    string[] split_ip_address = ip_address.Split('.');
                    for (int i = 0; i < 4; i++)
                    {
                        split_ip_address[i] = Int32.Parse(split_ip_address[i]).ToString();
                    }
                    _ip_address = String.Join(".", split_ip_address);
                }
            }
        }

        public override string ToString()
        {
            return Name + " " + IPAddress + " " + MACAddress;
        }

        // This method queries the domain server and returns an array (list) of each computer
        // that is found.
        public static List<Computer> GetComputersInDomain(string domainName, string comp_group_name)
        {
            List<Computer> computers = new List<Computer>();

            // SchemaFilter limits the enumerated children to computer objects.
            DirectoryEntry directory = new DirectoryEntry("WinNT://" + domainName);
            directory.Children.SchemaFilter.Add("computer");
            foreach (DirectoryEntry child in directory.Children)
            using (child)
            {
                IPHostEntry host_entry = null;

                try
                {
                    // A host DNS can't resolve is left out of the result entirely.
                    host_entry = Dns.GetHostEntry(child.Name);
                }
                catch (Exception)
                {
                    continue; //ignore unknown computers for some reason.
                }

                IPAddress[] ips = host_entry.AddressList;
                // The first IPv4 address, which is what ARP and the IP setter take.
                IPAddress ip = ips.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? ips[0];

                Byte[] macAddr = new byte[6];
                int macAddrSize = macAddr.Length;

                // GetAddressBytes gives the octets in network order, e.g. {10,0,0,5}, and ToInt32
                // keeps that byte order. SrcIP 0 lets Windows pick the interface. The ARP result
                // is not checked.
                SendARP(BitConverter.ToInt32(ip.GetAddressBytes(), 0), 0, macAddr, ref macAddrSize);
                // Formats six hyphen-separated hex pairs, e.g. "00-1A-2B-3C-4D-5E".
                string mac_address = BitConverter.ToString(macAddr, 0, 6);

                Computer comp = new Computer(mac_address, child.Name, ip.ToString());
                computers.Add(comp);

                // Use a thread to call Refresh, and continue to get all of the computer.
                new Thread(comp.Refresh).Start();
            }
            directory.Dispose();
            return computers;
        }

        // Uses the ICMP protocol to query the system to see if its online!
        public void Refresh()
        {
            Ping pingSender = new Ping();
            try
            {
                // A non-success status such as TimedOut sets IsON false; only a thrown exception
                // leaves it unchanged.
                PingReply pingResponse = pingSender.Send(this.IPAddress);
                this.IsON = (pingResponse.Status == IPStatus.Success);
                // Raised even when the value didn't change, on whatever thread called Refresh.
                this.OnPropertyChanged("IsON");
            }
            catch (Exception)
            {
                // Something bad happened, no connection. IsON keeps its previous value.
            }
            finally
            {
                pingSender.Dispose();
            }
        }

        public void TurnOn()
        {
            WOL.WakeFunction(MACAddress);
        }

        public void LoadRDPTemplate()
        {
            // The relative path resolves against the process's current directory.
            StreamReader template_file = File.OpenText("templates\\rdp_template.txt");
            _rdp_template = template_file.ReadToEnd();
            template_file.Close();
        }

        public string GenerateRdpFile()
        {
            // Written to the current directory and named after the computer; CreateText overwrites
            // an existing file.
            FileInfo rdp_file = new FileInfo(this.Name + ".rdp");
            StreamWriter sw = rdp_file.CreateText();
            // gsub the "<%= @ip_address_to_view %>" with the ip address.
            sw.Write(_rdp_template.Replace("<%= @ip_address_to_view  %>", this.IPAddress));
            sw.Close();
            return rdp_file.FullName;
        }

        public string CopyFolder(string source_path, string destination)
        {
            destination = destination.Replace(":", "$");

            System.IO.DirectoryInfo di = new DirectoryInfo(source_path);
            try
            {
                di.CopyTo(@"\\" + IPAddress + "\\" + destination, true);
            }
            catch (System.Exception e)
            {
                return e.ToString();
            }
            return FILES_COPIED_OK_MSG;
        }

        public string CopyFiles(string source, string destination)
        {
            destination = destination.Replace(":", "$");

            try
            {
                // The destination must include the file name; File.Copy without overwrite throws
                // if it exists, and that text is returned.
                File.Copy(source, @"\\" + this.IPAddress + "\\" + destination);
            }
            catch (System.Exception e)
            {
                return e.ToString();
            }

            return FILES_COPIED_OK_MSG;
        }

        /***********************************
         * PROPERTY CHANGE EVENT SUPPORTER
         ***********************************/
        private PropertyChangedEventHandler _property_changed;
        /// <summary>
        /// Explicit accessors over a private field let OnPropertyChanged invoke the delegate
        /// directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _property_changed += value; }
            remove { _property_changed -= value; }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying to a local keeps a handler that unsubscribes between the check and the call
            // from causing a null invocation.
            PropertyChangedEventHandler handler = _property_changed;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /***********************************
         * END PROPERTY CHANGE EVENT SUPPORTER
         ***********************************/
    }
}
