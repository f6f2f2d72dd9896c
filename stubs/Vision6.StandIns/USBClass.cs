// Stand-in for USBClassLibrary.USBClass, which finds USB devices by VID/PID through the Windows
// device set-up API; only the members Vision6 calls. No device set-up API here: it answers from
// the stand-in capture device list, capture-devices.txt beside this assembly (format in its header).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace USBClassLibrary
{
    public class USBClass
    {
        public class DeviceProperties
        {
            /// <summary>
            /// The device's instance part, lowercased: the text after the last backslash of its
            /// device ID, which is what Vision6 compares it with.
            /// </summary>
            public string DeviceID;
            public string DevicePath;
        }

        /// <summary>
        /// Adds every listed device with this VID and PID to DevicePropertiesList; true when there
        /// was at least one. The last argument changes nothing here.
        /// </summary>
        public static bool GetUSBDevice(uint VID, uint PID, ref List<DeviceProperties> DevicePropertiesList, bool flag)
        {
            string list = Path.Combine(Path.GetDirectoryName(typeof(USBClass).Assembly.Location), "capture-devices.txt");
            bool found = false;
            int number = 0;
            foreach (string line in File.ReadAllLines(list))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                string[] fields = line.Split(';');
                uint vid = uint.Parse(fields[1], NumberStyles.HexNumber);
                uint pid = uint.Parse(fields[2], NumberStyles.HexNumber);
                if (vid == VID && pid == PID)
                {
                    // The device ID is USB\VID_xxxx&PID_xxxx\<number>.
                    DeviceProperties device = new DeviceProperties();
                    device.DeviceID = number.ToString();
                    device.DevicePath = string.Format(@"\\?\usb#vid_{0:x4}&pid_{1:x4}#{2}#{{e5323777-f976-4f5b-9b55-b94699c46e44}}", vid, pid, number);
                    DevicePropertiesList.Add(device);
                    found = true;
                }
                number++;
            }
            return found;
        }
    }
}
