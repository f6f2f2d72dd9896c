/*
 * Wraps a VideoControl preview object behind a license check and tracks which capture device and
 * media subtype are chosen for camera 1 and camera 2. A valid license makes the constructor fill
 * the table of supported USB vendor/product IDs and empty device and subtype lists, and then start
 * COM and Media Foundation. Callers choose devices and subtypes by camera id 1 or 2, call setHWND
 * to create the preview, and then call Start_Capture, which resolves the stored indices into
 * sDevice and sSubtype objects. Most other public methods forward to the preview only when it
 * exists and the license is valid, and return a fixed default otherwise. Close reverses the
 * startup steps.
 */
using System;
using System.Management;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Collections.Generic;
using Tellevio.Wireless;
using System.Drawing;

namespace Tellevio.Vision6Grabber
{
    /// <summary>
    /// Callback used for log output; it is passed into every VideoControl created by setHWND, and
    /// Close calls it unconditionally.
    /// </summary>
    public delegate void TellevioLogWirteLine(String Message);
    public delegate void WirelessCamStateChange(eWirelessCamState State);
    public partial class Grabber
    {
        public enum ImageFormat
        {
            IF_BMP = 0,
            IF_PNG,
            IF_JPG,
        }
        /// <summary>
        /// One table row linking a USB vendor ID and product ID to the device type this code
        /// reports for it.
        /// </summary>
        public class sVision6_Supportet_Devices
        {
            public eDeviceType Type;
            public uint VID;
            public uint PID;
            public sVision6_Supportet_Devices(uint p_Vid,uint p_Pid,eDeviceType p_Type)
	        {
                VID = p_Vid;
                PID = p_Pid;
                Type = p_Type;
	        }
        }
        /// <summary>
        /// Stays null when the license check fails, as do the device and subtype lists.
        /// </summary>
        public List<sVision6_Supportet_Devices> Vision6_Supportet_Devices;
        /// <summary>
        /// Set only in the constructor; nearly every public method tests it with the preview before
        /// doing anything.
        /// </summary>
        private Boolean IsLicense;
        private VideoControl preview;
        private List<sDevice> DeviceList;
        private List<sSubtype> Subtypes_1;
        private List<sSubtype> Subtypes_2;
        /// <summary>
        /// Indices into DeviceList and into Subtypes_1/Subtypes_2; -1 means nothing is chosen, and
        /// every reader checks the range before indexing.
        /// </summary>
        private int currentDevice_1;
        private int currentSubtype_1;
        private int currentDevice_2;
        private int currentSubtype_2;
        /// <summary>
        /// Read only by Start_Capture, so a change takes effect at the next capture start.
        /// </summary>
        private Boolean FrameRateMaxTo25;
        private TellevioLogWirteLine WriteLine;
        private WirelessCamStateChange OnCamStateChange;

        public Grabber(String License,TellevioLogWirteLine pWriteLine,WirelessCamStateChange CamStateChange)
        {
            WriteLine = pWriteLine;
            OnCamStateChange = CamStateChange;
            FrameRateMaxTo25 = false;
            IsLicense = false;
            if (CheckLicense(License))
            {
                IsLicense = true;
                Vision6_Supportet_Devices = new List<sVision6_Supportet_Devices>();
                // This row and the next share vendor 0xEB1A and product 0x2820, so the ID pair
                // alone does not separate DT_CCUIV from DT_CCU41.
                sVision6_Supportet_Devices Dev = new sVision6_Supportet_Devices(0xEB1A, 0x2820, eDeviceType.DT_CCUIV);
                 sVision6_Supportet_Devices Dev1 = new sVision6_Supportet_Devices(0xEB1A, 0x2820, eDeviceType.DT_CCU41);
                 sVision6_Supportet_Devices Dev2 = new sVision6_Supportet_Devices(0x04B4, 0x01fc, eDeviceType.DT_USB3);
                 sVision6_Supportet_Devices Dev3 = new sVision6_Supportet_Devices(0x046d, 0x0843, eDeviceType.DT_MiniCam_930);
                 sVision6_Supportet_Devices Dev4 = new sVision6_Supportet_Devices(0x2935, 0x1, eDeviceType.DT_CCTV_USB3);
                 sVision6_Supportet_Devices Dev5 = new sVision6_Supportet_Devices(0x2935, 0x6, eDeviceType.DT_CCTV_USB3);
                 sVision6_Supportet_Devices Dev6 = new sVision6_Supportet_Devices(0x2A12, 0x2, eDeviceType.DT_CCU5);
                 sVision6_Supportet_Devices Dev7 = new sVision6_Supportet_Devices(0x046d, 0x085C, eDeviceType.DT_MiniCam_922);
                 
                Vision6_Supportet_Devices.Add(Dev);
                Vision6_Supportet_Devices.Add(Dev1);
                Vision6_Supportet_Devices.Add(Dev2);
                Vision6_Supportet_Devices.Add(Dev3);
                Vision6_Supportet_Devices.Add(Dev4);
                Vision6_Supportet_Devices.Add(Dev5);
                Vision6_Supportet_Devices.Add(Dev6);
                Vision6_Supportet_Devices.Add(Dev7);
                DeviceList = new List<sDevice>();
                Subtypes_1 = new List<sSubtype>();
                Subtypes_2 = new List<sSubtype>();
                currentDevice_1 = -1;
                currentSubtype_1 = -1;
                currentDevice_2 = -1;
                currentSubtype_2 = -1;
                // Its success value is discarded, so a Media Foundation startup failure does not
                // clear IsLicense.
                InitializeApplication();
            }
        }

