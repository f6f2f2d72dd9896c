/*
 * Holds the data types that describe capture devices, their media subtypes and camera settings,
 * and drives a CCTV Commander box over an FTDI USB serial link. CCTV_Control keeps one handle in
 * FT_CTRL_Port, and null there means closed. OpenCCTV finds the device through LookForCCTV, then
 * opens and configures it; it does nothing more if the port is already open. CheckConnection
 * closes a port that stopped answering, so a later OpenCCTV can reopen it. SendCommand needs an
 * open port and logs through the WriteLine delegate given to the constructor.
 */
using System;
using Tellevio.Wireless;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Management;
using System.Timers;
using System.Security.Cryptography;

namespace Tellevio.Vision6Grabber
{
    public class sDevice
    {
        public unsafe IMFActivate* IMF;
        public string name;
        public int index;
        public eDeviceType type;
        public string SYMBOLIC_LINK;
        public string DevicePath;
        public string DeviceID;
        public override string ToString()
        {
            return name;

        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            bool ret;
            sDevice comp = null;
            // Only an exact sDevice can match, not a derived type. Two devices are equal when both
            // name and SYMBOLIC_LINK compare equal, case-sensitively. String.Compare treats two
            // nulls as equal, so devices with null links and the same name match.
            if (obj == null || obj.GetType() != typeof(sDevice))
            {
                ret = false;
            }
            else
            {
                comp = (sDevice)obj;
                if (String.Compare(comp.name, name) == 0 && String.Compare(comp.SYMBOLIC_LINK, SYMBOLIC_LINK) == 0)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            return ret;

        }
    }
    /// <summary>
    /// ToString gives the subtype's GUID name, its size and a whole-number frame rate.
    /// </summary>
    public class sSubtype
    {
        public Guid value;
        public int Breite, Höhe;
        public int pNumerator;
        public int pDenominator;
        public int index;


        public override string ToString()
        {

            string ret = MediaTypeHelper.getGUIDNameConst(value);

            ret = ret + " " + Breite + "x" + Höhe;
            if (pDenominator != 0)
            {
                // Integer division truncates, so 30000/1001 gives 29. A zero denominator leaves
                // the rate out instead of dividing by zero.
                int frate = pNumerator / pDenominator;
                ret = ret + " " + frate.ToString();
            }
            return ret;


        }

    }
    public class sControlDevice
    {
        public string Name;
        public eDeviceType Type;
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// Plain container for camera state values, with no logic of its own.
    /// </summary>
    public class sCamSettings
    {
        public UInt16 ModellTyp;
        public UInt16 ROMVersion;
        public UInt16 CamID;
        public UInt16 ZoomPosition;
        public bool DigitalZoom;
        public bool DigitalZoomMode;
        public UInt16 FocusPosition;
        public UInt16 FocusNearLimit;
        public bool AutoFocus;
        public Byte AutoFocusMode;
        public bool AutoFocusSensitivity;
        public Byte BrightPosition;
        public Byte GainPosition;
        public Byte IrisPosition;
        public Byte ShutterPosition;
        public Byte RGainPosition;
        public Byte BGainPosition;
        public Byte AperturePosition;
        public Byte ExposureMode;
        public Byte PictureEffect;
        public Byte WhiteBalanceMode;
        public Byte ColorGain;
        public Byte ColorHue;
        public bool SlowShutter;
        public bool ExposureComp;
        public Byte ExposureCompPosition;
        public bool Backlight;
        public bool Spiegeln;
        public bool Kopfstellen;
        public bool SpotAE;
        public bool FreezeMode;

    }

