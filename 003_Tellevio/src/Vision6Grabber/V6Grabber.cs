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
            String ret = name;
            return ret;

        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            bool ret;
            sDevice comp = null;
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
    public class sSubtype
    {
        public Guid value;
        public int Breite, Höhe;
        public int pNumerator;
        public int pDenominator;
        public int index;


        public override string ToString()
        {

            string ret = null;
            ret = MediaTypeHelper.getGUIDNameConst(value);

            ret = ret + " " + Breite + "x" + Höhe;
            if (pDenominator != 0)
            {
                int frate = (int)(pNumerator / pDenominator);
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
            String ret = Name;

            return ret;
        }
    }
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
        public unsafe void* FT_CTRL_Port = null;
        public int CTRL_index;
        public CCTV_Control.WriteLine write;
        public unsafe void* ftHandle;
        public CCTV_Control(WriteLine WL)
        {
            write = WL;
        }
        public unsafe void CloseCCTV()
        {
            write("Closing CCTV Commander...");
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
        public delegate void WriteLine(string Msg);
    }
}