        public Boolean CheckLicence()
        {
            return IsLicense;
        }

        /// <summary>
        /// LockForDevices runs first, and the returned list is the internal instance, so changes
        /// made by the caller affect the stored device indices.
        /// </summary>
        public List<sDevice> getDeviceList()
        {
            LockForDevices();
            return DeviceList;
        }

        /// <summary>
        /// Returns null when the license is missing, Camid is neither 1 nor 2, or no device has
        /// been chosen for that camera.
        /// </summary>
        public String getCurrentDevice(byte Camid)
        {
            if (IsLicense && Camid == 1 && currentDevice_1 >= 0 && currentDevice_1 < DeviceList.Count)
            {
                return DeviceList[currentDevice_1].name;
            }
            if (IsLicense && Camid == 2 && currentDevice_2 >= 0 && currentDevice_2 < DeviceList.Count)
            {
                return DeviceList[currentDevice_2].name;
            }
            return null;
        }

        /// <summary>
        /// Position k in the returned strings matches subtype index k accepted by setSubtype for
        /// the same camera; the list is empty without a license or for other ids.
        /// </summary>
        public List<String> getSubtypes(byte Camid)
        {
            List<String> subtypes = new List<string>();
            if (Camid == 1 && IsLicense)
            {
                foreach (sSubtype st in Subtypes_1)
                {
                    subtypes.Add(st.ToString());
                }
            }
            else if (Camid == 2 && IsLicense)
            {
                foreach (sSubtype st in Subtypes_2)
                {
                    subtypes.Add(st.ToString());
                }
            }
            return subtypes;
        }

        /// <summary>
        /// Stores the index with no range check; Start_Capture ignores it later if it falls outside
        /// the subtype list. Camids other than 1 and 2 change nothing.
        /// </summary>
        public void setSubtype(byte Camid, int index)
        {
            if (Camid == 1)
            {
                currentSubtype_1 = index;
            }
            if (Camid == 2)
            {
                currentSubtype_2 = index;
            }
        }

        public sSubtype getcurrentSubtype()
        {
            if (preview != null && IsLicense)
            {
                return preview.getcurrentSubtype();
            }
            return null;
        }

