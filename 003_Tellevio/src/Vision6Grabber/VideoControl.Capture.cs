/*
 * Builds and tears down VideoControl's camera previews. The constructor creates the draw device,
 * one frame delegate and one CamControl per camera, the WLAN camera and a zoom timer.
 * InitCPreview1/2 create a native preview per camera and keep it in Cam1_Preview or Cam2_Preview.
 * Stop_Capture pauses and stops previews without releasing them, whereas CloseDevice releases
 * them, the camera controls and Direct3D. Akt_Camid chooses the camera that getcurrentSubtype and
 * the two-argument setColor act on.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using VidGrabNoForm;

namespace Tellevio.Vision6Grabber
{
    internal partial class VideoControl
    {
        unsafe public VideoControl(TellevioLogWirteLine pWriteLine, IntPtr HW, WirelessCamStateChange CamStateChange)
        {
            WriteLine = pWriteLine;
            // The delegates are held in fields so they stay reachable while native code holds the
            // function pointers that InitCPreview makes from them.
            Log_WriteLine_ptr = new Tellevio_Log_WirteLine_wchar_t(Log_WirteLine_wchar_t);
            WindowHandle = (HWND__*)HW;
            m_draw = DrawDevice.New(WindowHandle);

            // One delegate per camera, so the native preview's frame callback reaches the matching
            // DrawFrame_Cam1 or DrawFrame_Cam2.
            my_drawFrame_Cam1 = new d_DrawFrame(DrawFrame_Cam1);
            my_drawFrame_Cam2 = new d_DrawFrame(DrawFrame_Cam2);

            Cam1_Control = new CamControl(WriteLine);
            Cam2_Control = new CamControl(WriteLine);

            OnCamStateChange = CamStateChange;
            MyWLANCam = new WLANCam(WriteLine);
            MyWLANCam.WirelessNotification += OnWirelessCamStateChange;

            // The timer fires every 100 ms but is not started here; Stop_Capture stops it.
            ZoomTimer = new System.Timers.Timer(100);
            ZoomTimer.Elapsed += OnZoomTimerEvent;

            // Windows 8 and later (6.2 and up) capture the CCU through the capture component
            Windows81 = (Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version >= new Version(6, 2));
        }

        unsafe public sSubtype getcurrentSubtype()
        {
            // Akt_Camid 2 selects camera 2, and any other value selects camera 1.
            CPreview* preview = (Akt_Camid == 2) ? Cam2_Preview : Cam1_Preview;
            _GUID subtype;
            uint width, height, num, den;

            // The result is null when the chosen camera has no preview or the native call returns
            // a negative HRESULT.
            if ((preview == null) || (Drawing.GetCurrentSubtype(preview, &subtype, &width, &height, &num, &den) < 0))
            {
                return null;
            }

            sSubtype result = new sSubtype();
            result.value = MediaTypeHelper.FromGUID(&subtype);
            result.Breite = (int)width;
            result.Höhe = (int)height;
            result.pNumerator = (int)num;
            result.pDenominator = (int)den;
            return result;
        }

        public void Stop_Capture()
        {
            ZoomTimer.Stop();
            Cam1_Pause();
            Cam2_Pause();
            if (Cam1_CCU_Win81_Preview != null)
            {
                Cam1_CCU_Win81_Preview.StopPreview();
            }
            if (Cam2_CCU_Win81_Preview != null)
            {
                Cam2_CCU_Win81_Preview.StopPreview();
            }
            if (MyWLANCam.isAktive())
            {
                MyWLANCam.Stop();
            }
            // The previews are paused or stopped but stay allocated; CloseDevice is what releases
            // them.
            CanUseWLANCam = false;
        }

        unsafe public void CloseDevice()
        {
            if (Cam1_Preview != null)
            {
                Drawing.CloseDevice(Cam1_Preview);
                Cam1_Preview = null;
            }
            if (Cam2_Preview != null)
            {
                Drawing.CloseDevice(Cam2_Preview);
                Cam2_Preview = null;
            }
            if (Cam1_CCU_Win81_Preview != null)
            {
                // The handler is detached before the reference is dropped, so a late frame no
                // longer reaches OnFrameBitmap_Cam1.
                Cam1_CCU_Win81_Preview.OnFrameBitmap -= OnFrameBitmap_Cam1;
                Cam1_CCU_Win81_Preview = null;
            }
            if (Cam2_CCU_Win81_Preview != null)
            {
                Cam2_CCU_Win81_Preview.OnFrameBitmap -= OnFrameBitmap_Cam2;
                Cam2_CCU_Win81_Preview = null;
            }
            Cam1_Control.Close();
            Cam2_Control.Close();
            // Resetting to DT_None marks both camera slots as having no device.
            Cam1_Device_Type = eDeviceType.DT_None;
            Cam2_Device_Type = eDeviceType.DT_None;
            if (m_draw != null)
            {
                Drawing.DestroyDirect3D(m_draw);
            }
        }

        unsafe private int InitCPreview1(sDevice Device, sSubtype Subtype, [MarshalAs(UnmanagedType.U1)] bool FrameRateMax)
        {
            WriteLine("Init CPreview Cam1");
            CPreview* preview = null;
            // InitCPreview sets the pointer only on success, so a failed init leaves Cam1_Preview
            // null.
            int hr = InitCPreview(1, Device, Subtype, FrameRateMax, &preview);
            Cam1_Preview = preview;
            return hr;
        }

        unsafe private int InitCPreview2(sDevice Device, sSubtype Subtype, [MarshalAs(UnmanagedType.U1)] bool FrameRateMax)
        {
            WriteLine("Init CPreview Cam2");
            CPreview* preview = null;
            int hr = InitCPreview(2, Device, Subtype, FrameRateMax, &preview);
            Cam2_Preview = preview;
            return hr;
        }

        // Opens the device in the chosen format (the device's own where none is chosen) and hands its frames to DrawFrame_Cam1/2.
        unsafe private int InitCPreview(byte Camid, sDevice Device, sSubtype Subtype, bool FrameRateMax, CPreview** ppPreview)
        {
            // Camid 2 takes camera 2's delegate, and any other value takes camera 1's.
            d_DrawFrame drawFrame = (Camid == 2) ? my_drawFrame_Cam2 : my_drawFrame_Cam1;
            CPreview* preview = Drawing.CreatePreview(WindowHandle, Marshal.GetFunctionPointerForDelegate(drawFrame), Marshal.GetFunctionPointerForDelegate(Log_WriteLine_ptr));
            _GUID subtype;
            int hr;

            // The chosen Guid is copied bit for bit into the native _GUID; both are 16 bytes.
            if (Subtype != null)
            {
                *(Guid*)&subtype = Subtype.value;
                // FrameRateMax passes 25 as the frame rate, otherwise 0.
                hr = Drawing.SetDevice(preview, Device.IMF, &subtype, (uint)Subtype.Breite, (uint)Subtype.Höhe, FrameRateMax ? 25u : 0u);
            }
            else
            {
                // With no chosen format, a null subtype and a 0×0 size are passed, so the native
                // side picks the format.
                hr = Drawing.SetDevice(preview, Device.IMF, null, 0, 0, FrameRateMax ? 25u : 0u);
            }

            uint width, height, num, den;
            // Success needs both SetDevice and a readback of the active format; the width and
            // height actually in use are then given to the draw device for this camera slot.
            if ((hr >= 0) && (Drawing.GetCurrentSubtype(preview, &subtype, &width, &height, &num, &den) >= 0))
            {
                Drawing.SetDeviceCapabilities(m_draw, Camid, (int)width, (int)height, 0);
                *ppPreview = preview;
                WriteLine("InitCPreview Cam" + Camid + " done");
            }
            else
            {
                Drawing.CloseDevice(preview);
                // A failure closes the half-built preview. The HRESULT is logged as eight hex
                // digits, so -1 shows as FFFFFFFF.
                WriteLine("InitCPreview Cam" + Camid + " failed: " + hr.ToString("X8"));
            }
            return hr;
        }

        unsafe private void OnFrameBitmap_Cam1(object sender, TFrameBitmapEventArgs e)
        {
            // Frames are dropped while camera 1 is paused or when there is no draw device.
            if ((VidGrabCam1_Pause == false) && (m_draw != null))
            {
                Drawing.DrawBitmap(m_draw, 1, e.frameBitmapHandle, e.bitmapWidth, e.bitmapHeight);
            }
        }

        unsafe private void OnFrameBitmap_Cam2(object sender, TFrameBitmapEventArgs e)
        {
            if ((VidGrabCam2_Pause == false) && (m_draw != null))
            {
                Drawing.DrawBitmap(m_draw, 2, e.frameBitmapHandle, e.bitmapWidth, e.bitmapHeight);
            }
        }

        unsafe public void setColor(byte Camid, Color ForeColor, Color BackColor)
        {
            if (m_draw != null)
            {
                // ToArgb gives a signed int, and the cast keeps its bits; for example, opaque
                // white becomes 0xFFFFFFFF.
                Drawing.SetColor(m_draw, Camid, (uint)ForeColor.ToArgb(), (uint)BackColor.ToArgb());
            }
        }

        public void setColor(Color ForeColor, Color BackColor)
        {
            // This overload applies the colours to the current camera, Akt_Camid.
            setColor(Akt_Camid, ForeColor, BackColor);
        }
    }
}
