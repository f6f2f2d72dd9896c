/*
 * Manages up to two video sources and feeds their frames and picture settings into one shared
 * native draw device, `m_draw`. Each slot is filled by either a native `CPreview` pipeline or a
 * `VideoGrabber` instance, and slot 2 can also carry a wireless camera stream. `StartCapture` runs
 * first: it orders the devices, creates the draw device, initialises slot 1 and then slot 2, and
 * returns the Direct3D surface that rendering uses. Later calls work on the slot in `Akt_Camid`,
 * which `ChangeCam` sets and which the overloads without a camera id rely on. Picture-processing
 * commands go to `Drawing` through `m_draw`, while camera hardware commands go to a `CamControl`,
 * the native preview or the wireless camera, chosen by each slot's stored device type. Most
 * methods that use `m_draw` do nothing, or return a neutral value, while it is null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Management;
using VidGrabNoForm;
using System.Timers;


namespace Tellevio.Vision6Grabber
{
    internal partial class VideoControl
    {
        /// <summary>
        /// Matches the signature of `Log_WirteLine_wchar_t`, which takes a pointer to a
        /// null-terminated wide string and forwards it to the managed log callback;
        /// `Log_WriteLine_ptr` holds a delegate of this type.
        /// </summary>
        private unsafe delegate void Tellevio_Log_WirteLine_wchar_t(char* text);
        /// <summary>
        /// Matches `DrawFrame_Cam1` and `DrawFrame_Cam2`, which pass a media buffer to
        /// `Drawing.DrawFrame` for slot 1 or slot 2 and return its HRESULT-style int unchanged.
        /// </summary>
        private unsafe delegate int d_DrawFrame(IMFMediaBuffer* pBuffer);

        /// <summary>
        /// Window handle that `Createm_draw` passes to `Drawing.CreateDevice`, so the draw device
        /// is built against this window.
        /// </summary>
        unsafe private HWND__* WindowHandle = null;
        /// <summary>
        /// Native draw device shared by every rendering, overlay, picture-setting and zoom call.
        /// `Createm_draw` must have run on it before slots are initialised, because
        /// `InitVidGrab_Cam1` and `InitVidGrab_Cam2` call `SetDeviceCapabilities` on it.
        /// </summary>
        unsafe private DrawDevice* m_draw = null;

        /// <summary>
        /// Managed log callback. It is invoked without a null check in `StartCapture`, the
        /// `InitVidGrab` methods and `OnWirelessCamStateChange`, so it must be set before any of
        /// those run.
        /// </summary>
        private TellevioLogWirteLine WriteLine = null;
        /// <summary>
        /// Holds the wide-character log delegate whose target is `Log_WirteLine_wchar_t`.
        /// </summary>
        private Tellevio_Log_WirteLine_wchar_t Log_WriteLine_ptr = null;

        /// <summary>
        /// Fields of type `d_DrawFrame`, able to hold `DrawFrame_Cam1` and `DrawFrame_Cam2`, which
        /// draw into slot 1 and slot 2 respectively.
        /// </summary>
        private d_DrawFrame my_drawFrame_Cam1 = null;
        private d_DrawFrame my_drawFrame_Cam2 = null;

        /// <summary>
        /// Listener for wireless camera states. `OnWirelessCamStateChange` forwards each state
        /// here, but reports only `WS_Inaktive` while `CanUseWLANCam` is false.
        /// </summary>
        private WirelessCamStateChange OnCamStateChange = null;
        /// <summary>
        /// Wireless camera; it only ever feeds slot 2, through `Cam2_CCU_Win81_Preview`.
        /// </summary>
        private WLANCam MyWLANCam = null;

        /// <summary>
        /// `VideoGrabber` used for slot 1 when the device is a CCUIV or CCU41 and `Windows81` is
        /// set, or when it is a `DT_USB2CamAivion`. `CheckDeviceLost` and `is2PreviewSystem` test
        /// it before or alongside `Cam1_Preview`.
        /// </summary>
        private VidGrabNoForm.VideoGrabber Cam1_CCU_Win81_Preview = null;
        /// <summary>
        /// Slot 2 counterpart of the grabber above; besides capture devices, it also carries the
        /// wireless camera's IP stream once `InitVidGrab_WLANCam` has created it.
        /// </summary>
        private VidGrabNoForm.VideoGrabber Cam2_CCU_Win81_Preview = null;

        /// <summary>
        /// Native preview pointers for devices that don't take the `VideoGrabber` path.
        /// `Cam1_Start` and the pause methods, `SendCamCommand` and the MiniCam zoom methods act
        /// only when the matching pointer is non-null.
        /// </summary>
        unsafe private CPreview* Cam1_Preview = null;
        unsafe private CPreview* Cam2_Preview = null;

        /// <summary>
        /// Hardware control channels. `Cam1_Control` is opened first, and `Cam2_Control` receives
        /// the next device once `Cam1_Control` reports open, except for a CCUIV, which always goes
        /// to `Cam1_Control`.
        /// </summary>
        private CamControl Cam1_Control = null;
        private CamControl Cam2_Control = null;

        /// <summary>
        /// Device type per slot. `StartCapture` records it only after that slot initialised without
        /// error, and `InitVidGrab_WLANCam` or `ReInitVidGrab_WLANCam` set slot 2 to `DT_WLanCam`.
        /// Most command routing reads these two values.
        /// </summary>
        private eDeviceType Cam1_Device_Type = eDeviceType.DT_None;
        private eDeviceType Cam2_Device_Type = eDeviceType.DT_None;

        /// <summary>
        /// Repeat timer for MiniCam zooming: each `MiniCam_Zoom_In` or `MiniCam_Zoom_Out` call
        /// restarts it, and `OnZoomTimerEvent` repeats the step in the direction kept in
        /// `Timer_Zoom_In`.
        /// </summary>
        private System.Timers.Timer ZoomTimer = null;
        private bool Timer_Zoom_In = false;
        /// <summary>
        /// When true, CCUIV and CCU41 devices are opened through `VideoGrabber` instead of a native
        /// preview; `is2PreviewSystem` also requires it for combinations that use the slot 1
        /// grabber.
        /// </summary>
        private bool Windows81 = false;
        /// <summary>
        /// Active slot, normally 1 or 2; `ChangeCam` sets it, and it is the slot argument of most
        /// `Drawing` calls and of the overloads without a camera id.
        /// </summary>
        private byte Akt_Camid = 1;
        /// <summary>
        /// True in split-screen modes, where both slots run; false in picture-in-picture or
        /// single-preview operation, where `ChangeCam` pauses the inactive slot.
        /// </summary>
        private bool KameraTeilung = false;
        /// <summary>
        /// Read only by `InitVidGrab_Cam1` and `InitVidGrab_Cam2` when picking the capture format,
        /// so changes take effect on the next initialisation, not on a running preview.
        /// </summary>
        private bool PAL_Mode = true;
        private bool HighRes_Mode = true;
        /// <summary>
        /// Set by `StartCapture` when no distinct second device is given; `SetWireLessCam` and
        /// `OnWirelessCamStateChange` only start or report the wireless camera while it is true.
        /// </summary>
        private bool CanUseWLANCam = false;

        /// <summary>
        /// Pause state per slot. The start and pause methods update these flags even when only a
        /// `VideoGrabber` exists for the slot, because they touch the native preview only when its
        /// pointer is set.
        /// </summary>
        private bool VidGrabCam1_Pause = false;
        private bool VidGrabCam2_Pause = false;


        /// <summary>
        /// Forwards a picture-processing setting to the draw device for a slot, and ignores
        /// everything while `m_draw` is null or the command is not listed. For most settings, a
        /// `DT_CCTV_USB3` device on slot 1 overrides the request: a fixed value is written to slot
        /// 1 whatever `Camid` and `value` were. This check reads only camera 1's type, so a request
        /// for slot 2 is also redirected to slot 1 in that case.
        /// </summary>
        unsafe public void SendVideoCommand(byte Camid, eVideoCommand command, int value)
        {
            if (m_draw != null)
            {
                switch (command)
                {
                    // Threshold values are narrowed to a byte, so for example 300 arrives as 44
                    // and 256 as 0.
                    case eVideoCommand.VC_Schwelle:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetSchwelle(m_draw, 1, 127);
                        }
                        else
                        {
                            Drawing.SetSchwelle(m_draw, Camid, (byte)value);
                        }
                        break;

                    case eVideoCommand.VC_Steilheit:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetSteilheit(m_draw, 1, 0);
                        }
                        else
                        {
                            Drawing.SetSteilheit(m_draw, Camid, (byte)value);
                        }
                        break;

                    case eVideoCommand.VC_Helligkeit:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetHelligkeit(m_draw, 1, 25);
                        }
                        else
                        {
                            Drawing.SetHelligkeit(m_draw, Camid, value);
                        }
                        break;

                    case eVideoCommand.VC_Kontrast:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetKontrast(m_draw, 1, 25);
                        }
                        else
                        {
                            Drawing.SetKontrast(m_draw, Camid, value);
                        }
                        break;

                    // On/off commands are normalised: 0 stays 0 and any other value, such as 5 or
                    // -1, becomes 1.
                    case eVideoCommand.VC_PseudoColor:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetPseudoColor(m_draw, 1, 0);
                        }
                        else if (value == 0)
                        {
                            Drawing.SetPseudoColor(m_draw, Camid, 0);
                        }
                        else
                        {
                            Drawing.SetPseudoColor(m_draw, Camid, 1);
                        }
                        break;

                    case eVideoCommand.VC_Helligkeit_Pseudo:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetHelligkeitPseudo(m_draw, 1, 25);
                        }
                        else
                        {
                            Drawing.SetHelligkeitPseudo(m_draw, Camid, value);
                        }
                        break;

                    case eVideoCommand.VC_Kontrast_Pseudo:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetKontrastPseudo(m_draw, 1, 25);
                        }
                        else
                        {
                            Drawing.SetKontrastPseudo(m_draw, Camid, value);
                        }
                        break;

                    case eVideoCommand.VC_Graustufen:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetGraustufen(m_draw, 1, 0);
                        }
                        else if (value == 0)
                        {
                            Drawing.SetGraustufen(m_draw, Camid, 0);
                        }
                        else
                        {
                            Drawing.SetGraustufen(m_draw, Camid, 1);
                        }
                        break;

                    case eVideoCommand.VC_Helligkeit_Graustufen:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetHelligkeitGraustufen(m_draw, 1, 25);
                        }
                        else
                        {
                            Drawing.SetHelligkeitGraustufen(m_draw, Camid, value);
                        }
                        break;

                    case eVideoCommand.VC_Kontrast_Graustufen:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetKontrastGraustufen(m_draw, 1, 25);
                        }
                        else
                        {
                            Drawing.SetKontrastGraustufen(m_draw, Camid, value);
                        }
                        break;

                    case eVideoCommand.VC_Spiegeln:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetSpiegeln(m_draw, 1, 0);
                        }
                        else if (value == 0)
                        {
                            Drawing.SetSpiegeln(m_draw, Camid, 0);
                        }
                        else
                        {
                            Drawing.SetSpiegeln(m_draw, Camid, 1);
                        }
                        break;

                    case eVideoCommand.VC_Kopfstellen:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetKopfstellen(m_draw, 1, 0);
                        }
                        else if (value == 0)
                        {
                            Drawing.SetKopfstellen(m_draw, Camid, 0);
                        }
                        else
                        {
                            Drawing.SetKopfstellen(m_draw, Camid, 1);
                        }
                        break;

                    // Deviation and tolerance have no `DT_CCTV_USB3` override and always go to the
                    // requested slot, truncated to a byte.
                    case eVideoCommand.VC_Abweichung:
                        Drawing.SetAbweichung(m_draw, Camid, (byte)value);
                        break;

                    case eVideoCommand.VC_Toleranz:
                        Drawing.SetToleranz(m_draw, Camid, (byte)value);
                        break;

                    // The stabiliser is normalised to 0 or 1 like the other switches, but is never
                    // overridden for `DT_CCTV_USB3`.
                    case eVideoCommand.VC_Stabilisator:
                        if (value == 0)
                        {
                            Drawing.SetStabilisator(m_draw, Camid, 0);
                        }
                        else
                        {
                            Drawing.SetStabilisator(m_draw, Camid, 1);
                        }
                        break;

                    case eVideoCommand.VC_Correction:
                        if (Cam1_Device_Type == eDeviceType.DT_CCTV_USB3)
                        {
                            Drawing.SetCorrection(m_draw, 1, 0); // Korrektur
                        }
                        else
                        {
                            Drawing.SetCorrection(m_draw, Camid, (byte)value);
                        }
                        break;

                    // Offsets are applied only when the targeted slot's own device type is CCUIV
                    // or CCU41; otherwise 0 is written, clearing the offset. Any `Camid` other
                    // than 1 targets slot 2, so `Camid` 3 also lands there. A negative value
                    // becomes a large unsigned number, for example -1 becomes 4294967295.
                    case eVideoCommand.VC_CCUOffsetTop:
                        if (Camid == 1)
                        {
                            if ((Cam1_Device_Type == eDeviceType.DT_CCUIV) || (Cam1_Device_Type == eDeviceType.DT_CCU41))
                            {
                                Drawing.SetCCUOffsetTop(m_draw, 1, (uint)value);
                            }
                            else
                            {
                                Drawing.SetCCUOffsetTop(m_draw, 1, 0);
                            }
                        }
                        else
                        {
                            if ((Cam2_Device_Type == eDeviceType.DT_CCUIV) || (Cam2_Device_Type == eDeviceType.DT_CCU41))
                            {
                                Drawing.SetCCUOffsetTop(m_draw, 2, (uint)value);
                            }
                            else
                            {
                                Drawing.SetCCUOffsetTop(m_draw, 2, 0);
                            }
                        }
                        break;

                    // Same rule as the top offset: a per-slot device type check, and 0 for any
                    // device that is not a CCU.
                    case eVideoCommand.VC_CCUOffsetLeft:
                        if (Camid == 1)
                        {
                            if ((Cam1_Device_Type == eDeviceType.DT_CCUIV) || (Cam1_Device_Type == eDeviceType.DT_CCU41))
                            {
                                Drawing.SetCCUOffsetLeft(m_draw, 1, (uint)value);
                            }
                            else
                            {
                                Drawing.SetCCUOffsetLeft(m_draw, 1, 0);
                            }
                        }
                        else
                        {
                            if ((Cam2_Device_Type == eDeviceType.DT_CCUIV) || (Cam2_Device_Type == eDeviceType.DT_CCU41))
                            {
                                Drawing.SetCCUOffsetLeft(m_draw, 2, (uint)value);
                            }
                            else
                            {
                                Drawing.SetCCUOffsetLeft(m_draw, 2, 0);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the setting to the slot currently in `Akt_Camid`.
        /// </summary>
        public void SendVideoCommand(eVideoCommand command, int value)
        {
            SendVideoCommand(Akt_Camid, command, value);
        }


        /// <summary>
        /// Selects which camera is active and starts or pauses previews to match. With two previews
        /// and a two-camera CCUIV on slot 1, ids 1 and 2 are the two heads of that CCU, both shown
        /// through slot 1, and id 3 is slot 2. With two previews otherwise, id 1 is slot 1 and any
        /// id of 2 or more is slot 2. With a single preview, slot 1 is always active, and a
        /// two-camera CCUIV gets head 1 for id 1 and head 2 for any other id.
        /// </summary>
        unsafe public void ChangeCam(byte Camid)
        {
            if (is2PreviewSystem())
            {
                // Reads `Cam1_Control.IsTowCamSystem()` only when slot 1 is a CCUIV, thanks to
                // `&&` short-circuiting; `Cam1_Control` must exist at that point.
                if ((Cam1_Device_Type == eDeviceType.DT_CCUIV) && (Cam1_Control.IsTowCamSystem()))
                {
                    if ((Camid == 1) || (Camid == 2))
                    {
                        // Without split view, the other slot is paused before this one starts, so
                        // only the chosen slot runs; in split view both keep running.
                        if (KameraTeilung == false)
                        {
                            Cam2_Pause();
                            Cam1_Start();
                        }
                        else
                        {
                            Cam1_Start();
                            Cam2_Start();
                        }
                        Akt_Camid = 1;
                        // The head switch happens on the control unit after slot 1 is running, so
                        // both CCU heads share slot 1's preview.
                        if (Camid == 1)
                        {
                            Cam1_Control.ChangeCam(1);
                        }
                        else if (Camid == 2)
                        {
                            Cam1_Control.ChangeCam(2);
                        }
                    }
                    // `Camid` 3 selects slot 2. Values of 0 or above 3 match neither branch and
                    // leave `Akt_Camid` and the previews unchanged.
                    if (Camid == 3)
                    {
                        if (KameraTeilung == false)
                        {
                            Cam1_Pause();
                            Cam2_Start();
                        }
                        else
                        {
                            Cam1_Start();
                            Cam2_Start();
                        }
                        Akt_Camid = 2;
                    }
                }
                else
                {
                    if (Camid == 1)
                    {
                        if (KameraTeilung == false)
                        {
                            Cam2_Pause();
                            Cam1_Start();
                        }
                        else
                        {
                            Cam1_Start();
                            Cam2_Start();
                        }
                        Akt_Camid = 1;
                    }
                    // `>= 2` makes id 3 behave like 2 here, while `Camid` 0 changes nothing.
                    if (Camid >= 2)
                    {
                        if (KameraTeilung == false)
                        {
                            Cam1_Pause();
                            Cam2_Start();
                        }
                        else
                        {
                            Cam1_Start();
                            Cam2_Start();
                        }
                        Akt_Camid = 2;
                    }
                }
            }
            else
            {
                // With one preview there is nothing to pause: the slot is always 1, and only the
                // CCU head may change.
                Akt_Camid = 1;
                if ((Cam1_Device_Type == eDeviceType.DT_CCUIV) && (Cam1_Control.IsTowCamSystem()))
                {
                    if (Camid == 1)
                    {
                        Cam1_Control.ChangeCam(1);
                    }
                    else
                    {
                        Cam1_Control.ChangeCam(2);
                    }
                }
            }

            // Only split view tells the draw device which slot is active; in picture-in-picture
            // the start and pause calls above decide what runs.
            if ((KameraTeilung == true) && (m_draw != null))
            {
                Drawing.ChangeCamera(m_draw, Akt_Camid);
            }
        }

        /// <summary>
        /// Recomputes and then updates the draw device's table for the active slot, in that order;
        /// does nothing while `m_draw` is null.
        /// </summary>
        unsafe public void CalcTable()
        {
            if (m_draw != null)
            {
                Drawing.CalcTable(m_draw, Akt_Camid);
                Drawing.UpdateTable(m_draw, Akt_Camid);
            }
        }


        /// <summary>
        /// Captures a still image of the active slot into the native wide-string file name in the
        /// given D3DX format, with the `memcopy` flag passed to `Drawing` as 1 or 0;
        /// `MarshalAs(U1)` makes native callers pass the bool as one byte.
        /// </summary>
        unsafe public void SaveImage(char* filename, _D3DXIMAGE_FILEFORMAT Format, [MarshalAs(UnmanagedType.U1)] bool memcopy)
        {
            if (m_draw != null)
            {
                Drawing.StillImageTaken(m_draw, filename, Format, memcopy ? 1 : 0, Akt_Camid);
            }

        }

        /// <summary>
        /// Returns the draw device's frame rate, or 0 while no draw device exists.
        /// </summary>
        unsafe public UInt32 getFPS()
        {
            if (m_draw != null)
            {
                return Drawing.GetFPS(m_draw);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Renders the active slot. Without a draw device it returns a negative failure code, so
        /// callers that treat `hr &gt;= 0` as success see a failure.
        /// </summary>
        unsafe public Int32 RenderFrame()
        {
            if (m_draw != null)
            {
                return Drawing.RenderFrame(m_draw, Akt_Camid);
            }
            else
            {
                return unchecked((Int32)0x80004005);
            }
        }

        /// <summary>
        /// True when both slots have a source, for exactly four combinations: two native previews;
        /// the slot 1 grabber with `Windows81` and a native slot 2; two grabbers with `Windows81`;
        /// or a native slot 1 with a connected wireless camera and a slot 2 grabber. Any other mix
        /// returns false. For example, a native slot 1 with a slot 2 grabber while the wireless
        /// camera is not connected. `MyWLANCam.IsConnected()` is only reached when `Cam1_Preview`
        /// is non-null.
        /// </summary>
        unsafe public bool is2PreviewSystem()
        {
            if ((Cam1_Preview != null) && (Cam2_Preview != null))
            {
                return true;
            }
            else if ((Cam1_CCU_Win81_Preview != null) && (Windows81) && (Cam2_Preview != null))
            {
                return true;
            }
            else if ((Cam1_CCU_Win81_Preview != null) && (Windows81) && (Cam2_CCU_Win81_Preview != null))
            {
                return true;
            }
            else if ((Cam1_Preview != null) && (MyWLANCam.IsConnected()) && (Cam2_CCU_Win81_Preview != null))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Ignored on single-preview systems. The cast relies on `eKT_PIP` and `DrawDevice.eKT_PIP`
        /// having the same numeric values.
        /// </summary>
        unsafe public void setPIPPostion(eKT_PIP PIP_Pos)
        {
            if ((is2PreviewSystem()) && (m_draw != null))
            {
                Drawing.SetPIPPosition(m_draw, Akt_Camid, (DrawDevice.eKT_PIP)PIP_Pos);
            }
        }

        /// <summary>
        /// Picture-in-picture size for the active slot, passed as given; ignored unless two
        /// previews exist and `m_draw` is set.
        /// </summary>
        unsafe public void setPIPSize(byte PIP_Size)
        {
            if ((is2PreviewSystem()) && (m_draw != null))
            {
                Drawing.SetPIPSize(m_draw, Akt_Camid, PIP_Size);
            }
        }

        /// <summary>
        /// Sets the layout on the draw device first, then updates the running slots and
        /// `KameraTeilung`. Picture-in-picture keeps only the active slot running; every other
        /// layout runs both. On a single-preview system the draw device is not told anything and
        /// `KameraTeilung` is forced to false. The cast relies on matching values between
        /// `eKameraTeilung` and `DrawDevice.eKameraTeilung`.
        /// </summary>
        unsafe public void setKameraTeilung(eKameraTeilung KT)
        {
            if (is2PreviewSystem())
            {
                if (m_draw != null)
                {
                    Drawing.SetKameraTeilung(m_draw, Akt_Camid, (DrawDevice.eKameraTeilung)KT);
                }

                // The active slot is started before the other is paused, so one preview is running
                // at every point of the switch.
                if (KT == eKameraTeilung.KT_Picture_in_Picture)
                {
                    KameraTeilung = false;
                    if (Akt_Camid == 1)
                    {
                        Cam1_Start();
                        Cam2_Pause();
                    }
                    else
                    {
                        Cam2_Start();
                        Cam1_Pause();
                    }
                }
                else
                {
                    KameraTeilung = true;
                    Cam1_Start();
                    Cam2_Start();
                }
            }
            else
            {
                KameraTeilung = false;
            }
        }

        /// <summary>
        /// Reports whether slot 1's control unit drives two camera heads; false when no control
        /// object exists.
        /// </summary>
        public bool is2CamCCUIV()
        {
            if (Cam1_Control != null)
            {
                return Cam1_Control.IsTowCamSystem();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only stored; the next `InitVidGrab_Cam1` or `InitVidGrab_Cam2` reads it to choose a PAL
        /// or NTSC format.
        /// </summary>
        public void setPAL_Mode([MarshalAs(UnmanagedType.U1)] bool value)
        {
            PAL_Mode = value;
        }

        /// <summary>
        /// Only stored; chooses 720-pixel-wide formats over 640x480 in the next grabber
        /// initialisation.
        /// </summary>
        public void setHighRes_Mode([MarshalAs(UnmanagedType.U1)] bool value)
        {
            HighRes_Mode = value;
        }

        /// <summary>
        /// The native call receives the height before the width, the reverse of this method's
        /// parameter order.
        /// </summary>
        unsafe public void setOverlaySize(int Width, int Height)
        {
            if (m_draw != null)
            {
                Drawing.SetOverlaySize(m_draw, Height, Width);
            }
        }

        /// <summary>
        /// Returns the draw device's result, or -1 while no draw device exists.
        /// </summary>
        unsafe public Int32 CreateOverlay()
        {
            if (m_draw != null)
            {
                return Drawing.CreateOverlay(m_draw);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Passes the flag to the draw device as 1 or 0.
        /// </summary>
        unsafe public void EnableOverlay([MarshalAs(UnmanagedType.U1)] bool value)
        {
            if (m_draw != null)
            {
                Drawing.EnableOverlay(m_draw, value ? 1 : 0);
            }
        }

        /// <summary>
        /// Forwards the overlay rectangle and target monitor unchanged; the native call takes
        /// height before width, matching this method's own parameter order.
        /// </summary>
        unsafe public void setOverlayPosition(int Left, int Top, int Height, int Width, int Monitor)
        {
            if (m_draw != null)
            {
                Drawing.SetOverlayPosition(m_draw, Left, Top, Height, Width, Monitor);
            }
        }

        /// <summary>
        /// Turns the zoom text display on or off for the active slot.
        /// </summary>
        unsafe public void ZoomTextStateChange([MarshalAs(UnmanagedType.U1)]  bool value)
        {
            if (m_draw != null)
            {
                Drawing.ZoomTextOnOff(m_draw, value ? 1 : 0, Akt_Camid);
            }
        }

        /// <summary>
        /// Turns this effect on or off for the active slot, passing 1 or 0.
        /// </summary>
        unsafe public void SuperNovaStateChange([MarshalAs(UnmanagedType.U1)]  bool value)
        {
            if (m_draw != null)
            {
                Drawing.SuperNovaOnOff(m_draw, value ? 1 : 0, Akt_Camid);
            }
        }

        /// <summary>
        /// Any nonzero native result counts as available, because `Convert.ToBoolean` of an int is
        /// true for every value except 0.
        /// </summary>
        unsafe public bool isOverlayavailable()
        {
            if (m_draw != null)
            {
                return Convert.ToBoolean(Drawing.IsOverlayAvailable(m_draw));
            }
            else
            {
                return false;
            }
        }

        unsafe public bool isOverlayInUse()
        {
            if (m_draw != null)
            {
                return Convert.ToBoolean(Drawing.IsOverlayInUse(m_draw));
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Has three outcomes: 1 when the native destroy returns nonzero, 0 when it returns zero,
        /// and -1 when no draw device exists.
        /// </summary>
        unsafe public int DestroyOverlay()
        {
            if (m_draw != null)
            {
                return Convert.ToBoolean(Drawing.DestroyOverlay(m_draw)) ? 1 : 0;
            }
            else
            {
                return -1;
            }
        }

        unsafe public bool IsMultiMonitorOverlaySupported()
        {
            if (m_draw != null)
            {
                return Convert.ToBoolean(Drawing.IsMultiMonitorOverlaySupported(m_draw));
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Casts the native int directly to `eOverlayType`, so the numeric values must match;
        /// returns `OT_None` without a draw device.
        /// </summary>
        unsafe public eOverlayType OverlayType()
        {
            if (m_draw != null)
            {
                return (eOverlayType)Drawing.OverlayType(m_draw);
            }
            else
            {
                return eOverlayType.OT_None;
            }

        }

        /// <summary>
        /// Resets Direct3D and, only for a non-negative result, returns the draw device's new
        /// destination surface. A failed reset or a missing device yields null, and callers must
        /// stop using any surface obtained earlier from `StartCapture`.
        /// </summary>
        unsafe public IDirect3DSurface9* ResetDirectX()
        {
            if (m_draw != null)
            {
                int result = Drawing.ResetDirect3D(m_draw);

                if (result >= 0)
                {
                    return Drawing.DestDirect3D9_Surf(m_draw);
                }
            }

            return null;
        }

        /// <summary>
        /// Releases the draw device's Direct3D resources; does nothing while `m_draw` is null.
        /// </summary>
        unsafe public void DestroyDirectX()
        {
            if (m_draw != null)
            {
                Drawing.DestroyDirect3D(m_draw);
            }
        }

        /// <summary>
        /// Sets up capture for one or two devices and returns the draw device's destination
        /// surface, or `IntPtr` zero on any failure, including a null `Device_1`. The second device
        /// is dropped if it equals the first, and the pair may be swapped so that a preferred type
        /// sits on slot 1. The draw device is created next, sized for the larger subtype. Each slot
        /// is then initialised through a `VideoGrabber` or a native preview, and slot 1 is started
        /// while slot 2 is paused.
        /// </summary>
        unsafe public IntPtr StartCapture(sDevice Device_1, sSubtype Device_Subtype_1, sDevice Device_2, sSubtype Device_Subtype_2, [MarshalAs(UnmanagedType.U1)]  bool FrameRateMax)
        {
            sDevice Tmp_Device = null;
            sSubtype Tmp_SubType = null;

            if (Device_1 != null)
            {
                // A duplicate second entry is discarded, so the same device is never opened on
                // both slots.
                if (Device_1 == Device_2)
                {
                    Device_2 = null;
                }

                if (Device_2 != null)
                {
                    //CCUIV zum Ersten Gerät machen
                    if ((Device_1.type != eDeviceType.DT_CCUIV) && (Device_2.type == eDeviceType.DT_CCUIV))
                    {
                        Tmp_Device = Device_2;
                        Tmp_SubType = Device_Subtype_2;

                        Device_2 = Device_1;
                        Device_Subtype_2 = Device_Subtype_1;

                        Device_1 = Tmp_Device;
                        Device_Subtype_1 = Tmp_SubType;
                    }

                    //DT_USB2CamAivion zum Ersten Gerät machen
                    if ((Device_1.type != eDeviceType.DT_USB2CamAivion) && (Device_2.type == eDeviceType.DT_USB2CamAivion))
                    {
                        Tmp_Device = Device_2;
                        Tmp_SubType = Device_Subtype_2;

                        Device_2 = Device_1;
                        Device_Subtype_2 = Device_Subtype_1;

                        Device_1 = Tmp_Device;
                        Device_Subtype_1 = Tmp_SubType;
                    }

                    //CCU41 zum Ersten Gerät machen
                    if ((Device_1.type != eDeviceType.DT_CCU41) && (Device_2.type == eDeviceType.DT_CCU41))
                    {
                        Tmp_Device = Device_2;
                        Tmp_SubType = Device_Subtype_2;

                        Device_2 = Device_1;
                        Device_Subtype_2 = Device_Subtype_1;

                        Device_1 = Tmp_Device;
                        Device_Subtype_1 = Tmp_SubType;
                    }
                }

                // With no second device, slot 2 is left free for the wireless camera. With a
                // second device, an active wireless camera is stopped, so it cannot claim slot 2.
                if (Device_2 == null)
                {
                    //Es könnte eine WLAN Cam vorhanden sein
                    CanUseWLANCam = true;
                }
                else if (MyWLANCam.isAktive())
                {
                    MyWLANCam.Stop();
                }

                int result;

                

                // Must precede slot initialisation, because `InitVidGrab_Cam1` and
                // `InitVidGrab_Cam2` call `SetDeviceCapabilities` on `m_draw`.
                Createm_draw(Device_Subtype_1, Device_Subtype_2);


                result = 0;
                // CCUIV or CCU41 with `Windows81`, or any `DT_USB2CamAivion`, goes through a
                // `VideoGrabber`; every other device uses a native preview. `InitVidGrab_Cam1`
                // creates the grabber even when it doesn't find the device, and `StartPreview` is
                // still called, so an unknown device id surfaces as a start failure and a negative
                // `result`.
                if ((((Device_1.type == eDeviceType.DT_CCUIV) || (Device_1.type == eDeviceType.DT_CCU41)) && (Windows81)) || (Device_1.type == eDeviceType.DT_USB2CamAivion))
                {
                    InitVidGrab_Cam1(Device_1.name, Device_1.DeviceID, Device_1.type);

                    if (Cam1_CCU_Win81_Preview.StartPreview() == false)
                    {
                        result = unchecked((Int32)0x80004005);
                        WriteLine("InitVidgrab failed to start Preview");
                    }
                    
                }
                else
                {
                    result = InitCPreview1(Device_1, Device_Subtype_1, FrameRateMax);
                }
                

                

                // A device type is stored only after its slot initialised without error, so a
                // failed slot keeps its previous type.
                if (result >= 0)
                {
                    Cam1_Device_Type = Device_1.type;

                    if (Device_2 != null)
                    {
                        if (Device_1 != Device_2)
                        {

                            // Slot 2 uses the same path rule as slot 1. A slot 2 failure makes
                            // `result` negative, so the method returns zero even though slot 1 was
                            // already started and its type recorded.
                            if ((((Device_2.type == eDeviceType.DT_CCUIV) || (Device_2.type == eDeviceType.DT_CCU41)) && (Windows81)) || (Device_2.type == eDeviceType.DT_USB2CamAivion))
                            {
                                InitVidGrab_Cam2(Device_2.name, Device_2.DeviceID, Device_2.type);
                                if (Cam2_CCU_Win81_Preview.StartPreview() == false)
                                {
                                    result = unchecked((Int32)0x80004005);
                                }
                                
                            }
                            else
                            {
                                result = InitCPreview2(Device_2, Device_Subtype_2, FrameRateMax);
                            }

                            if (result >= 0)
                            {
                                Cam2_Device_Type = Device_2.type;
                            }
                        }
                    }

                    if (result >= 0)
                    {
                        // Slot 1 is shown first and slot 2 paused; `Akt_Camid` is not changed
                        // here.
                        Cam1_Start();
                        Cam2_Pause();
                        // Wraps the native surface pointer in an `IntPtr` for the caller.
                        return new IntPtr(Drawing.DestDirect3D9_Surf(m_draw));
                    }
                }
            }

            return new IntPtr(0);
        }


        /// <summary>
        /// Same as the full overload with `FrameRateMax` false.
        /// </summary>
        public IntPtr StartCapture(sDevice Device_1, sSubtype Device_Subtype_1, sDevice Device_2, sSubtype Device_Subtype_2)
        {
            return StartCapture(Device_1, Device_Subtype_1, Device_2, Device_Subtype_2, false);
        }



        /// <summary>
        /// Decides whether a device-change notification refers to a capture device in use. A null
        /// output pointer returns a negative failure code; in every other case the method returns 0
        /// and reports through `*pbDeviceLost`. Only headers whose device type is 5 are examined,
        /// and they are then read as a device-interface broadcast. Slot 2 is examined only when
        /// slot 1 did not already report a loss.
        /// </summary>
        unsafe public Int32 CheckDeviceLost(_DEV_BROADCAST_HDR* pHdr, Int32* pbDeviceLost)
        {
            _DEV_BROADCAST_DEVICEINTERFACE_W* pDevInf = null;

            if (pbDeviceLost == null)
            {
                return unchecked((Int32)0x80004003);
            }

            *pbDeviceLost = 0;

            // ensure these are valid before de-referencing
            if (pHdr == null)
            {
                return 0;
            }

            if (pHdr->dbch_devicetype != 5)
            {
                return 0;
            }
    
            pDevInf = (_DEV_BROADCAST_DEVICEINTERFACE_W*)pHdr;

            if (Cam1_CCU_Win81_Preview != null)
            {
                // `dbcc_name` is the first character of a variable-length name, so the string is
                // built from its address and read up to the null terminator.
                string name = new string(&(pDevInf->dbcc_name));

                // `string.Compare` without options is case-sensitive and culture-sensitive, so a
                // name that differs only in case does not count as the lost device.
                if (string.Compare(Cam1_CCU_Win81_Preview.VideoDeviceName, name) == 0)
                {
                    *pbDeviceLost = 1;
                }

            }
            else if (Cam1_Preview != null)
            {
                // Native previews decide for themselves through `Drawing.OnDeviceChanged`, which
                // writes the flag directly.
                Drawing.OnDeviceChanged(Cam1_Preview, pDevInf, pbDeviceLost);
            }           


            if (*pbDeviceLost == 0)
            {
                if (Cam2_CCU_Win81_Preview != null)
                {
                    string name = new string(&(pDevInf->dbcc_name));

                    if (string.Compare(Cam2_CCU_Win81_Preview.VideoDeviceName, name) == 0)
                    {
                        *pbDeviceLost = 1;
                    }

                }
                else if (Cam2_Preview != null)
                {
                    Drawing.OnDeviceChanged(Cam2_Preview, pDevInf, pbDeviceLost);
                }
            }

            return 0;
        }

        /// <summary>
        /// Both control objects scan for devices, but only `Cam1_Control`'s list is returned;
        /// `Cam2_Control`'s list is discarded.
        /// </summary>
        public List<sControlDevice> CheckForContolDevices()
        {
            List<sControlDevice> result = null;

            Cam2_Control.CheckForContolDevices();
            result = Cam1_Control.CheckForContolDevices();


            return result;
        }

        /// <summary>
        /// Opens the device path on `Cam1_Control` if it is still closed, otherwise on
        /// `Cam2_Control`, and returns that open call's result.
        /// </summary>
        public bool OpenContolDevice(string DevicePath)
        {
            bool result = false;

            if (Cam1_Control.isOpen())
            {
                result = Cam2_Control.Open(DevicePath);
            }
            else
            {
                result = Cam1_Control.Open(DevicePath);
            }

            return result;
        }

        /// <summary>
        /// Only CCUIV, USB3, `DT_USB2CamAivion` and CCU41 are accepted; any other type returns
        /// false without opening anything.
        /// </summary>
        public bool OpenContolDevice(eDeviceType type)
        {
            bool result = false;

            switch (type)
            {
                case eDeviceType.DT_CCUIV:
                case eDeviceType.DT_USB3:
                case eDeviceType.DT_USB2CamAivion:
                case eDeviceType.DT_CCU41:
                    //Bei einer 2 Kamera Lösung die Conntrol Einheit der CCUIV für die 1. Cam verwenden
                    if (type == eDeviceType.DT_CCUIV)
                    {
                        result = Cam1_Control.Open(type);
                    }
                    else
                    {
                        if (Cam1_Control.isOpen())
                        {
                            result = Cam2_Control.Open(type);
                        }
                        else
                        {
                            result = Cam1_Control.Open(type);
                        }
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Registers the path with both control objects, so either one can later open the CCU41
        /// whichever slot it lands on.
        /// </summary>
        public void Add_CCU41_DevicePath(string DeviceID, string DevicePath)
        {
            Cam1_Control.Add_CCU41_DevicePath(DeviceID, DevicePath);
            Cam2_Control.Add_CCU41_DevicePath(DeviceID, DevicePath);
        }

        /// <summary>
        /// Returns the device type of the active slot: slot 2's when `Akt_Camid` is 2, and slot 1's
        /// for any other value.
        /// </summary>
        public eDeviceType getControlType()
        {
            eDeviceType result = eDeviceType.DT_None;

            if (Akt_Camid == 2)
            {
                result = Cam2_Device_Type;
            }
            else
            {
                result = Cam1_Device_Type;
            }

            return result;
        }

        /// <summary>
        /// Counts cameras: an open control counts 1, plus 1 more if it drives two heads, and a slot
        /// without an open control counts 1 if it has a preview. If slot 1 has neither, the result
        /// is 0 and slot 2 is not looked at. For example, a two-head CCU on slot 1 plus a plain
        /// open control on slot 2 gives 3.
        /// </summary>
        unsafe public int getCamAnz()
        {
            int result = 0;

            if (Cam1_Control.isOpen())
            {
                result++;
                if (Cam1_Control.IsTowCamSystem())
                {
                    result++;
                }
            }
            else if ((Cam1_Preview != null) || (Cam1_CCU_Win81_Preview != null))
            {
                result++;
            }
            else
            {
                return 0;
            }

            if (Cam2_Control.isOpen())
            {
                result++;
                if (Cam2_Control.IsTowCamSystem())
                {
                    result++;
                }
            }
            else if ((Cam2_Preview != null) || (Cam2_CCU_Win81_Preview != null))
            {
                result++;
            }

            return result;
        }

        /// <summary>
        /// Verifies camera ids through the control units and returns a code. 3 means slot 1's
        /// control is not open. 0 means every check passed. 1 means a single-head check failed. 2
        /// means a two-head check failed or the two slots disagree. When slot 2's control is
        /// closed, slot 1's code is returned alone.
        /// </summary>
        public int CheckCamID()
        {
            int result = 3;

            int Cam2_Result;

            if (Cam1_Control.isOpen())
            {
                if (Cam1_Control.IsTowCamSystem())
                {
                    // A two-head unit is checked once, switched with `ChangeCam()`, and checked
                    // again; both results must be true for 0.
                    bool Cam1_Result = Cam1_Control.CheckCamID();
                    Cam1_Control.ChangeCam();
                    bool Cam1_Result_Cam2 = Cam1_Control.CheckCamID();

                    if ((Cam1_Result == true) && (Cam1_Result_Cam2 == true))
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 2;
                    }
                }
                else
                {
                    if (Cam1_Control.CheckCamID())
                    {
                        result = 0;
                    }
                    else
                    {
                        result =  1;
                    }
                }
            }
            else
            {
                return result;
            }

            // Reset to 3 before slot 2's checks, although it is only compared when slot 2's
            // control is open.
            Cam2_Result = 3;

            if (Cam2_Control.isOpen())
            {
                if (Cam2_Control.IsTowCamSystem())
                {
                    bool Cam2_Result1 = Cam2_Control.CheckCamID();
                    Cam2_Control.ChangeCam();
                    bool Cam2_Result2 = Cam2_Control.CheckCamID();

                    if ((Cam2_Result1 == true) && (Cam2_Result2 == true))
                    {
                        Cam2_Result = 0;
                    }
                    else
                    {
                        Cam2_Result = 2;
                    }
                }
                else
                {
                    if (Cam2_Control.CheckCamID())
                    {
                        Cam2_Result = 0;
                    }
                    else
                    {
                        Cam2_Result = 1;
                    }
                }
            }
            else
            {
                return result;
            }

            // When both slots were checked, matching codes are returned as they are, while any
            // mismatch gives 2. For example, slot 1 at 0 and slot 2 at 1 return 2.
            if (result == Cam2_Result)
            {
                return result;
            }
            else
            {
                return 2;
            }

            
        }

        /// <summary>
        /// Writes the id only to the first open control, preferring `Cam1_Control`; does nothing
        /// when neither is open.
        /// </summary>
        public void WriteCamID(UInt16 id)
        {
            if (Cam1_Control.isOpen())
            {
                Cam1_Control.WriteCamID(id);
            }
            else if (Cam2_Control.isOpen())
            {
                Cam2_Control.WriteCamID(id);
            }
        }

        /// <summary>
        /// Same priority as the numeric overload, for a camera-type id.
        /// </summary>
        public void WriteCamID(eCamType id)
        {
            if (Cam1_Control.isOpen())
            {
                Cam1_Control.WriteCamID(id);
            }
            else if (Cam2_Control.isOpen())
            {
                Cam2_Control.WriteCamID(id);
            }

        }

        /// <summary>
        /// Routes a camera hardware command to the right target. On single-preview systems the
        /// given `Camid` is replaced by `Akt_Camid`. Any `Camid` other than 2 means slot 1, so 3 is
        /// treated as slot 1 here, unlike in `ChangeCam`. MiniCam and CCU5 devices are handled
        /// first, by slot 2 and then by slot 1; every other device goes through the per-command
        /// switch.
        /// </summary>
        unsafe public void SendCamCommand(byte Camid, eCamCommand command, int value)
        {
            if (is2PreviewSystem() == false)
            {
                Camid = Akt_Camid;
            }

            // For a MiniCam, zoom in and zoom out go through the MiniCam helpers, which choose
            // their slot from `Akt_Camid`, not from `Camid`. Zoom stop only halts the repeat
            // timer, and all other commands go to the native preview as raw device-type and
            // command numbers.
            if ((Camid == 2) && ((Cam2_Device_Type == eDeviceType.DT_MiniCam_930) || (Cam2_Device_Type == eDeviceType.DT_MiniCam_920) || (Cam2_Device_Type == eDeviceType.DT_MiniCam_922)))
            {
                if (command == eCamCommand.CC_Zoom_In)
                {
                    MiniCam_Zoom_In();
                }
                else if (command == eCamCommand.CC_Zoom_Out)
                {
                    MiniCam_Zoom_Out();
                }
                else if (command == eCamCommand.CC_Zoom_Stop)
                {
                    ZoomTimer.Stop();
                }
                else
                {
                    if (Cam2_Preview != null) Drawing.SendCamCommand(Cam2_Preview, (uint)Cam2_Device_Type, (uint)command, value);
                }
            }
            else if ((Camid == 2) && (Cam2_Device_Type == eDeviceType.DT_CCU5))
            {
                if (Cam2_Preview != null) Drawing.SendCamCommand(Cam2_Preview, (uint)Cam2_Device_Type, (uint)command, value);
            }
            else if ((Camid != 2) && ((Cam1_Device_Type == eDeviceType.DT_MiniCam_930) || (Cam1_Device_Type == eDeviceType.DT_MiniCam_920) || (Cam1_Device_Type == eDeviceType.DT_MiniCam_922)))
            {
                if (command == eCamCommand.CC_Zoom_In)
                {
                    MiniCam_Zoom_In();
                }
                else if (command == eCamCommand.CC_Zoom_Out)
                {
                    MiniCam_Zoom_Out();
                }
                else if (command == eCamCommand.CC_Zoom_Stop)
                {
                    ZoomTimer.Stop();
                }
                else
                {
                    if (Cam1_Preview != null) Drawing.SendCamCommand(Cam1_Preview, (uint)Cam1_Device_Type, (uint)command, value);
                }
            }
            else if ((Camid != 2) && (Cam1_Device_Type == eDeviceType.DT_CCU5))
            {
                if (Cam1_Preview != null) Drawing.SendCamCommand(Cam1_Preview, (uint)Cam1_Device_Type, (uint)command, value);
            }
            else
            {
                // For each command, slot 2 accepts CCUIV, CCU41 and USB3, and also
                // `DT_USB2CamAivion` for non-zoom commands; slot 1 accepts all four. Any other
                // device type makes the command a no-op.
                switch (command)
                {
                    case eCamCommand.CC_Zoom_In:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                    Cam2_Control.Send_Zoom_In();
                                    break;
                                case eDeviceType.DT_MiniCam_930:
                                case eDeviceType.DT_MiniCam_920:
                                case eDeviceType.DT_MiniCam_922:
                                    break;
                                // Only slot 2 can route zoom to the wireless camera, which starts
                                // a continuous zoom that `CC_Zoom_Stop` ends.
                                case eDeviceType.DT_WLanCam:
                                    MyWLANCam.ZoomInStart();
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Zoom_In();
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_Zoom_Out:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                    Cam2_Control.Send_Zoom_Out();
                                    break;
                                case eDeviceType.DT_MiniCam_930:
                                case eDeviceType.DT_MiniCam_920:
                                case eDeviceType.DT_MiniCam_922:
                                    break;
                                case eDeviceType.DT_WLanCam:
                                    MyWLANCam.ZoomOutStart();
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Zoom_Out();
                                    break;
                            }
                        }
                        break;

                    // Stopping a zoom follows the same device rules as starting one, including the
                    // wireless camera on slot 2.
                    case eCamCommand.CC_Zoom_Stop:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                    Cam2_Control.Send_Zoom_Stop();
                                    break;
                                case eDeviceType.DT_MiniCam_930:
                                case eDeviceType.DT_MiniCam_920:
                                case eDeviceType.DT_MiniCam_922:
                                    break;
                                case eDeviceType.DT_WLanCam:
                                    MyWLANCam.ZoomStop();
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Zoom_Stop();
                                    break;
                            }
                        }
                        break;

                    // The exposure-mode commands take no value; `value` is ignored for them.
                    case eCamCommand.CC_AE_Shutter_Priority:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Sent_AE_Shutter_Priority();
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Sent_AE_Shutter_Priority();
                                    break;
                            }
                        }
                        break;

                    // The shutter value is narrowed to a byte, so 260 becomes 4.
                    case eCamCommand.CC_Shutter:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_Shutter_Direct((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Shutter_Direct((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_AE_Full_Auto:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Sent_AE_Full_Auto();
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Sent_AE_Full_Auto();
                                    break;
                            }
                        }
                        break;

                    // Byte narrowing applies as for shutter; values from 0 to 255 pass unchanged.
                    case eCamCommand.CC_Saettigung:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_Saettigung_Direct((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Saettigung_Direct((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_Schaerfe:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_Schaerfe_Direct((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Schaerfe_Direct((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_AutoFocus_On:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_AutoFocus_On();
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_AutoFocus_On();
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_AutoFocus_Off:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_AutoFocus_Off();
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_AutoFocus_Off();
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_Farbverstaerkung:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_Farbverstaerkung_Direct((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Farbverstaerkung_Direct((byte)value);
                                    break;
                            }
                        }
                        break;

                    // Takes no value and sends the control unit's overall-view request to the
                    // selected slot.
                    case eCamCommand.CC_OverallView:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.OverallView();
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.OverallView();
                                    break;
                            }
                        }
                        break;

                    // The zoom position is narrowed to 16 bits, so 70000 becomes 4464 and -1
                    // becomes 65535.
                    case eCamCommand.CC_Zoom_Position:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_Zoom_Position((UInt16)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Zoom_Position((UInt16)value);
                                    break;
                            }
                        }
                        break;

                    // `Convert.ToBoolean` of an int is false only for 0, so -1 or 2 switch digital
                    // zoom on.
                    case eCamCommand.CC_DigitalZoom:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_DigitalZoom(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_DigitalZoom(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_DigiZoomMode:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_DigitalZoomMode(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_DigitalZoomMode(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    // The focus position uses the same 16-bit narrowing as the zoom position.
                    case eCamCommand.CC_FocusPosition:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_Focus_Position((UInt16)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Focus_Position((UInt16)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_FocusNearLimit:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_FocusNearLimit((UInt16)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_FocusNearLimit((UInt16)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_AutoFocus:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_AutoFocus(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_AutoFocus(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    // The autofocus mode is passed as a byte code, while the autofocus commands on
                    // either side of it use `value` as a true or false flag.
                    case eCamCommand.CC_AutoFocusMode:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_AutoFocusMode((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_AutoFocusMode((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_AutoFocusSensitivity:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_AutoFocusSensitivity(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_AutoFocusSensitivity(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    // The bright, gain, iris, red gain and blue gain positions all narrow `value`
                    // to a byte before sending.
                    case eCamCommand.CC_BrightPosition:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_BrightPosition((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_BrightPosition((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_GainPosition:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_GainPosition((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_GainPosition((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_IrisPosition:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_IrisPosition((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_IrisPosition((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_RGainPosition:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_RGainPosition((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_RGainPosition((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_BGainPosition:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_BGainPosition((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_BGainPosition((byte)value);
                                    break;
                            }
                        }
                        break;

                    // The exposure mode, picture effect and white balance mode are byte codes; the
                    // later slow shutter, exposure compensation, backlight and similar switches
                    // treat `value` as a flag.
                    case eCamCommand.CC_ExposureMode:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_ExposureMode((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_ExposureMode((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_PictureEffect:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_PictureEffect((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_PictureEffect((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_WhiteBalanceMode:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_WhiteBalanceMode((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_WhiteBalanceMode((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_SlowShutter:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_SlowShutter(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_SlowShutter(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_ExposureComp:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_ExposureComp(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_ExposureComp(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_ExposureCompPosition:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_ExposureCompPosition((byte)value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_ExposureCompPosition((byte)value);
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_Backlight:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_BackLight(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_BackLight(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    // This hardware mirror is separate from `VC_Spiegeln` in `SendVideoCommand`,
                    // which mirrors inside the draw device instead of on the camera.
                    case eCamCommand.CC_Spiegeln:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_Spiegeln(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Spiegeln(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_Kopfstellen:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_Kopfstellen(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_Kopfstellen(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_SpotAE:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_SpotAE(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_SpotAE(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_FreezeMode:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_FreezeMode(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_FreezeMode(Convert.ToBoolean(value));
                                    break;
                            }
                        }
                        break;

                    // Setting and reading the camera flash take no value; any reply is handled
                    // inside the control object.
                    case eCamCommand.CC_SetCamFlash:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_SetCamFlash();
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_SetCamFlash();
                                    break;
                            }
                        }
                        break;

                    case eCamCommand.CC_GetCamFlash:
                        if (Camid == 2)
                        {
                            switch (Cam2_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam2_Control.Send_GetCamFlash();
                                    break;
                            }
                        }
                        else
                        {
                            switch (Cam1_Device_Type)
                            {
                                case eDeviceType.DT_CCUIV:
                                case eDeviceType.DT_CCU41:
                                case eDeviceType.DT_USB3:
                                case eDeviceType.DT_USB2CamAivion:
                                    Cam1_Control.Send_GetCamFlash();
                                    break;
                            }
                        }
                        break;

                }
            }

            
        }

        /// <summary>
        /// Targets the active slot, subject to the same single-preview override inside the full
        /// overload.
        /// </summary>
        public void SendCamCommand(eCamCommand command, int value)
        {
            SendCamCommand(Akt_Camid, command, value);
        }

        /// <summary>
        /// Only CCUIV counts; a CCU41 on either slot returns false.
        /// </summary>
        public bool isCCUaktiv()
        {
            if ((Cam1_Device_Type == eDeviceType.DT_CCUIV) || (Cam2_Device_Type == eDeviceType.DT_CCUIV))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses the control by `Akt_Camid` (1 for slot 1, anything else for slot 2) and filters
        /// on the control's own reported type, not on the slot's stored device type. Settings for
        /// unsupported types are dropped silently.
        /// </summary>
        public void SetCamSettings(sCamSettings settings)
        {
            if (Akt_Camid == 1)
            {
                switch (Cam1_Control.GetControlType())
                {
                    case eDeviceType.DT_CCUIV:
                    case eDeviceType.DT_CCU41:
                    case eDeviceType.DT_USB3:
                    case eDeviceType.DT_USB2CamAivion:
                        Cam1_Control.SetCamSettings(settings);
                        break;
                }
            }
            else
            {
                switch (Cam2_Control.GetControlType())
                {
                    case eDeviceType.DT_CCUIV:
                    case eDeviceType.DT_CCU41:
                    case eDeviceType.DT_USB3:
                    case eDeviceType.DT_USB2CamAivion:
                        Cam2_Control.SetCamSettings(settings);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads from the active slot's control with no type check, unlike `SetCamSettings`.
        /// </summary>
        public sCamSettings GetCamSettings()
        {
            if (Akt_Camid == 1)
            {
                return Cam1_Control.GetCamSettings();
            }
            else
            {
                return Cam2_Control.GetCamSettings();
            }
        }

        public void test_ZoomPos()
        {
        }

        /// <summary>
        /// Starts the wireless camera only when `CanUseWLANCam` allows it. Otherwise the camera is
        /// stopped, even when `value` asks to start it.
        /// </summary>
        public void SetWireLessCam([MarshalAs(UnmanagedType.U1)]  bool value)
        {
            if (CanUseWLANCam)
            {
                if (value)
                {
                    MyWLANCam.Start();
                }
                else
                {
                    MyWLANCam.Stop();
                }
            }
            else
            {
                MyWLANCam.Stop();
            }
        }

        /// <summary>
        /// Pass-through to the wireless camera; it has no effect on slot 2 until a connection
        /// triggers `OnWirelessCamStateChange`.
        /// </summary>
        public void SetWireLessCam_AutoConnect([MarshalAs(UnmanagedType.U1)]  bool value)
        {
            MyWLANCam.SetAutoConnect(value);
        }

        /// <summary>
        /// The scan interval while disconnected is forwarded unchanged; its unit is whatever
        /// `MyWLANCam` expects.
        /// </summary>
        public void SetWireLessCam_DisconnectedScannIntervall(UInt32 value)
        {
            MyWLANCam.SetDisconnectedScanIntervall(value);
        }

        /// <summary>
        /// The scan interval while connected is forwarded unchanged to the wireless camera.
        /// </summary>
        public void SetWireLessCam_ConnectedScannIntervall(UInt32 value)
        {
            MyWLANCam.SetConnectedSacnIntervall(value);
        }

        public void SetWireLessCam_Key(String key)
        {
            MyWLANCam.SetWlanNetworkKey(key);
        }

        /// <summary>
        /// True only while slot 2 is active and the wireless camera reports a connection;
        /// `Cam2_Device_Type` is not consulted.
        /// </summary>
        public bool isAktCamWireless()
        {
            if ((Akt_Camid == 2) && (MyWLANCam.IsConnected()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Builds the slot 1 `VideoGrabber` for a capture device with its own display off, and
        /// subscribes `OnFrameBitmap_Cam1` for frames. If the device id isn't found, the grabber
        /// stays configured without a device and only a failure is logged; the caller still calls
        /// `StartPreview` on it.
        /// </summary>
        unsafe private void InitVidGrab_Cam1(String name, String id, eDeviceType type)
        {
            WriteLine("Init VidGrab Cam1");

            Cam1_CCU_Win81_Preview = new VidGrabNoForm.VideoGrabber();
            Cam1_CCU_Win81_Preview.LicenseString = "<VIDEOGRABBER_LICENSE_KEY>";
            Cam1_CCU_Win81_Preview.Display_Embedded = false;
            Cam1_CCU_Win81_Preview.Display_Active = false;
            Cam1_CCU_Win81_Preview.VideoSource = TVideoSource.vs_VideoCaptureDevice;
            Cam1_CCU_Win81_Preview.OnFrameBitmap += new OnFrameBitmapEventHandler(OnFrameBitmap_Cam1);

            int result = 0;

            // set the video device to the preview device
            result = Cam1_CCU_Win81_Preview.FindIndexInListByName(Cam1_CCU_Win81_Preview.VideoDevicesId, id.Replace("&",""), true, true);

            if (result != -1)
            {
                Cam1_CCU_Win81_Preview.VideoDevice = result;
                // set the video input to the video device
                Cam1_CCU_Win81_Preview.VideoInput = Cam1_CCU_Win81_Preview.VideoInputIndex("SVideo");

                // For CCU devices, PAL gives 25 fps and NTSC gives 30; high resolution gives
                // 720x576 in PAL or 720x480 in NTSC, and 640x480 otherwise. The draw device is
                // then told the same width and height for slot 1, so its frame size matches what
                // the grabber delivers.
                if ((type == eDeviceType.DT_CCU41) || (type == eDeviceType.DT_CCUIV))
                {
                    // set the video format
                    if (PAL_Mode)
                    {
                        if (HighRes_Mode)
                        {
                            // Format names are looked up by exact text, including the comma
                            // decimal in `"29,97"`, so each must match an entry in the device's
                            // format list.
                            Cam1_CCU_Win81_Preview.VideoFormat = Cam1_CCU_Win81_Preview.VideoFormatIndex("YUY2 720x576 25 fps");
                        }
                        else
                        {
                            Cam1_CCU_Win81_Preview.VideoFormat = Cam1_CCU_Win81_Preview.VideoFormatIndex("YUY2 640x480 25 fps");
                        }

                        Cam1_CCU_Win81_Preview.AnalogVideoStandard = Cam1_CCU_Win81_Preview.AnalogVideoStandardIndex("PAL B");
                        Cam1_CCU_Win81_Preview.FrameRate = 25;
                    }
                    else
                    {
                        if (HighRes_Mode)
                        {
                            Cam1_CCU_Win81_Preview.VideoFormat = Cam1_CCU_Win81_Preview.VideoFormatIndex("YUY2 720x480 29,97 fps");
                        }
                        else
                        {
                            Cam1_CCU_Win81_Preview.VideoFormat = Cam1_CCU_Win81_Preview.VideoFormatIndex("YUY2 640x480 29,97 fps");
                        }
                        Cam1_CCU_Win81_Preview.AnalogVideoStandard = Cam1_CCU_Win81_Preview.AnalogVideoStandardIndex("NTSC M");
                        Cam1_CCU_Win81_Preview.FrameRate = 30;
                    }

                    if (HighRes_Mode)
                    {
                        if (PAL_Mode)
                        {
                            Drawing.SetDeviceCapabilities(m_draw, 1, 720, 576, 0);
                        }
                        else
                        {
                            Drawing.SetDeviceCapabilities(m_draw, 1, 720, 480, 0);
                        }
                    }
                    else
                    {
                        Drawing.SetDeviceCapabilities(m_draw, 1, 640, 480, 0);
                    }
                }
                else if (type == eDeviceType.DT_USB2CamAivion)
                {
                    // set the video format
                    Cam1_CCU_Win81_Preview.VideoFormat = Cam1_CCU_Win81_Preview.VideoFormatIndex("YUY2 640x480 29,97 fps");

                    Drawing.SetDeviceCapabilities(m_draw, 1, 640, 480, 0);
                 }


                // Burst capture into bitmap frames, with interval and count both 0, is the mode
                // that pairs with the `OnFrameBitmap` handler subscribed above.
                Cam1_CCU_Win81_Preview.BurstInterval = 0;
                Cam1_CCU_Win81_Preview.BurstCount = 0;
                Cam1_CCU_Win81_Preview.BurstType = VidGrabNoForm.TFrameCaptureDest.fc_TBitmap;
                Cam1_CCU_Win81_Preview.BurstMode = true;

                WriteLine("InitVidgrab Cam1 done");
            }
            else
            {
                WriteLine("InitVidgrab Cam1 failed");
            }    
        }


        /// <summary>
        /// Slot 2 counterpart of `InitVidGrab_Cam1`, reporting capabilities for slot 2 and
        /// delivering frames to `OnFrameBitmap_Cam2`. Unlike slot 1, it leaves `Display_Active`
        /// untouched, and an Aivion device here uses the 25 fps format.
        /// </summary>
        unsafe private void InitVidGrab_Cam2(String name, String id, eDeviceType type)
        {
            WriteLine("Init VidGrab Cam2");

            Cam2_CCU_Win81_Preview = new VidGrabNoForm.VideoGrabber();
            Cam2_CCU_Win81_Preview.LicenseString = "<VIDEOGRABBER_LICENSE_KEY>";
            Cam2_CCU_Win81_Preview.Display_Embedded = false;
            Cam2_CCU_Win81_Preview.VideoSource = TVideoSource.vs_VideoCaptureDevice;
            Cam2_CCU_Win81_Preview.OnFrameBitmap += new OnFrameBitmapEventHandler(OnFrameBitmap_Cam2);

            int result = 0;

            // set the video device to the preview device
            result = Cam2_CCU_Win81_Preview.FindIndexInListByName(Cam2_CCU_Win81_Preview.VideoDevicesId, id.Replace("&", ""), true, true);

            

            if (result != -1)
            {
                Cam2_CCU_Win81_Preview.VideoDevice = result;
                // set the video input to the video device
                Cam2_CCU_Win81_Preview.VideoInput = Cam2_CCU_Win81_Preview.VideoInputIndex("SVideo");

                // Same PAL, NTSC and resolution matrix as slot 1, with capabilities reported for
                // slot 2.
                if ((type == eDeviceType.DT_CCU41) || (type == eDeviceType.DT_CCUIV))
                {
                    // set the video format
                    if (PAL_Mode)
                    {
                        if (HighRes_Mode)
                        {
                            Cam2_CCU_Win81_Preview.VideoFormat = Cam2_CCU_Win81_Preview.VideoFormatIndex("YUY2 720x576 25 fps");
                        }
                        else
                        {
                            Cam2_CCU_Win81_Preview.VideoFormat = Cam2_CCU_Win81_Preview.VideoFormatIndex("YUY2 640x480 25 fps");
                        }

                        Cam2_CCU_Win81_Preview.AnalogVideoStandard = Cam2_CCU_Win81_Preview.AnalogVideoStandardIndex("PAL B");
                        Cam2_CCU_Win81_Preview.FrameRate = 25;
                    }
                    else
                    {
                        if (HighRes_Mode)
                        {
                            Cam2_CCU_Win81_Preview.VideoFormat = Cam2_CCU_Win81_Preview.VideoFormatIndex("YUY2 720x480 29,97 fps");
                        }
                        else
                        {
                            Cam2_CCU_Win81_Preview.VideoFormat = Cam2_CCU_Win81_Preview.VideoFormatIndex("YUY2 640x480 29,97 fps");
                        }
                        Cam2_CCU_Win81_Preview.AnalogVideoStandard = Cam2_CCU_Win81_Preview.AnalogVideoStandardIndex("NTSC M");
                        Cam2_CCU_Win81_Preview.FrameRate = 30;
                    }

                    if (HighRes_Mode)
                    {
                        if (PAL_Mode)
                        {
                            Drawing.SetDeviceCapabilities(m_draw, 2, 720, 576, 0);
                        }
                        else
                        {
                            Drawing.SetDeviceCapabilities(m_draw, 2, 720, 480, 0);
                        }
                    }
                    else
                    {
                        Drawing.SetDeviceCapabilities(m_draw, 2, 640, 480, 0);
                    }
                 }
                else if (type == eDeviceType.DT_USB2CamAivion)
                {
                    // set the video format
                    Cam2_CCU_Win81_Preview.VideoFormat = Cam2_CCU_Win81_Preview.VideoFormatIndex("YUY2 640x480 25 fps");

                    Drawing.SetDeviceCapabilities(m_draw, 2, 640, 480, 0);
                }

                Cam2_CCU_Win81_Preview.BurstInterval = 0;
                Cam2_CCU_Win81_Preview.BurstCount = 0;
                Cam2_CCU_Win81_Preview.BurstType = VidGrabNoForm.TFrameCaptureDest.fc_TBitmap;
                Cam2_CCU_Win81_Preview.BurstMode = true;

                WriteLine("InitVidgrab Cam2 done");
            }
            else
            {
                WriteLine("InitVidgrab Cam2 failed");
            }


            
        }

        /// <summary>
        /// Creates a new slot 2 grabber fed from the wireless camera's stream URL, marks slot 2 as
        /// `DT_WLanCam` and starts the preview without checking the result. It logs "Cam2" like the
        /// capture-device init. It is only called when no slot 2 grabber exists yet.
        /// </summary>
        unsafe private void InitVidGrab_WLANCam(String StreamURL)
        {
            WriteLine("Init VidGrab Cam2");

            Cam2_CCU_Win81_Preview = new VidGrabNoForm.VideoGrabber();
            Cam2_CCU_Win81_Preview.LicenseString = "<VIDEOGRABBER_LICENSE_KEY>";
            Cam2_CCU_Win81_Preview.Display_Embedded = false;
            Cam2_CCU_Win81_Preview.VideoSource = TVideoSource.vs_IPCamera;
            Cam2_CCU_Win81_Preview.OnFrameBitmap += new OnFrameBitmapEventHandler(OnFrameBitmap_Cam2);

            Cam2_CCU_Win81_Preview.BurstInterval = 0;
            Cam2_CCU_Win81_Preview.BurstCount = 0;
            Cam2_CCU_Win81_Preview.BurstType = VidGrabNoForm.TFrameCaptureDest.fc_TBitmap;
            Cam2_CCU_Win81_Preview.BurstMode = true;

            Cam2_CCU_Win81_Preview.IPCameraURL = StreamURL;

            // The reported width and height are only logged; the draw device is always told
            // 640x480 for slot 2.
            int height, width;
            width = Cam2_CCU_Win81_Preview.VideoWidth;
            WriteLine("VideoWidth " + width.ToString());
            height = Cam2_CCU_Win81_Preview.VideoHeight;
            WriteLine("VideoHeight " + height.ToString());
            Drawing.SetDeviceCapabilities(m_draw, 2, 640, 480, 0);
            Cam2_Device_Type = eDeviceType.DT_WLanCam;

            Cam2_CCU_Win81_Preview.StartPreview();
            WriteLine("InitVidgrab Cam2 done");
        }

        /// <summary>
        /// Reuses the existing slot 2 grabber and only updates burst settings, the URL and the
        /// device type before starting again. No new frame handler is added, so
        /// `OnFrameBitmap_Cam2` stays subscribed once.
        /// </summary>
        unsafe private void ReInitVidGrab_WLANCam(String StreamURL)
        {
            WriteLine("ReInit VidGrab Cam2");

            Cam2_CCU_Win81_Preview.BurstInterval = 0;
            Cam2_CCU_Win81_Preview.BurstCount = 0;
            Cam2_CCU_Win81_Preview.BurstType = VidGrabNoForm.TFrameCaptureDest.fc_TBitmap;
            Cam2_CCU_Win81_Preview.BurstMode = true;

            Cam2_CCU_Win81_Preview.IPCameraURL = StreamURL;

            Cam2_Device_Type = eDeviceType.DT_WLanCam;

            Cam2_CCU_Win81_Preview.StartPreview();
            WriteLine("ReInitVidgrab Cam2 done");
        }
        
        /// <summary>
        /// Sizes the draw device to at least 1280x720, raising width and height independently to
        /// the largest subtype values. For example, subtypes of 1920x1080 and 640x480 give
        /// 1920x1080, and a single 1024x768 gives 1280x768. A null subtype is skipped.
        /// </summary>
        unsafe private void Createm_draw(sSubtype Device_Subtype_1, sSubtype Device_Subtype_2)
        {
            int Res_Width = 1280;
            int Res_Height = 720;

            if (Device_Subtype_1 != null)
            {
                if (Device_Subtype_1.Breite > Res_Width)
                {
                    Res_Width = Device_Subtype_1.Breite;
                }

                if (Device_Subtype_1.Höhe > Res_Height)
                {
                    Res_Height = Device_Subtype_1.Höhe;
                }
            }

            if (Device_Subtype_2 != null)
            {
                if (Device_Subtype_2.Breite > Res_Width)
                {
                    Res_Width = Device_Subtype_2.Breite;
                }

                if (Device_Subtype_2.Höhe > Res_Height)
                {
                    Res_Height = Device_Subtype_2.Höhe;
                }
            }

            Drawing.CreateDevice(m_draw, WindowHandle, Res_Width, Res_Height);
        }

        /// <summary>
        /// Logs every state. While the wireless camera may be used, a connection opens or reopens
        /// the slot 2 stream and the state is forwarded as is. Otherwise the camera is stopped
        /// unless it is already inactive, and listeners are told `WS_Inaktive` whatever state
        /// arrived.
        /// </summary>
        private void OnWirelessCamStateChange(eWirelessCamState state)
        {
            WriteLine("WirelessCamStateChange: " + state.ToString());

            if (CanUseWLANCam)
            {
                switch (state)
                {
                    // Chooses between init and reinit by whether a slot 2 grabber exists, so a
                    // reconnect reuses the same grabber and frame subscription.
                    case eWirelessCamState.WS_Connected:
                        if (Cam2_CCU_Win81_Preview != null)
                        {
                            ReInitVidGrab_WLANCam(MyWLANCam.GetCameraLiveStreamUri());
                        }
                        else
                        {
                            InitVidGrab_WLANCam(MyWLANCam.GetCameraLiveStreamUri());
                        }
                        break;

                }

                if (OnCamStateChange != null)
                {
                    OnCamStateChange(state);
                }

            }
            else
            {
                if (state != eWirelessCamState.WS_Inaktive)
                {
                    MyWLANCam.Stop();
                }

                if (OnCamStateChange != null)
                {
                    OnCamStateChange(eWirelessCamState.WS_Inaktive);
                }
            }

            
        }


        /// <summary>
        /// Repeats the last MiniCam zoom direction. Each helper call restarts the timer, so
        /// stepping continues until `CC_Zoom_Stop` stops it.
        /// </summary>
        unsafe private void OnZoomTimerEvent(Object sender, ElapsedEventArgs e)
        {

            if (Timer_Zoom_In)
            {
                MiniCam_Zoom_In();
            }
            else
            {
                MiniCam_Zoom_Out();
            }
        }

        /// <summary>
        /// Sends an optical zoom-in step to the active slot's MiniCam. If the camera rejects it,
        /// the draw device's digital zoom is increased instead. Nothing is zoomed when that slot
        /// has no native preview, but the direction flag and timer restart still happen.
        /// </summary>
        unsafe private void MiniCam_Zoom_In()
        {
            if (Akt_Camid == 2)
            {
                if ((Cam2_Preview != null) && (Drawing.SendCamCommand(Cam2_Preview, (uint)Cam2_Device_Type, (uint)eCamCommand.CC_Zoom_In, 0) == false))
                {
                    Drawing.ZoomIn(m_draw, 2);
                }
            }
            else
            {
                if ((Cam1_Preview != null) && (Drawing.SendCamCommand(Cam1_Preview, (uint)Cam1_Device_Type, (uint)eCamCommand.CC_Zoom_In, 0) == false))
                {
                    Drawing.ZoomIn(m_draw, 1);
                }
            }
            Timer_Zoom_In = true;
            // `Stop` followed by `Start` restarts the interval, so the next repeat comes one full
            // interval after this step.
            ZoomTimer.Stop();
            ZoomTimer.Start();
        }

        /// <summary>
        /// Zooms out in reverse order: the digital zoom is undone first, and the camera's optical
        /// zoom moves only once the digital level is 0. For example, at digital level 2, the first
        /// two steps are digital and the third goes to the camera.
        /// </summary>
        unsafe private void MiniCam_Zoom_Out()
        {
            if (Akt_Camid == 2)
            {
                if (Cam2_Preview != null)
                {
                    if (Drawing.GetZoomLevel(m_draw, 2) > 0)
                    {
                        Drawing.ZoomOut(m_draw, 2);
                    }
                    else
                    {
                        Drawing.SendCamCommand(Cam2_Preview, (uint)Cam2_Device_Type, (uint)eCamCommand.CC_Zoom_Out, 0);
                    }
                }
            }
            else
            {
                if (Cam1_Preview != null)
                {
                    if (Drawing.GetZoomLevel(m_draw, 1) > 0)
                    {
                        Drawing.ZoomOut(m_draw, 1);
                    }
                    else
                    {
                        Drawing.SendCamCommand(Cam1_Preview, (uint)Cam1_Device_Type, (uint)eCamCommand.CC_Zoom_Out, 0);
                    }
                }
            }
            Timer_Zoom_In = false;
            ZoomTimer.Stop();
            ZoomTimer.Start();
        }



        /// <summary>
        /// Copies a native null-terminated wide string into a managed string and passes it to the
        /// managed log callback.
        /// </summary>
        unsafe private void Log_WirteLine_wchar_t(char* text)
        {
            String Log_Text = new String(text);
           
            WriteLine(Log_Text);
        }

        /// <summary>
        /// Draws a media buffer into slot 1 of the shared draw device and returns the native result
        /// unchanged.
        /// </summary>
        unsafe private int DrawFrame_Cam1(IMFMediaBuffer* pBuffer)
        {
            int hr = Drawing.DrawFrame(m_draw, 1, pBuffer);
            return hr;
        }

        /// <summary>
        /// Same as `DrawFrame_Cam1`, but for slot 2.
        /// </summary>
        unsafe private int DrawFrame_Cam2(IMFMediaBuffer* pBuffer)
        {
            int hr = Drawing.DrawFrame(m_draw, 2, pBuffer);
            return hr;
        }

        /// <summary>
        /// Starts the native slot 1 preview when one exists and clears the pause flag in every
        /// case.
        /// </summary>
        unsafe private void Cam1_Start()
        {
            if (Cam1_Preview != null)
            {
                Drawing.Start(Cam1_Preview);
            }
            VidGrabCam1_Pause = false;
        }

        /// <summary>
        /// Pauses the native slot 1 preview when one exists and always sets the flag, which is the
        /// only pause state for a grabber-based slot.
        /// </summary>
        unsafe private void Cam1_Pause()
        {
            if (Cam1_Preview != null)
            {
                Drawing.Pause(Cam1_Preview);
            }
            VidGrabCam1_Pause = true;
        }

        /// <summary>
        /// Slot 2 counterpart of `Cam1_Start`; the flag is cleared even for a grabber or wireless
        /// stream.
        /// </summary>
        unsafe private void Cam2_Start()
        {
            if (Cam2_Preview != null)
            {
                Drawing.Start(Cam2_Preview);
            }
            VidGrabCam2_Pause = false;
        }

        /// <summary>
        /// Slot 2 counterpart of `Cam1_Pause`; it sets the flag whether or not a native preview
        /// exists.
        /// </summary>
        unsafe private void Cam2_Pause()
        {
            if (Cam2_Preview != null)
            {
                Drawing.Pause(Cam2_Preview);
            }
            VidGrabCam2_Pause = true;
        }
    }
}
