/*
 * Holds native imports plus Grabber's licence check and device discovery. CheckLicense compares
 * the given string with DeriveLicense's key, built from the C: volume serial number and the local
 * time to the minute through three rounds of MD5. With a valid licence, LockForDevices fills
 * DeviceList from the native enumeration and types each device by the VID/PID in its symbolic
 * link. getDeviceProperties then reads formats by DeviceList index, so it relies on LockForDevices
 * having run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Tellevio.Vision6Grabber
{
    public partial class Grabber
    {
        [DllImport("ole32.dll")]
        private static extern int CoInitializeEx(IntPtr pvReserved, uint dwCoInit);
        [DllImport("ole32.dll")]
        private static extern void CoUninitialize();
        [DllImport("mfplat.dll")]
        private static extern int MFStartup(uint Version, uint dwFlags);
        [DllImport("mfplat.dll")]
        private static extern int MFShutdown();
        [DllImport("user32.dll")]
        private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, IntPtr pvParam, uint fWinIni);
        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetVolumeInformation(string Volume, StringBuilder VolumeName, UInt32 VolumeNameSize, out UInt32 SerialNumber,
            out UInt32 SerialNumberLength, out UInt32 flags, StringBuilder fs, UInt32 fs_size);

        /// <summary>
        /// This overload and the one below take int and wrap it in an IntPtr for the imported
        /// functions.
        /// </summary>
        private static int CoInitializeEx(int pvReserved, uint dwCoInit)
        {
            return CoInitializeEx(new IntPtr(pvReserved), dwCoInit);
        }

        private static bool SystemParametersInfo(uint uiAction, uint uiParam, int pvParam, uint fWinIni)
        {
            return SystemParametersInfo(uiAction, uiParam, new IntPtr(pvParam), fWinIni);
        }

        // The licence is the key that the program derives for this machine (volume C:) and this minute.
        private Boolean CheckLicense(String License)
        {
            String Key;
            try
            {
                // Any exception while deriving the key makes the check fail instead of
                // propagating.
                Key = DeriveLicense();
            }
            catch (Exception e)
            {
                WriteLine("CheckLicense: " + e.GetType().Name);
                return false;
            }
            // The comparison is exact and ordinal, and null never matches. Because the key
            // includes the current minute, a given licence string matches only during the minute
            // it was derived for, on a volume with the same serial.
            return License != null && String.CompareOrdinal(License, Key) == 0;
        }

        private static String DeriveLicense()
        {
            String HardwareKey;
            uint sn;
            uint mcl;
            uint fsf;
            StringBuilder VolumeName = new StringBuilder(256);
            StringBuilder FileSystemName = new StringBuilder(256);

            // The return value is not checked; the serial is written to sn.
            GetVolumeInformation("C:\\", VolumeName, (uint)VolumeName.Capacity - 1, out sn, out mcl, out fsf, FileSystemName, (uint)FileSystemName.Capacity - 1);
            // The shift drops the low three bits; for example, 1000 becomes 125. The largest
            // result has nine decimal digits.
            sn >>= 3;

            HardwareKey = sn.ToString();

            // The parts are day, month abbreviation, year, hour and minute. With a three-letter
            // month this is 17 characters. The abbreviation follows the current culture.
            String Date = DateTime.Now.ToString("dd_MMM_yyyy_HH_mm");

            String MD5 = "LICENSE_SALT_PLACEHOLDER_0000000";

            String Key1 = "";

            // The loop length is the smaller of the serial's digit count and the date length;
            // serial 125 gives 3.
            Int32 KeyLengh = HardwareKey.Length;
            if (KeyLengh > Date.Length) { KeyLengh = Date.Length; }

            // Step i interleaves serial digit i, date character i+1 and constant character i+2, so
            // the constant needs at least KeyLengh+2 characters.
            for (int i = 0; i < KeyLengh; ++i)
            {
                Key1 += HardwareKey[i].ToString();
                Key1 += Date[i + 1].ToString();
                Key1 += MD5[i + 2].ToString();
            }
            Key1 = getMd5Hash(Key1);

            String Key2 = "";
            // This loop mirrors the first from the ends: i=1 takes the last serial digit,
            // Date[len-2] and the constant's character len-3.
            for (int i = 1; i <= KeyLengh; ++i)
            {
                Key2 += HardwareKey[HardwareKey.Length - i].ToString();
                Key2 += Date[Date.Length - (i + 1)].ToString();
                Key2 += MD5[MD5.Length - (i + 2)].ToString();
            }
            Key2 = getMd5Hash(Key2);

            String Key3 = "";
            // Key1 and Key2 are 32 hex characters each, so the loop also reads the constant's
            // first 32 characters and builds 96 characters.
            for (int i = 0; i < Key1.Length; ++i)
            {
                Key3 += Key1[i].ToString();
                Key3 += Key2[i].ToString();
                Key3 += MD5[i].ToString();
            }
            Key3 = getMd5Hash(Key3);

            String Lizence = "";
            // Taking every other character of the 32-character hash gives a 16-character licence.
            for (int i = 0; i < Key3.Length; i += 2)
            {
                Lizence += Key3[i];
            }
            return Lizence;
        }

        private static string getMd5Hash(string input)
        {
            MD5 md5Hasher = MD5.Create();
            // Encoding.Default turns a localized, non-ASCII month abbreviation into bytes that
            // depend on the platform's default encoding.
            byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so the 16-byte MD5 gives 32
                // characters.
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }

        // Fills DeviceList from the capture devices the native part enumerates; the type comes from the VID/PID in the symbolic link.
        private unsafe void LockForDevices()
        {
            // Without a licence, DeviceList keeps its previous content, because the Clear below is
            // skipped.
            if (IsLicense == false)
            {
                return;
            }
            IMFActivate** ppDevices = null;
            uint count = 0;
            DeviceList.Clear();
            // A negative HRESULT leaves DeviceList empty, since it was already cleared.
            if (Drawing.EnumDevices(&ppDevices, &count) < 0)
            {
                WriteLine("LockForDevices: no capture devices");
                return;
            }
            for (int i = 0; i < count; i++)
            {
                sDevice dev = new sDevice();
                dev.IMF = ppDevices[i];
                // Each index equals the device's position in DeviceList, which getDeviceProperties
                // uses.
                dev.index = DeviceList.Count;
                dev.name = Drawing.GetFriendlyName(ppDevices[i]);
                dev.SYMBOLIC_LINK = Drawing.GetSymbolicLink(ppDevices[i]);
                dev.DevicePath = dev.SYMBOLIC_LINK;
                dev.DeviceID = DeviceIDFromLink(dev.SYMBOLIC_LINK);
                dev.type = eDeviceType.DT_None;
                // A missing key or unreadable hex gives 0. The first supported entry whose VID and
                // PID both match sets the type; with no match the type stays DT_None.
                uint vid = HexAfter(dev.SYMBOLIC_LINK, "vid_"), pid = HexAfter(dev.SYMBOLIC_LINK, "pid_");
                foreach (sVision6_Supportet_Devices sup in Vision6_Supportet_Devices)
                {
                    if (sup.VID == vid && sup.PID == pid)
                    {
                        dev.type = sup.Type;
                        break;
                    }
                }
                DeviceList.Add(dev);
            }
            Drawing.FreeDevices(ppDevices);
        }

        // \\?\usb#vid_eb1a&pid_2820#5&1a2b#{guid}  ->  USB\VID_EB1A&PID_2820\5&1A2B
        private static String DeviceIDFromLink(String link)
        {
            String id = link;
            // This strips the four-character "\\?\" prefix.
            if (id.StartsWith("\\\\?\\")) id = id.Substring(4);
            // The part from the last "#{", the interface GUID, is cut off only when it appears
            // after the first character.
            if (id.LastIndexOf("#{") > 0) id = id.Substring(0, id.LastIndexOf("#{"));
            return id.Replace('#', '\\').ToUpperInvariant();
        }

        private static uint HexAfter(String s, String key)
        {
            // The search ignores case and takes the first occurrence only.
            int pos = s.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            uint value = 0;
            // Exactly four characters after the key are parsed; "vid_eb1a" gives 0xEB1A, which is
            // 60186. A failed parse leaves 0.
            if (pos >= 0 && pos + key.Length + 4 <= s.Length)
            {
                UInt32.TryParse(s.Substring(pos + key.Length, 4), System.Globalization.NumberStyles.HexNumber, null, out value);
            }
            return value;
        }

        // Fills Subtypes_1/2 with the formats of the device at index.
        private unsafe void getDeviceProperties(byte Camid, int index)
        {
            // Camid 1 fills Subtypes_1, and any other value fills Subtypes_2. The list is cleared
            // first, so an invalid index leaves it empty.
            List<sSubtype> list = (Camid == 1) ? Subtypes_1 : Subtypes_2;
            list.Clear();
            if (index < 0 || index >= DeviceList.Count)
            {
                return;
            }
            IMFActivate* dev = DeviceList[index].IMF;
            int n = Drawing.GetMediaTypeCount(dev);
            for (int i = 0; i < n; i++)
            {
                _GUID subtype;
                uint width, height, num, den;
                if (Drawing.GetMediaType(dev, i, &subtype, &width, &height, &num, &den) < 0)
                {
                    // The first failing media type ends the list, so each st.index equals the
                    // entry's position in the list.
                    break;
                }
                sSubtype st = new sSubtype();
                st.value = MediaTypeHelper.FromGUID(&subtype);
                st.Breite = (int)width;
                st.Höhe = (int)height;
                st.pNumerator = (int)num;
                st.pDenominator = (int)den;
                st.index = i;
                list.Add(st);
            }
        }
    }
}
