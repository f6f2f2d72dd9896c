namespace Tellevio.Vision6.Win32
{
    /// <summary>
    /// The window message a screen magnifier posts to this window when its CCTV state changes
    /// (MainWindow.hwndSourceHook). No header of the magnifier is at hand, so the number is one
    /// of the application range (WM_APP 0x8000 and up).
    /// </summary>
    public enum OLW_UNIT_MSG_NUM
    {
        OLW_UNIT_MSG_CCTV = 0x8000 + 0x0C01
    }

    /// <summary>
    /// What changed, sent in the lParam of OLW_UNIT_MSG_CCTV.
    /// </summary>
    public enum eSuperNova
    {
        DOL_CCTV_SUPERNOVA_STOPPED = 0,
        DOL_CCTV_SUPERNOVA_STARTED = 1,
        DOL_CCTV_OSK_CHANGED = 2,
        DOL_CCTV_DISPLAY_CHANGED = 3
    }
}
