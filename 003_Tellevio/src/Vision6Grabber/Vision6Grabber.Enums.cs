/*
 * Enumerations shared by the grabber: camera commands, camera models, capture device types, screen
 * splitting and picture-in-picture corners, overlays, video processing commands and wireless
 * camera states. Only eCamType and eDeviceType give explicit numbers. The others count from 0 in
 * declared order, so inserting a member shifts every later value.
 */
using System.Resources;
using System.Drawing.Imaging;

using Tellevio.Wireless;

namespace Tellevio.Vision6Grabber
{
    #region enums
    /// <summary>
    /// CC_None is 0, the value of an unset field of this type.
    /// </summary>
    public enum eCamCommand
    {
        CC_None,

        CC_Zoom_In,
        CC_Zoom_Out,
        CC_Zoom_Stop,
        CC_AE_Shutter_Priority,
        CC_Shutter,
        CC_AE_Full_Auto,

        CC_Saettigung,
        CC_Schaerfe,

        CC_AutoFocus_On,
        CC_AutoFocus_Off,
        CC_Farbverstaerkung,
        CC_OverallView,
        CC_Zoom_Position,
        CC_DigitalZoom,
        CC_DigiZoomMode,
        CC_FocusPosition,
        CC_FocusNearLimit,
        CC_AutoFocus,
        CC_AutoFocusMode,
        CC_AutoFocusSensitivity,
        CC_BrightPosition,
        CC_GainPosition,
        CC_IrisPosition,
        CC_RGainPosition,
        CC_BGainPosition,
        CC_ExposureMode,
        CC_PictureEffect,
        CC_WhiteBalanceMode,
        CC_SlowShutter,
        CC_ExposureComp,
        CC_ExposureCompPosition,
        CC_Backlight,
        CC_Spiegeln,
        CC_Kopfstellen,
        CC_SpotAE,
        CC_FreezeMode,
        CC_SetCamFlash,
        CC_GetCamFlash,
    }
    /// <summary>
    /// The values are not consecutive, so a raw number cast to this type matches a model only when
    /// it equals one of the listed values.
    /// </summary>
    public enum eCamType
    {
        TK1 = 4176,
        TK2 = 8272,
        TK3 = 12368,
        TK4 = 16464,
        TK4plus = 17744,
        TK4HD = 18000,
        TK4HDplus = 18176,
        TK6SD = 18432,
        TK6HD = 18688,
        SC5 = 20560,

        HK2 = 24656,
        HK3 = 28752,
        HK4 = 32848,
        HK4plus = 34128,
        HK5 = 36944,
        HK5Poket = 38224
    }
    public enum eDeviceType
    {
        /// <summary>
        /// DT_None is what LockForDevices assigns when no supported VID/PID matches, and what
        /// CloseDevice resets both cameras to.
        /// </summary>
        DT_None           = 0,
        DT_CCUIV          = 1,
        DT_CCU41          = 2,
        DT_USB3           = 3,
        DT_MiniCam_920    = 4,
        DT_MiniCam_922    = 5, 
        DT_MiniCam_930    = 6, 
        DT_USB2CamAivion  = 7,
        DT_WLanCam        = 8,
        DT_CCTV_USB3 = 9,
        DT_CCU5 = 10,
        DT_CCU_MKII = 11,
        DT_CCU_MKIII = 12,
        DT_MK1 = 13,
        DT_SWIFT = 14,
        DT_WDMv1 = 15,
        DT_WDMv2 = 16,
        DT_deicam = 17,
        DT_TCPIP = 18,
        DT_KLV_Victor = 19,
        DT_onvif = 20,
        DT_Kyocera = 21
    }
    /// <summary>
    /// The members are numbered 0 to 3 in declared order: left top, left bottom, right top, right
    /// bottom.
    /// </summary>
    public enum eKT_PIP
    {
        PIP_Left_Top,
        PIP_Left_Bottom,
        PIP_Right_Top,
        PIP_Right_Bottom
    }
    public enum eKameraTeilung
    {
        KT_None,
        KT_Horizontal,
        KT_Vertical,
        KT_Picture_in_Picture,
    }
    public enum eOverlayType
    {
        OT_None,
        OT_ZoomText,
        OT_SuperNova
    }
    /// <summary>
    /// VC_None is 0; the remaining commands follow in declared order.
    /// </summary>
    public enum eVideoCommand
    {
        VC_None,
        VC_Schwelle,
        VC_Steilheit,
        VC_Helligkeit,
        VC_Kontrast,
        VC_PseudoColor,
        VC_Helligkeit_Pseudo,
        VC_Kontrast_Pseudo,
        VC_Graustufen,
        VC_Helligkeit_Graustufen,
        VC_Kontrast_Graustufen,
        VC_Spiegeln,
        VC_Kopfstellen,
        VC_Abweichung, 
        VC_Toleranz,
        VC_Stabilisator,
        VC_Correction,
        VC_CCUOffsetTop,
        VC_CCUOffsetLeft,
    }
    /// <summary>
    /// WS_Aktive is first and therefore 0, so an unset field of this type reads as active.
    /// </summary>
    public enum eWirelessCamState
    {
        WS_Aktive,
        WS_Inaktive,
        WS_Connected, 
        WS_Disconnected, 
        WS_ReadyToConnect,        
    }
    #endregion
}