    public class CCTV_Control
    {
        /// <summary>
        /// Non-null only between a successful OpenCCTV and CloseCCTV; the other methods use it as
        /// the open flag.
        /// </summary>
        public unsafe void* FT_CTRL_Port = null;
        public int CTRL_index;
        /// <summary>
        /// Log sink supplied by the constructor; status and reply messages go through it.
        /// </summary>
        public CCTV_Control.WriteLine write;
        public unsafe void* ftHandle;
        public CCTV_Control(WriteLine WL)
        {
            write = WL;
        }
        public unsafe void CloseCCTV()
        {
            write("Closing CCTV Commander...");
            // A second close is harmless: the pointer is cleared after FT_Close, so that call only
            // logs.
            if (FT_CTRL_Port != null)
            {
                Module1.FT_Close(FT_CTRL_Port);
                FT_CTRL_Port = null;
            }
            write("CCTV Commander Closed");
        }
        public unsafe bool IsOpen
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                if (FT_CTRL_Port != null)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
                return ret;

            }
        }
        // The CCTV Commander is the FTDI device whose description names it; CTRL_index is its index.
        public unsafe bool LookForCCTV()
        {
            // The first query asks only for the number of attached FTDI devices. Each index is
            // then queried for its description into a 64-byte buffer, read as a null-terminated
            // string, and the first description containing CCTV is taken.
            UInt32 count = 0;
            byte* desc = stackalloc byte[64];
            if (Module1.FT_ListDevices(&count, null, Module1.FT_LIST_NUMBER_ONLY) == 0)
            {
                for (int i = 0; i < count; i++)
                {
                    if ((Module1.FT_ListDevices((void*)i, desc, Module1.FT_LIST_BY_INDEX | Module1.FT_OPEN_BY_DESCRIPTION) == 0)
                        && new String((sbyte*)desc).Contains("CCTV"))
                    {
                        CTRL_index = i;
                        return true;
                    }
                }
            }
            // No match, or a failed count, leaves -1; OpenCCTV never passes this to FT_Open
            // because LookForCCTV has already returned false.
            CTRL_index = -1;
            return false;
        }
        public unsafe bool OpenCCTV()
        {
            void* handle = null;
            // Already open: returns true without reopening or reconfiguring.
            if (FT_CTRL_Port != null)
            {
                return true;
            }
            if (LookForCCTV() && (Module1.FT_Open(CTRL_index, &handle) == 0))
            {
                FT_CTRL_Port = handle;
                // Serial settings are 9600 baud, 8 data bits, one stop bit and no parity, with 500
                // ms read and write timeouts.
                Module1.FT_SetBaudRate(handle, 9600);
                Module1.FT_SetDataCharacteristics(handle, 8, 0, 0);
                Module1.FT_SetTimeouts(handle, 500, 500);
                return true;
            }
            // Reached both when no CCTV device is listed and when FT_Open fails.
            write("CCTV Commander not found");
            return false;
        }
        // A device that was pulled no longer reports its queue: the port is closed, to be opened again.
        public unsafe bool CheckConnection()
        {
            UInt32 rx = 0;
            // Only an open port is probed; a nonzero FT_GetQueueStatus result counts as lost.
            if ((FT_CTRL_Port != null) && (Module1.FT_GetQueueStatus(FT_CTRL_Port, &rx) != 0))
            {
                CloseCCTV();
            }
            return FT_CTRL_Port != null;
        }
        // Sends an ASCII command such as "k7;1\r" and logs what the commander answers.
        public unsafe bool SendCommand(string command)
        {
            // Characters outside ASCII are sent as '?' bytes; a closed port returns false before
            // anything is written.
            byte[] data = System.Text.Encoding.ASCII.GetBytes(command);
            UInt32 written = 0, rx = 0, read = 0;
            if (FT_CTRL_Port == null)
            {
                return false;
            }
            fixed (byte* p = data)
            {
                if (Module1.FT_Write(FT_CTRL_Port, p, (uint)data.Length, &written) != 0)
                {
                    write("CCTV Commander: sending " + command.Trim() + " failed");
                    return false;
                }
            }
            // Short pause so the reply can arrive before the queue is polled; a slower reply is
            // not logged by this call.
            Module1.Sleep(50);
            if ((Module1.FT_GetQueueStatus(FT_CTRL_Port, &rx) == 0) && (rx > 0))
            {
                // The buffer is sized to the queued count, but only the bytes actually read are
                // decoded. True is returned whether or not a reply came.
                byte[] reply = new byte[rx];
                fixed (byte* p = reply)
                {
                    Module1.FT_Read(FT_CTRL_Port, p, rx, &read);
                }
                write("CCTV Commander: " + System.Text.Encoding.ASCII.GetString(reply, 0, (int)read).Trim());
            }
            return true;
        }
        /// <summary>
        /// Signature of the log callback; each call passes one message.
        /// </summary>
        public delegate void WriteLine(string Msg);
    }
}
