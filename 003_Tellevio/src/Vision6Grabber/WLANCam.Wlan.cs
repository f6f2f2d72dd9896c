using System;
using System.Text;
using Tellevio.Wireless.Wlan;

namespace Tellevio.Vision6Grabber
{
    partial class WLANCam
    {
        /// <summary>
        /// Looks for the camera's network in the scan result (issue 5 fills this in; until then it scans again later)
        /// </summary>
        private void LookForWLAN()
        {
            ReStartTimer();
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
