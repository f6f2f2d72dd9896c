/*
 * Handles left clicks on the main window's background and runs start-up checks before the camera
 * view is used. A background click can swap the picture-in-picture camera, close an open menu or
 * expert panel, and switch the control overlays between full opacity and the menu's dim level. The
 * start-up checks test the OS version, the VideoInput registry setting of one USB capture device,
 * the highest installed .NET version and the camera activation state reported by the Grabber.
 * CheckOS sets isWindwos8_1, which CheckRegKeyCCUIV reads, so CheckOS must run first for that skip
 * to take effect. Every step reports progress through LisViewAdd.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using System.Threading;

using System.Management;

using LogicNP.ShellObjects;

using Tellevio.Vision6Grabber;
using Tellevio.Control;
using Tellevio.Message;
using Tellevio.Update;


namespace Tellevio.Vision6
{
    public partial class MainWindow : Window, ITellevioUpdateable, ITellevioMessage
    {
        #region MenuEvent
        // Statussystem
        bool Touched;
        bool Clicked;
        bool Stylus_Down;
        /// <summary>
        /// Set to true when a background click dims the expert and picture-mode grids to a menu
        /// opacity of 0.45 or less in tablet mode; a double-click restore clears it.
        /// </summary>
        bool Opacity_Null_Expert;

        DispatcherTimer BatteryCharge_Timer;
        uint CCUStart;

        bool Init_Done;
        bool IsClosing;
        IntPtr d3dSurface;
        System.Threading.Timer FPS_Timer;
        DispatcherTimer Hotkey_ZoomStop_Timer;
        DispatcherTimer CCUIV_Start_Timeout_Timer;
        DispatcherTimer Size_Change_Timer;
        DispatcherTimer ControlGrid_Leave_Timer;
        DispatcherTimer Menu_Plus_Timer;
        DispatcherTimer Menu_Minus_Timer;
        DispatcherTimer AutoFocus_Timer;
        DispatcherTimer AutoFocus_Init_Timer;
        DispatcherTimer ExpertControl_Leave_Timer;
        DispatcherTimer SaveProfil_Timer;
        IntPtr deviceNotificationHandle;
        int Framerate;
        /// <summary>
        /// Set to true for ControlGrid under the same 0.45/tablet rule; cleared when a click brings
        /// the grid back to full opacity.
        /// </summary>
        bool Opacity_Null;
        uint Device_NoImageGrabed;
        bool Hotkey_Zoom;
        bool InitAutofocus;
        bool Value_Change;
        bool DeviceLost;
        bool usingCCTV_USB3;
        /// <summary>
        /// Set by CheckOS for Windows 8.1 and for major version 10; while true, CheckRegKeyCCUIV
        /// returns at once without touching the registry.
        /// </summary>
        bool isWindwos8_1;
        /// <summary>
        /// While true, single clicks leave the grids' opacity unchanged, but the leave-timer
        /// handlers still run.
        /// </summary>
        bool isZoomTextSplittScreen;
        OSDMenu MyMenu;
        Hotkeys MyHotkeys;
        Grabber Grabber;
        TellevioLogWirteLine WriteLine;
        e_Splitscreen_Position SplitScreen_Position;
        uint ZoomTextMsg;
        Point OldWindowPos;
        Size OldWindowSize;
        WindowState OldWindowState;
        TellevioMessage TellevioMsg;
        bool OfficeHD_available;
        bool OfficeHD_on;
        bool OfficeHD_SaveImageForOCR;
        bool OfficeHD_SaveImage;
        /// <summary>
        /// When true, CheckRegKeyCCUIV skips the registry scan and reports success.
        /// </summary>
        bool Werkstattversion;
        CamSettings CamsettingsWindow;
        CCTV_Control MyCCTV_Control;
        TellevioUSB MyUSBControl;
        public bool waitafterclose;
        /// <summary>
        /// When true, each background click is written to the log list before it is handled.
        /// </summary>
        public bool LogAllInput;
        #endregion
        #region Window_MenuEvent
        /// <summary>
        /// A single click does up to three things in this order: a picture-in-picture hit test,
        /// closing menus when the click lands outside the expert panel, and toggling overlay
        /// opacity. A double-click replaces the opacity toggle with a full restore.
        /// </summary>
        private void BackgroundGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
            {
                LisViewAdd("BackgroundGrid_MouseLeftButtonDown");

            }

            // Wenn Kamerateilung aktiv, dann wird bei einem Klick auf das kleine Bild, automatisch umgeschalten
            if (MyMenu.KameraTeilung == eKameraTeilung.KT_Picture_in_Picture)
            {
                // The point is measured against BackgroundGrid, but the PiP box is built from the
                // window's ActualWidth and ActualHeight.
                Point p = e.GetPosition(BackgroundGrid);
                int PiP_Width = Convert.ToInt32(this.ActualWidth);
                int PiP_Height = Convert.ToInt32(this.ActualHeight);

                // PiP_Size 1 gives a third of the window, 2 gives two fifths, and any other value
                // a quarter. Example: a 1200x900 window with size 2 gives 2*1200/5 = 480 by 360.
                // Multiplying before the integer division keeps the precision.
                switch (MyMenu.PiP_Size)
                {
                    case 1:
                        PiP_Width /= 3;
                        PiP_Height /= 3;
                        break;
                    case 2:
                        PiP_Width = 2 * PiP_Width / 5;
                        PiP_Height = 2 * PiP_Height / 5;
                        break;
                    default:
                        PiP_Width /= 4;
                        PiP_Height /= 4;
                        break;
                }

                // With PIP_Right_Top and a 480x360 box, only clicks with X > 720 and Y < 360 swap
                // the cameras. A position not listed here never swaps.
                switch (MyMenu.PiP_Position)
                {
                    case eKT_PIP.PIP_Right_Top:
                        if ((p.X > (this.ActualWidth - PiP_Width)) && (p.Y < PiP_Height))
                        {
                            Camera_RightClick();
                        }
                        break;
                    case eKT_PIP.PIP_Left_Top:
                        if ((p.X < PiP_Width) && (p.Y < PiP_Height))
                        {
                            Camera_RightClick();
                        }
                        break;
                    case eKT_PIP.PIP_Left_Bottom:
                        if ((p.X < PiP_Width) && (p.Y > (this.ActualHeight - PiP_Height)))
                        {
                            Camera_RightClick();
                        }
                        break;
                    case eKT_PIP.PIP_Right_Bottom:
                        if ((p.X > (this.ActualWidth - PiP_Width)) && (p.Y > (this.ActualHeight - PiP_Height)))
                        {
                            Camera_RightClick();
                        }
                        break;
                }
            }
            
            // Control bei einer Menüauwahl zurücksetzen
            if ((OSDLabel.Visibility == System.Windows.Visibility.Visible) ||
                (TC_ExpertControl.Visibility == System.Windows.Visibility.Visible))
            {
                Point p = e.GetPosition(BackgroundGrid);
                // The panel's set Width and Height plus a 50-pixel margin form the zone that keeps
                // the menu open. A click right of or below that zone closes both the menu and the
                // expert panel.
                if ((p.X > (TC_ExpertControl.Width + 50)) || (p.Y > (TC_ExpertControl.Height + 50)))
                {
                    TC_ExpertControl.Visibility = System.Windows.Visibility.Hidden;
                    BT_ExpertControl.Visibility = Visibility.Visible;
                    BT_SaveImage.Visibility = Visibility.Visible;
                    MyMenu.CloseMenu();
                    // The tick handlers are called directly, so their expiry logic runs now
                    // instead of when the timers fire.
                    ExpertControl_Leave_Timer_Tick(sender, new EventArgs());
                    ControlGrid_Leave_Timer_Tick(sender, new EventArgs());
                }
            }

            // Bei Doppelklick auf den Bildschirm alle Control Elemente einblenden
            if (e.ClickCount == 2)
            {
                // The first click of a double-click already went through the single-click branch
                // with ClickCount 1 and may have dimmed the grids. This second click restores them
                // if either grid still sits at the menu opacity.
                if ((ExpertControlGrid.Opacity == MyMenu.Opacity) || (PictureModeGrid.Opacity == MyMenu.Opacity))
                {
                    ExpertControlGrid.Opacity = 1;
                    PictureModeGrid.Opacity = 1;
                    BT_Close.Opacity = 1;
                    Opacity_Null_Expert = false;
                    // The MouseEventArgs are built with timestamp 0 only so the MouseEnter
                    // handlers can be called as if the pointer had entered.
                    ExpertControlGrid_MouseEnter(this, new MouseEventArgs(Mouse.PrimaryDevice, 0));
                    PictureModeGrid_MouseEnter(this, new MouseEventArgs(Mouse.PrimaryDevice, 0));
                }
            }
            else
            {
                // Ist die ganze ControlGrid auf Menustufe, die einzelnen Control elemente ein ausblenden
                if (ControlGrid.Opacity == MyMenu.Opacity)
                {
                    // When MyMenu.Opacity is 1, the grid always equals it, so every single click
                    // takes this restore path and never dims.
                    ControlGrid.Opacity = 1;
                    Opacity_Null = false;
                    ControlGrid_MouseEnter(this, new MouseEventArgs(Mouse.PrimaryDevice, 0));
                }
                else
                {
                    // In ZoomText split screen the grid is not dimmed, but the leave-timer handler
                    // below still runs.
                    if (!isZoomTextSplittScreen)
                    {
                        ControlGrid.Opacity = MyMenu.Opacity;

                        // Example: tablet mode with opacity 0.3 sets Opacity_Null to true. With
                        // 0.5 the flag keeps its previous value, because nothing here sets it to
                        // false.
                        if ((MyMenu.Opacity <= 0.45) && (MyMenu.TabletModus))
                        {
                            Opacity_Null = true;
                        }
                    }
                    ControlGrid_Leave_Timer_Tick(this, new EventArgs());
                }
                // Ist die ganze ExpertControlGrid oder die PictureModeGrid auf Menustufe, die einzelnen Control elemente ein ausblenden
                if ((ExpertControlGrid.Opacity != MyMenu.Opacity) || (PictureModeGrid.Opacity != MyMenu.Opacity))
                {
                    // Because the test uses ||, both grids and the close button are set to the
                    // menu level together as soon as either grid differs from it.
                    if (!isZoomTextSplittScreen)
                    {
                        ExpertControlGrid.Opacity = MyMenu.Opacity;
                        PictureModeGrid.Opacity = MyMenu.Opacity;
                        BT_Close.Opacity = MyMenu.Opacity;

                        if ((MyMenu.Opacity <= 0.45) && (MyMenu.TabletModus))
                        {
                            Opacity_Null_Expert = true;
                        }
                    }
                    ExpertControl_Leave_Timer_Tick(this, new EventArgs());
                }
            }
        }
        #endregion

        #region Konstruktor
        [DllImport("User32.dll")]

        private static extern bool SetForegroundWindow(IntPtr handle);

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the failure code after FindWindow
        /// returns IntPtr.Zero.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Only Win32NT counts. Major 6 with minor 0 to 3 and major 10 pass, and major versions
        /// above 10 pass only when Allow_newVersion is true. Anything else, such as major 5 or 6.4,
        /// logs the unsupported message and returns false.
        /// </summary>
        bool CheckOS(bool Allow_newVersion)
        { 
            OperatingSystem os = Environment.OSVersion;

            LisViewAdd("Betreibssystem:");
            LisViewAdd(os.ToString());

            // XP   Platform.Indows.NT     Major 5     Minor 1
            // Vista                       Major 6     Minor 0
            // 7                           Major 6     Minor 1
            // 8                           Major 6     Minor 2
            // 8.1                         Major 6     Minor 3
            // 10                          Major 10     Minor 0

            if (os.Platform == PlatformID.Win32NT)
            {
                // Example: version 6.3 sets isWindwos8_1 and returns true. Version 6.1 returns
                // true and leaves the flag unchanged.
                if (os.Version.Major == 6)
                {
                    switch (os.Version.Minor)
                    {
                        case 0 : // vist
                        case 1 : // 7
                        case 2 : // 8
                            return true;
                        case 3 : // 8.1
                            isWindwos8_1 = true;
                            return true;
                    }
                }
                else if (os.Version.Major == 10)
                {
                    // Major 10 sets the same flag as 8.1, so later checks treat both alike.
                    isWindwos8_1 = true;
                    return true;
                }
                else if (os.Version.Major > 10)
                {
                    // Example: major 11 with Allow_newVersion false falls through to the failure
                    // log.
                    if (Allow_newVersion)
                        return true;
                }
            }

            LisViewAdd("Die Betriebsversion wird nicht ünterstützt!");
            return false;
        }

        /// <summary>
        /// Returns true when the flag or Werkstattversion applies, or when every matching device
        /// already has VideoInput 3. Otherwise it closes the window, starts SetVideoInput.exe with
        /// elevation and returns false, so the caller should stop starting up.
        /// </summary>
        bool CheckRegKeyCCUIV()
        {
            // DeviceClasses registry key
            // VideoInput: (empty)        0 = NTSC-M    1 = PAL-M 2=NTSC-J 3=PAL-B/G 4 = firmware default 
            if (isWindwos8_1)
                return true;

            if (!Werkstattversion)
            {
                LisViewAdd("CheckVideoInput for CCU IV...");
                // This flag gathers results from both device-class scans; one device that needs a
                // change in either class is enough to trigger the elevated helper.
                Boolean setVideoInput = false;


                LisViewAdd("Audio-,Video- & Gamecontroller");
                try
                {
                    using Microsoft.Win32.RegistryKey cclass = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{4D36E96C-E325-11CE-BFC1-08002BE10318}");
                    // Device instances are named by a four-digit zero-padded index, so i = 7 opens
                    // subkey "0007".
                    for (int i = 0; i < cclass.SubKeyCount - 1; i++)
                    {
                        // Each device has its own try block. A subkey that is missing or has no
                        // MatchingDeviceId throws a NullReferenceException, which is a
                        // SystemException, so it is logged and the scan moves on to the next
                        // index.
                        try
                        {
                            using Microsoft.Win32.RegistryKey deviceKey = cclass.OpenSubKey(i.ToString("0000"));

                            if (string.Compare(deviceKey.GetValue("MatchingDeviceId").ToString(), @"usb\vid_eb1a&pid_2820") == 0)
                            {
                                using Microsoft.Win32.RegistryKey propertiesKey = deviceKey.OpenSubKey(@"settings\CommonProperties");

                                Object oValue = propertiesKey.GetValue("VideoInput");


                                if (oValue == null)
                                {
                                    setVideoInput = true;
                                }
                                else
                                {
                                    // A missing value or any value other than 3 marks the device
                                    // for correction. A stored value that is not a boxed int makes
                                    // the cast throw, which the inner catch logs.
                                    if ((int)oValue != 3)
                                        setVideoInput = true;
                                }
                            }
                        }
                        catch (SystemException e)
                        {
                            LisViewAdd("Failed Regcheck Audio-,Video- & Gamecontroller");
                            LisViewAdd(e.ToString());
                        }
                    }
                }
                catch (SystemException e)
                {
                    // This outer catch is reached when the class key itself cannot be opened, for
                    // example when OpenSubKey returns null and SubKeyCount throws.
                    LisViewAdd("Failed Regcheck Audio-,Video- & Gamecontroller");
                    LisViewAdd(e.ToString());
                }

                // This scan repeats the same test under the class the log labels as imaging
                // devices.
                LisViewAdd("Bildverarbeitungsgeräte");
                try
                {
                    using Microsoft.Win32.RegistryKey cclass = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}");
                    for (int i = 0; i < cclass.SubKeyCount - 1; i++)
                    {
                        try
                        {
                            using Microsoft.Win32.RegistryKey deviceKey = cclass.OpenSubKey(i.ToString("0000"));

                            if (string.Compare(deviceKey.GetValue("MatchingDeviceId").ToString(), @"usb\vid_eb1a&pid_2820") == 0)
                            {
                                using Microsoft.Win32.RegistryKey propertiesKey = deviceKey.OpenSubKey(@"settings\CommonProperties");

                                Object oValue = propertiesKey.GetValue("VideoInput");


                                if (oValue == null)
                                {
                                    setVideoInput = true;
                                }
                                else
                                {
                                    if ((int)oValue != 3)
                                        setVideoInput = true;
                                }
                            }
                        }
                        catch (SystemException e)
                        {
                            LisViewAdd("Failed Regcheck Bildverarbeitungsgeräte");
                            LisViewAdd(e.ToString());
                        }
                    }
                }
                catch (SystemException e)
                {
                    LisViewAdd("Failed Regcheck Bildverarbeitungsgeräte");
                    LisViewAdd(e.ToString());
                }

                LisViewAdd("CheckVideoInput for CCU IV done.");

                if (setVideoInput)
                {
                    LisViewAdd("to SetVideoInput for CCU IV administrator permissions needed!");
                    MessageBox.Show("Es müssen Einstellungen als Adiministrator vorgenommen werden!", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);

                    // Close is called before the helper process is started, and the rest of this
                    // block still runs after it.
                    Close();
                    System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                    // The runas verb asks for elevation. If the user declines, Process.Start
                    // throws a Win32Exception, which is a SystemException, so it is logged and
                    // false is still returned.
                    info.Verb = "runas";
                    info.FileName = "SetVideoInput.exe";
                    LisViewAdd("start SetVideoInput.exe");
                    try
                    {
                        System.Diagnostics.Process.Start(info);
                    }
                    catch (SystemException e)
                    {
                        LisViewAdd(e.ToString());
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Scans the 32-bit registry view of the .NET setup key. It keeps the highest parseable
        /// Version found and returns false when that maximum is below targateVersion.
        /// </summary>
        bool CheckdotNetVersion(Version targateVersion)
        {
            Version maxVersion = new Version(0,0);

            try
            {
                using (Microsoft.Win32.RegistryKey ndpKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
                {
                    // Only subkey names starting with "v" are treated as version entries, so other
                    // subkeys are ignored.
                    foreach (string versionKeyName in ndpKey.GetSubKeyNames())
                    {
                        if (versionKeyName.StartsWith("v"))
                        {

                            Microsoft.Win32.RegistryKey versionKey = ndpKey.OpenSubKey(versionKeyName);
                            string name = (string)versionKey.GetValue("Version", "");
                            string sp = versionKey.GetValue("SP", "").ToString();
                            string install = versionKey.GetValue("Install", "").ToString();
                            
                            // A version key that has its own Version value is not parsed. Only
                            // values read from its child keys count toward maxVersion.
                            if (name == "")
                            {
                                foreach (string subKeyName in versionKey.GetSubKeyNames())
                                {
                                    Microsoft.Win32.RegistryKey subKey = versionKey.OpenSubKey(subKeyName);
                                    name = (string)subKey.GetValue("Version", "");
                                    if (name != "")
                                        sp = subKey.GetValue("SP", "").ToString();
                                    install = subKey.GetValue("Install", "").ToString();

                                    // Both branches compare the parsed version the same way. The
                                    // only difference is that child keys without an Install value
                                    // also log their name.
                                    if (install == "")
                                    {
                                        LisViewAdd(versionKeyName + "  " + name);
                                        Version verGefunden;

                                        // A Version string that does not parse is skipped
                                        // silently.
                                        if (Version.TryParse(name, out verGefunden))
                                        {
                                            if (verGefunden > maxVersion)
                                                maxVersion = verGefunden;
                                        }
                                    }
                                    else
                                    {
                                        Version verGefunden;
                                        if (Version.TryParse(name, out verGefunden))
                                        {
                                            if (verGefunden > maxVersion)
                                                maxVersion = verGefunden;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (SystemException e)
            {
                // On an exception, maxVersion keeps what was found so far. If nothing was found,
                // it stays 0.0, so any target above 0.0 fails.
                LisViewAdd("CheckdotNetVersion failed!");
                LisViewAdd(e.ToString());
            }

            
            // ToString(2) logs only major and minor: for example, 4.8.04084 is logged as 4.8,
            // while the full value is still used for the comparison.
            LisViewAdd(".net Version: " + maxVersion.ToString(2));

            // Example: a found maximum of 4.8.04084 with a target of 4.5 returns true. A found
            // maximum of 4.0 returns false.
            if (maxVersion < targateVersion)
                return false;

            return true;
        }

        /// <summary>
        /// Maps the Grabber's code to a result. Code 0 succeeds. Code 1 may open the activation
        /// dialog. Code 2 and any unlisted code return false.
        /// </summary>
        bool CheckCamID()
        {
            ActivateCam ActivateCamWindow = null;
            int ret = Grabber.CheckCamID();
            switch (ret)
            {
                case 0: return true;
                case 1:
                    TimeSpan tstampDays;
                    // The day count comes from two midnight dates, so TotalDays is a whole number
                    // and converts to uint exactly.
                    tstampDays = DateTime.Today.Subtract(new DateTime(2000, 1, 1));
                    // MyMenu.Protokoll holds the day count of the last activation. If it equals
                    // today's count, the dialog is refused, which limits activations to one per
                    // day.
                    if (MyMenu.Protokoll == Convert.ToUInt32(tstampDays.TotalDays))
                    {
                        MessageBox.Show("Es wurde heute schon eine Kamera aktiviert. Es kann nur eine Kamera pro Tag aktiviert werden!", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                    {
                        MessageBox.Show("Ihre Kamera ist nicht Vision6 ready.", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
                        ActivateCamWindow = new ActivateCam(Grabber);
                        // ShowDialog blocks until the window closes. Only a Cam_aktivated result
                        // counts as success, and any other result falls through to false.
                        ActivateCamWindow.ShowDialog();
                        if (ActivateCamWindow.getResult() == ActivateCam.e_Result.Cam_aktivated)
                        {
                            return true;
                        }
                    }
                    break;
                case 2 :
                    MessageBox.Show("Es kann nur eine Kamera aktiviert werden. Trennen Sie eine Kamera von der CCU und starten sie Vision 6 erneut um eine Aktivierung vorzunehmen.", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;
                    
            }
            
            
            return false;
        }
        #endregion
    }
}