        /// <summary>
        /// The loop does not stop at the first match, so if several entries are equal to dev the
        /// last one wins.
        /// </summary>
        public void setDevice(byte Camid, sDevice dev)
        {
            if (dev != null)
            {
                foreach (sDevice t in DeviceList)
                {
                    if (t.Equals(dev) && IsLicense)
                    {
                        if (Camid == 1)
                        {
                            currentDevice_1 = t.index;
                            // The subtype is reset to -1 so an index chosen for the previous
                            // device does not carry over to the new one.
                            currentSubtype_1 = -1;
                            getDeviceProperties(1, t.index);
                        }
                        if (Camid == 2)
                        {
                            currentDevice_2 = t.index;
                            currentSubtype_2 = -1;
                            getDeviceProperties(2, t.index);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches names case-insensitively; as in the other overload, the last matching entry
        /// wins.
        /// </summary>
        public void setDevice(byte Camid, String name)
        {
            foreach (sDevice t in DeviceList)
            {
                if (String.Compare(t.name, name,true) == 0 && IsLicense)
                {
                    if (Camid == 1)
                    {
                        currentDevice_1 = t.index;
                        currentSubtype_1 = -1;
                        getDeviceProperties(1, t.index);
                    }
                    if (Camid == 2)
                    {
                        currentDevice_2 = t.index;
                        currentSubtype_2 = -1;
                        getDeviceProperties(2, t.index);
                    }


                }
            }
        }

        /// <summary>
        /// setHWND must have been called first, since preview is used here without a null check. It
        /// returns a zero pointer when camera 1 has no valid device.
        /// </summary>
        public IntPtr Start_Capture()
        {
            sDevice C1 = null, C2;
            sSubtype S1 = null, S2 = null;
            C2 = null;
            if (IsLicense && currentDevice_1 >= 0 && currentDevice_1 < DeviceList.Count)
            {
                C1 = DeviceList[currentDevice_1];
                // A subtype index of -1 or out of range leaves S1 null, and it is passed to
                // StartCapture as null.
                if (currentSubtype_1 >= 0 && currentSubtype_1 < Subtypes_1.Count)
                {
                    S1 = Subtypes_1[currentSubtype_1];
                }
                // Camera 2 is used only when camera 1 is valid and camera 2 points to a different
                // list entry; choosing the same device for both cameras gives a one-camera
                // capture.
                if (currentDevice_2 >= 0 && currentDevice_2 < DeviceList.Count && IsLicense && C1 != DeviceList[currentDevice_2])
                {
                    C2 = DeviceList[currentDevice_2];
                    if (currentSubtype_2 >= 0 && currentSubtype_2 < Subtypes_2.Count)
                    {
                        S2 = Subtypes_2[currentSubtype_2];
                    }
                    return preview.StartCapture(C1, S1, C2, S2, FrameRateMaxTo25);
                }
                return preview.StartCapture(C1, S1, null, null, FrameRateMaxTo25);
            }
            return new System.IntPtr(0);
        }

        /// <summary>
        /// True if the device of either camera has type DT_CCUIV or DT_CCU41.
        /// </summary>
        public Boolean is_currentDevice_CCU()
        {
            sDevice device = null;
            if (IsLicense && currentDevice_1 >= 0 && currentDevice_1 < DeviceList.Count)
            {
                device = DeviceList[currentDevice_1];

                if (device.type == eDeviceType.DT_CCUIV || device.type == eDeviceType.DT_CCU41)
                {
                    return true;
                }
            }
            if (IsLicense && currentDevice_2 >= 0 && currentDevice_2 < DeviceList.Count)
            {
                device = DeviceList[currentDevice_2];

                if (device.type == eDeviceType.DT_CCUIV || device.type == eDeviceType.DT_CCU41)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates a new VideoControl on each call and replaces any earlier one, which is not
        /// closed here.
        /// </summary>
        public void setHWND(IntPtr HW)
        {
            preview = new VideoControl(WriteLine,HW, OnCamStateChange);
        }

        /// <summary>
        /// Truncates the preview's frame rate to Int32 and returns 0 when there is no preview or
        /// license.
        /// </summary>
        public Int32 getFPS()
        {
            if (preview != null && IsLicense)
            {
                return (Int32)preview.getFPS();
            }
            else
            {
                return 0;
            }
        }

        public Int32 RenderFrame()
        {
            if (preview != null && IsLicense)
            {
                return preview.RenderFrame();
            }
            return -1;
        }

        public Boolean is2PreviewSystem()
        {
            if (preview != null && IsLicense)
            {
                return preview.is2PreviewSystem();
            }
            else
            {
                return false;
            }
        }

        public Boolean is2CamCCUIV()
        {
            if (preview != null && IsLicense)
            {
                return preview.is2CamCCUIV();
            }
            else
            {
                return false;
            }
        }


        public void CalcTable()
        {
            if (preview != null && IsLicense)
            {
                preview.CalcTable();
            }
        }

        public void setPIPPostion(eKT_PIP PIP_Pos)
        {
            if (preview != null && IsLicense)
            {
                preview.setPIPPostion(PIP_Pos);
            }
        }

        public void setPIPSize(byte PIP_Size)
        {
            if (preview != null && IsLicense)
            {
                preview.setPIPSize(PIP_Size);
            }
        }

        public void setKameraTeilung(eKameraTeilung pos)
        {
            if (preview != null && IsLicense)
            {
                preview.setKameraTeilung(pos);
            }
        }

        public void setOverlaySize(int Width, int Height)
        {
            if (preview != null && IsLicense)
            {
                preview.setOverlaySize(Width, Height);
            }
        }

        public Int32 CreateOverlay()
        {
            if (preview != null && IsLicense)
            {
                return preview.CreateOverlay();
            }
            return -1;
        }

        public void EnableOverlay(Boolean value)
        {
            if (preview != null && IsLicense)
            {
                preview.EnableOverlay(value);
            }
        }

        public void setOverlayPosition(int Left, int Top, int Height, int Width, int Monitor)
        {
            if (preview != null && IsLicense)
            {
                preview.setOverlayPosition(Left, Top, Height, Width, Monitor);
            }
        }

        public void ZoomTextStateChange(Boolean value)
        {
            if (preview != null && IsLicense)
            {
                preview.ZoomTextStateChange(value);
            }
        }

        public void SuperNovaStateChange(Boolean value)
        {
            if (preview != null && IsLicense)
            {
                preview.SuperNovaStateChange(value);
            }
        }

        public Boolean isOverlayavailable()
        {
            if (preview != null && IsLicense)
            {
                return preview.isOverlayavailable();
            }
            return false;
        }

        public Boolean isOverlayInUse()
        {
            if (preview != null && IsLicense)
            {
                return preview.isOverlayInUse();
            }
            return false;
        }

        public Boolean IsMultiMonitorOverlaySupported()
        {
            if (preview != null && IsLicense)
            {
                return preview.IsMultiMonitorOverlaySupported();
            }
            return false;
        }
        public eOverlayType OverlayType()
        {
            if (preview != null && IsLicense)
            {
                return preview.OverlayType();
            }
            return eOverlayType.OT_None;
        }
        public Int32 DestroyOverlay()
        {
            if (preview != null && IsLicense)
            {
                return preview.DestroyOverlay();
            }
            return -1;
        }
        public void setColor(byte Camid,Color ForeColor, Color BackColor)
        {
            if (preview != null && IsLicense)
            {
                preview.setColor(Camid,ForeColor, BackColor);
            }
        }
        public void setColor( Color ForeColor, Color BackColor)
        {
            if (preview != null && IsLicense)
            {
                preview.setColor(ForeColor, BackColor);
            }
        }
        public void SendVideoCommand(byte Camid, eVideoCommand command, int value)
        {
            if (preview != null && IsLicense)
            {
                preview.SendVideoCommand(Camid,command, value);
            }
        }
        public void SendVideoCommand(eVideoCommand command, int value)
        {
            if (preview != null && IsLicense)
            {
                preview.SendVideoCommand(command, value);
            }
        }

        public void setPAL_Mode(Boolean value)
        {
            if (preview != null && IsLicense)
            {
                preview.setPAL_Mode( value);
            }
        }



        public void setHighRes_Mode_CCU(Boolean value)
        {
            if (preview != null && IsLicense)
            {
                preview.setHighRes_Mode(value);
            }
        }

        /// <summary>
        /// Tears down in the reverse order of startup: overlay, capture and device first, then
        /// Media Foundation, then COM.
        /// </summary>
        public void Close()
        {

            WriteLine("Close Device");

            if (preview != null && IsLicense)
            {
                preview.DestroyOverlay();
                preview.Stop_Capture();
                preview.CloseDevice();
                // The reference is cleared before the garbage collection below, so the preview and
                // anything it holds can be finalized there.
                preview = null;
                MFShutdown();

                CoUninitialize();

                // Collecting twice, each time waiting for finalizers, also frees objects that the
                // first round of finalizers released.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Repeats the SystemParametersInfo call from InitializeApplication with 1 where
                // that call passes 0, reversing the setting made at startup.
                SystemParametersInfo(0x0011, 1, 0, 0x0002);
                
            }
        }

        /// <summary>
        /// Wraps the value from preview.ResetDirectX in an IntPtr, and returns IntPtr.Zero when
        /// there is no preview or license.
        /// </summary>
        public unsafe System.IntPtr ResetDirectX()
        {
            if (preview != null && IsLicense)
            {
                return new System.IntPtr(preview.ResetDirectX());
            }
            return IntPtr.Zero;
        }

        public void ChangeCam(byte Camid)
        {
            if (preview != null && IsLicense)
            {
                preview.ChangeCam(Camid);
            }
        }

        public Boolean isCCUaktiv()
        {
            if (preview != null && IsLicense)
            {
                return preview.isCCUaktiv();
            }
            return false;
        }

        public List<sControlDevice> CheckForContolDevices()
        {
            List<sControlDevice> Devices = new List<sControlDevice>();
            if (preview != null && IsLicense)
            {
                Devices = preview.CheckForContolDevices();
            }
            return Devices;
        }

        public void Add_CCU41_DevicePath(String DeviceID, String DevicePath)
        {
            if (preview != null && IsLicense)
            {
                preview.Add_CCU41_DevicePath(DeviceID, DevicePath);
            }
        }

        public Boolean OpenContolDevice(String DevicePath)
        {
            if (preview != null && IsLicense)
            {
                return preview.OpenContolDevice(DevicePath);
            }
            return false;
        }

        public Boolean OpenContolDevice(eDeviceType type)
        {
            if (preview != null && IsLicense)
            {
                return preview.OpenContolDevice(type);
            }
            return false;
        }

        public eDeviceType getControlType()
        {
            if (preview != null && IsLicense)
            {
                return preview.getControlType();
            }
            return eDeviceType.DT_None;
        }

        public Int32 getCamAnz()
        {
            if (preview != null && IsLicense)
            {
                return preview.getCamAnz();
            }
            return 0;
        }

        public Int32 CheckCamID()
        {
            if (preview != null && IsLicense)
            {
                return preview.CheckCamID();
            }
            // Returns 3 when there is no preview or license.
            return 3;
        }

        public void WriteCamID(UInt16 id)
        {
            if (preview != null && IsLicense)
            {
                preview.WriteCamID(id);
            }
        }
        public void WriteCamID(eCamType id)
        {
            if (preview != null && IsLicense)
            {
                preview.WriteCamID(id);
            }
        }

        public void SendCamCommand(byte Camid,eCamCommand command, Int32 value)
        {
            if (preview != null && IsLicense)
            {
                preview.SendCamCommand( Camid,command, value);
            }
        }
        public void SendCamCommand(eCamCommand command, Int32 value)
        {
            if (preview != null && IsLicense)
            {
                preview.SendCamCommand( command, value);
            }
        }

        public void SetCamSettings(sCamSettings settings)
        {
            if (preview != null && IsLicense)
            {
                preview.SetCamSettings(settings);
            }
        }

        public sCamSettings GetCamSettings()
        {
            if (preview != null && IsLicense)
            {
                return preview.GetCamSettings();
            }
            // Without a preview or license, a freshly constructed settings object is returned
            // instead of null.
            return new sCamSettings();
        }

        public void SetFrameRateMaxTo25(Boolean value)
        {
            FrameRateMaxTo25 = value;
        }
        public void SetWireLessCam(Boolean value)
        {
            if (preview != null && IsLicense)
            {
                preview.SetWireLessCam(value);
            }
        }

        public void SetWireLessCam_AutoConnect(Boolean value)
        {
            if (preview != null && IsLicense)
            {
                preview.SetWireLessCam_AutoConnect(value);
            }
        }

        public void SetWireLessCam_DisconnectedScannIntervall(UInt32 value)
        {
            if (preview != null && IsLicense)
            {
                preview.SetWireLessCam_DisconnectedScannIntervall(value);
            }
        }

        public void SetWireLessCam_ConnectedScannIntervall(UInt32 value)
        {
            if (preview != null && IsLicense)
            {
                preview.SetWireLessCam_ConnectedScannIntervall(value);
            }
        }

        public void SetWireLessCam_Key(String key)
        {
            if (preview != null && IsLicense)
            {
                preview.SetWireLessCam_Key(key);
            }

        }

        public Boolean isAktCamWireless()
        {
            if (preview != null && IsLicense)
            {
                return preview.isAktCamWireless();
            }
            return false;
        }

        /// <summary>
        /// Calls GetSystemMetrics directly, so unlike most other methods it needs neither a license
        /// nor a preview.
        /// </summary>
        public int getScreenHeight()
        {
            int smH = GetSystemMetrics(1);
            return smH;
        }

        public int getScreenWidth()
        {
            int smW = GetSystemMetrics(0);
            return smW;
        }

        /// <summary>
        /// Returns true without doing anything when unlicensed, although the constructor only calls
        /// it after a successful license check.
        /// </summary>
        private Boolean InitializeApplication()
        {
            int hr = 0;
            if (IsLicense == false)
            {
                return true;
            }
            // Made before COM starts; Close makes the matching call with 1 as the second argument.
            SystemParametersInfo(0x0011, 0, 0, 0x0002);
            hr = CoInitializeEx(0, 0x00000006);
            // A negative HRESULT means failure, so MFStartup runs only when CoInitializeEx
            // succeeded, including the non-negative result it gives when COM is already
            // initialized on this thread.
            if (hr >= 0)
            {
                hr = MFStartup(0x20070, 0x0);
            }
            // True only if neither startup call returned a negative HRESULT.
            return ((hr < 0) ? false : true);
        }
    }

}
