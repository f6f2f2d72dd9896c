using System;
using System.Security;
using System.Text;
using Tellevio.Wireless.Wlan;

namespace Tellevio.Vision6Grabber
{
    partial class WLANCam
    {
        /// <summary>
        /// Looks for the camera's network (its SSID holds the camera name) in the scan result and connects to it with
        /// the network key; the profile connects by itself when AutoConnect is set. Else it scans again later.
        /// </summary>
        private void LookForWLAN()
        {
            if (!Aktive || MyWlanInterface == null)
            {
                return;
            }

            if (WLANConnected)
            {
                ReStartTimer();
                return;
            }

            foreach (WlanAvailableNetwork network in MyWlanInterface.GetAvailableNetworkList(0))
            {
                string ssid = GetStringForSSID(network.dot11Ssid);

                if (ssid.Contains(CameraName))
                {
                    WriteLine("Connecting to Network " + ssid);
                    CameraSSID = network.dot11Ssid;

                    try
                    {
                        MyWlanInterface.SetProfile(WlanProfileFlags.AllUser, CreateProfileXml(ssid), true);
                        MyWlanInterface.Connect(WlanConnectionMode.Profile, Dot11BssType.Any, ssid);
                    }
                    catch (Exception ex)
                    {
                        WriteLine("Tellevio.Wireless: failed to Connect " + ex.ToString());
                        ReStartTimer();
                    }
                    return;
                }
            }

            WriteLine("Network of " + CameraName + " not found");
            ReStartTimer();
        }

        /// <summary>
        /// WLAN profile for the camera's network: WPA2 with the network key (open without one)
        /// </summary>
        private string CreateProfileXml(string ssid)
        {
            string name = SecurityElement.Escape(ssid);
            string security = (WlanNetworkKey == "")
                ? "<authEncryption><authentication>open</authentication><encryption>none</encryption><useOneX>false</useOneX></authEncryption>"
                : "<authEncryption><authentication>WPA2PSK</authentication><encryption>AES</encryption><useOneX>false</useOneX></authEncryption>" +
                  "<sharedKey><keyType>passPhrase</keyType><protected>false</protected><keyMaterial>" + SecurityElement.Escape(WlanNetworkKey) + "</keyMaterial></sharedKey>";

            return "<?xml version=\"1.0\"?>" +
                   "<WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">" +
                   "<name>" + name + "</name>" +
                   "<SSIDConfig><SSID><name>" + name + "</name></SSID></SSIDConfig>" +
                   "<connectionType>ESS</connectionType>" +
                   "<connectionMode>" + (AutoConnect ? "auto" : "manual") + "</connectionMode>" +
                   "<MSM><security>" + security + "</security></MSM>" +
                   "</WLANProfile>";
        }

        /// <summary>
        /// The SSID as text (empty for an empty SSID)
        /// </summary>
        private static string GetStringForSSID(ValueType ssid)
        {
            Dot11Ssid s = (ssid is Dot11Ssid) ? (Dot11Ssid)ssid : new Dot11Ssid();
            if (s.SSID == null)
            {
                return "";
            }
            return Encoding.ASCII.GetString(s.SSID, 0, (int)Math.Min(s.SSIDLength, (uint)s.SSID.Length));
        }
    }
}
