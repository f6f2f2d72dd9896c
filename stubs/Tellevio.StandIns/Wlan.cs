// Stand-in for the Windows WLAN service wrapper (Tellevio.Wireless / Tellevio.Wireless.Wlan): one plain wireless
// interface that scans (and reports the scan as done), lists the networks in wlan-networks.txt beside this assembly,
// keeps the profiles it is given and connects with one when its key matches the
// network's, and disconnects. Like the machine's adapter, its connection and profiles are one for all clients.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using Tellevio.Wireless.Wlan;

namespace Tellevio.Wireless.Wlan
{
    public enum WlanNotificationSource { ACM = 0x08, MSM = 0x10 }
    public enum WlanNotificationCodeAcm { ScanComplete = 7, ScanFail = 8, ConnectionAttemptFail = 11 }
    public enum WlanNotificationCodeMsm { Connected = 4, Disconnected = 10 }

    public enum WlanConnectionMode { Profile = 0 }
    public enum Dot11BssType { Any = 3 }
    [Flags] public enum WlanProfileFlags { AllUser = 0 }
    [Flags] public enum WlanGetAvailableNetworkFlags { }

    public struct WlanAvailableNetwork
    {
        public Dot11Ssid dot11Ssid;
    }

    public struct Dot11Ssid
    {
        public uint SSIDLength;
        public byte[] SSID;
    }

    public struct WlanNotificationData
    {
        public WlanNotificationSource notificationSource;
        public int notificationCode;
    }

    public struct WlanAssociationAttributes
    {
        public Dot11Ssid dot11Ssid;
    }

    public struct WlanConnectionAttributes
    {
        public WlanAssociationAttributes wlanAssociationAttributes;
    }

    public struct WlanConnectionNotificationData
    {
        public Dot11Ssid dot11Ssid;
    }
}

namespace Tellevio.Wireless
{
    public class WlanClient : IDisposable
    {
        public WlanInterface[] Interfaces { get; } = { new WlanInterface() };

        public void Dispose() { }

        public class WlanInterface
        {
            public delegate void WlanNotificationEventHandler(WlanNotificationData notifyData);
            public delegate void WlanConnectionNotificationEventHandler(WlanNotificationData notifyData, WlanConnectionNotificationData connNotifyData);
            public event WlanNotificationEventHandler WlanNotification;
            public event WlanConnectionNotificationEventHandler WlanConnectionNotification;

            static bool connected;
            static WlanConnectionAttributes current;
            static readonly Dictionary<string, string> profiles = new Dictionary<string, string>();

            public WlanConnectionAttributes CurrentConnection
            {
                get
                {
                    if (!connected) throw new InvalidOperationException("The wireless interface is not connected.");
                    return current;
                }
            }

            public void Scan()
            {
                // The scan is reported as complete at once, on a pool thread, and never as failed,
                // while the Windows WLAN service scans first and then reports ScanComplete or
                // ScanFail.
                ThreadPool.QueueUserWorkItem(_ => WlanNotification?.Invoke(new WlanNotificationData
                { notificationSource = WlanNotificationSource.ACM, notificationCode = (int)WlanNotificationCodeAcm.ScanComplete }));
            }

            /// <summary>
            /// The flags are ignored here, whereas the Windows call uses them to add entries for ad
            /// hoc and hidden-network profiles.
            /// </summary>
            public WlanAvailableNetwork[] GetAvailableNetworkList(WlanGetAvailableNetworkFlags flags)
            {
                var list = new List<WlanAvailableNetwork>();
                foreach (string[] n in Networks())
                {
                    byte[] ssid = System.Text.Encoding.ASCII.GetBytes(n[0]);
                    list.Add(new WlanAvailableNetwork { dot11Ssid = new Dot11Ssid { SSID = ssid, SSIDLength = (uint)ssid.Length } });
                }
                return list.ToArray();
            }

            /// <summary>
            /// The flags are ignored, and the XML is read only for its name, not checked against
            /// the profile schema as Windows does.
            /// </summary>
            public void SetProfile(WlanProfileFlags flags, string profileXml, bool overwrite)
            {
                string name = Element(profileXml, "name");
                lock (profiles)
                {
                    if (profiles.ContainsKey(name) && !overwrite) throw new InvalidOperationException("The profile " + name + " exists.");
                    profiles[name] = profileXml;
                }
            }

            public string GetProfileXml(string profileName)
            {
                lock (profiles) return profiles.TryGetValue(profileName, out string xml) ? xml : throw new ArgumentException("No profile " + profileName);
            }

            // Connects with the profile: done when its SSID is in range and its key is the network's; else the attempt fails.
            public void Connect(WlanConnectionMode mode, Dot11BssType bssType, string profile)
            {
                // The mode and bssType arguments are ignored here.
                string xml = GetProfileXml(profile);
                string ssidName = Element(xml, "SSID"), key = Element(xml, "keyMaterial") ?? "";
                string[] network = Networks().Find(n => n[0] == ssidName);
                byte[] ssid = System.Text.Encoding.ASCII.GetBytes(ssidName ?? "");
                var dot11 = new Dot11Ssid { SSID = ssid, SSIDLength = (uint)ssid.Length };
                var n = new WlanNotificationData { notificationSource = WlanNotificationSource.ACM, notificationCode = (int)WlanNotificationCodeAcm.ConnectionAttemptFail };
                if (network != null && network[1] == key)
                {
                    connected = true;
                    current = new WlanConnectionAttributes { wlanAssociationAttributes = new WlanAssociationAttributes { dot11Ssid = dot11 } };
                    n.notificationSource = WlanNotificationSource.MSM;
                    n.notificationCode = (int)WlanNotificationCodeMsm.Connected;
                }
                ThreadPool.QueueUserWorkItem(_ => WlanConnectionNotification?.Invoke(n, new WlanConnectionNotificationData { dot11Ssid = dot11 }));
            }

            // The text of the first element with that local name (for SSID: its name child).
            static string Element(string xml, string localName)
            {
                var doc = new XmlDocument();
                doc.LoadXml(xml);
                foreach (XmlNode e in doc.GetElementsByTagName("*"))
                    if (e.LocalName == localName) return localName == "SSID" ? Element(e.OuterXml, "name") : e.InnerText;
                return null;
            }

            static List<string[]> Networks()
            {
                string file = Path.Combine(Path.GetDirectoryName(typeof(WlanClient).Assembly.Location), "wlan-networks.txt");
                var list = new List<string[]>();
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                    string[] f = line.Split(';');
                    list.Add(new[] { f[0].Trim(), f.Length > 1 ? f[1].Trim() : "" });
                }
                return list;
            }

            public void Disconnect()
            {
                if (!connected) return;
                connected = false;
                var n = new WlanNotificationData { notificationSource = WlanNotificationSource.MSM, notificationCode = (int)WlanNotificationCodeMsm.Disconnected };
                // Unlike Connect here and unlike the service, whose notifications arrive on
                // another thread, Disconnected is raised on the caller's thread before Disconnect
                // returns.
                WlanConnectionNotification?.Invoke(n, new WlanConnectionNotificationData { dot11Ssid = current.wlanAssociationAttributes.dot11Ssid });
            }
        }
    }
}
