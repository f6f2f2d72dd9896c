/*
 * Finds supported capture grabbers and control hardware on USB and fills the device combo boxes,
 * then handles the on-screen control bar's buttons. CheckDevices reads every PnP entity through
 * WMI, keeps the USB ones with parsed vendor and product IDs, matches them against Grabber's
 * supported-device table and its device list, and attaches an open path to each matched sDevice.
 * The button handlers follow one pattern. First, a press is swallowed while Opacity_Null is set.
 * Next, input goes to MyCCTV_Control when usingCCTV_USB3 is set and that panel is open. Otherwise
 * it goes to MyMenu while an OSD menu is shown, or to the camera through Grabber.SendCamCommand.
 * Shared flags and several timers tie the down, up and tick handlers together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Tellevio.Vision6Grabber;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Media;
using System.Windows.Input.Manipulations;


namespace Tellevio.Vision6
{
    /// <summary>
    /// Grundgerüst
    /// </summary>
    public partial class MainWindow : Window, Tellevio.Update.ITellevioUpdateable, Tellevio.Message.ITellevioMessage
    {
        #region Devicemanagemant
        /// <summary>
        /// Erstellt alle Deviceobjekte die is den Grabber und den ConstrolDevice Comboboxen needed are.
        /// </summary>
        /// <param name="all">alle erstellen</param>
        private void CheckDevices(bool all)
        {
            // With all true, CB_ControlDev is rebuilt and the fixed-pair CCU_41 paths are
            // registered. With false, only the two grabber combos are topped up, and entries
            // already in them stay.
            LisViewAdd("CheckDevices start...");
            if (all)
            {
                // Clearing first limits CB_ControlDev to exactly what this call of
                // Grabber.CheckForContolDevices returns, with no entries left over from earlier
                // scans.
                CB_ControlDev.Items.Clear();
                foreach (sControlDevice dev in Grabber.CheckForContolDevices())
                {
                    CB_ControlDev.Items.Add(dev);
                }
            }

            String DeviceID;
            String DevicePath;
            // Decvices is the grabber's own device list. Matched entries get their type, DeviceID
            // and DevicePath filled in below and are then offered in both grabber combos.
            List<sDevice> Decvices = Grabber.getDeviceList();

            //usb devices aufsammeln
            List<HardwareDetails> USB_Devices = new List<HardwareDetails>();
            // Any SystemException outside the per-entry try, in the WMI query or the matching
            // loops, ends the whole scan after logging, so the combos may be left partly filled.
            try
            {
                using ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * from Win32_PnPEntity");
                using ManagementObjectCollection items = mos.Get();
                foreach (ManagementObject mo in items)
                {
                    try
                    {
                        // If PNPDeviceID, Description, DeviceId or Caption is null, ToString
                        // throws. The inner catch then logs it and skips only that entry, and the
                        // scan goes on with the next one.
                        DeviceID = mo["PNPDeviceID"].ToString();
                        if (DeviceID.StartsWith("USB"))
                        {
                            HardwareDetails detail;
                            detail.Description = mo["Description"].ToString();
                            detail.DeviceId = mo["DeviceId"].ToString();
                            detail.Caption = mo["Caption"].ToString();

                            // The second backslash segment holds the IDs. For a DeviceId of
                            // USB\VID_1234&PID_ABCD&MI_00\6&1F&0&0000 it is
                            // VID_1234&PID_ABCD&MI_00, which splits on '&' into three parts. An ID
                            // without a backslash makes path[1] throw, and the inner catch handles
                            // it.
                            string[] path = detail.DeviceId.Split('\\');
                            string vidpid = path[1];

                            if (vidpid.Contains("&"))
                            {
                                string[] vid_pid = vidpid.Split('&');

                                // found vidpid doppelpunt for vudu new hardware
                                string hex1 = vid_pid[0].Contains("_") ? vid_pid[0].Split('_')[1] : vid_pid[0].Split('D')[1];
                                vidpid = hex1;
                                UInt32 i = 0;
                                UInt32.TryParse(vidpid, NumberStyles.AllowHexSpecifier, null, out i);
                                detail.Vid = i;

                                i = 0;
                                // Same parsing for the product part: PID_ABCD gives 0xABCD
                                // (43981).
                                hex1 = vid_pid[1].Contains("_") ? vid_pid[1].Split('_')[1] : vid_pid[1].Split('D')[1];
                                vidpid = hex1;
                                UInt32.TryParse(vidpid, NumberStyles.AllowHexSpecifier, null, out i);
                                detail.Pid = i;

                                // look at USB_VIDEO_TYPE
                                foreach (Grabber.sVision6_Supportet_Devices d in Grabber.Vision6_Supportet_Devices)
                                {
                                    // HVR-M45
                                    if (d.Type == eDeviceType.DT_USB3 && detail.Vid == d.VID && detail.Pid == d.PID)
                                    {
                                        // refer to MI_00_...
                                        if (vid_pid.Length > 2)
                                        {
                                            if (vid_pid[2] != "MI_00")
                                            {
                                                detail.Pid = 0;
                                                detail.Vid = 0;
                                            }
                                        }
                                        else
                                        {
                                            detail.Pid = 0;
                                            detail.Vid = 0;
                                        }
                                    }
                                }
                            }
                            else // vidpid doppelpunkt
                            {
                                // Without '&' no vendor/product pair can be read, so the entry is
                                // kept with both IDs at 0.
                                detail.Vid = 0;
                                detail.Pid = 0;
                            }
                            // Every USB-prefixed entry that got through parsing without an
                            // exception is collected, whatever IDs it ended up with.
                            USB_Devices.Add(detail);
                        }
                    }
                    catch (SystemException ex)
                    {
                        LisViewAdd("Check usb device failed");
                        LisViewAdd(ex.ToString());
                    }
                }
                mos.Dispose();

                bool notListed;
                HardwareDetails[] infos = USB_Devices.ToArray();

                USBClassLibrary.USBClass MyUSB_CCU_Control_Class = new USBClassLibrary.USBClass();

                // Each collected entry is tested against every supported-device row. A row with
                // the same VID and PID links the entry to each grabber device whose name equals
                // the PnP Caption (a case-sensitive String.Compare returning 0).
                foreach (HardwareDetails info in infos)
                {
                    foreach (Grabber.sVision6_Supportet_Devices supd in Grabber.Vision6_Supportet_Devices)
                    {
                        if (info.Vid == supd.VID && info.Pid == supd.PID)
                        {
                            // Do we know this? Recompair the device path
                            foreach (sDevice dev in Decvices)
                            {
                                if (String.Compare(info.Caption, dev.name) == 0)
                                {
                                    // add type and attatch device path to dev object
                                    dev.type = supd.Type;

                                    // Now add device path, need it for open
                                    List<USBClassLibrary.USBClass.DeviceProperties>
                                        foundDevsUSB = new List<USBClassLibrary.USBClass.DeviceProperties>();
                                    // GetUSBDevice fills foundDevsUSB for this VID/PID. If it
                                    // returns false, type is still set and the device is still
                                    // offered in the combos, only without a DeviceID or path.
                                    if (USBClassLibrary.USBClass.GetUSBDevice(info.Vid, info.Pid, ref foundDevsUSB, false))
                                    {
                                        // Keeps the last backslash segment, the instance part,
                                        // lowercased to compare with foundDevsUSB. For example,
                                        // USB\VID_1234&PID_ABCD&MI_00\6&1F&0&0000 gives
                                        // 6&1f&0&0000.
                                        DeviceID = info.DeviceId.Remove(0, info.DeviceId.LastIndexOf('\\') + 1);
                                        DeviceID = DeviceID.ToLower();

                                        for (int i = 0; i < foundDevsUSB.Count; i++)
                                        {
                                            // Both tests are needed. The instance ID must equal
                                            // the USB entry's DeviceID and also appear in the
                                            // grabber's SYMBOLIC_LINK. With two units of the same
                                            // VID/PID, each sDevice then gets the path of the unit
                                            // named in its own link. If several entries match, the
                                            // last one wins.
                                            if (DeviceID == foundDevsUSB[i].DeviceID && dev.SYMBOLIC_LINK.Contains(DeviceID))
                                            {
                                                dev.DeviceID = DeviceID;
                                                dev.DevicePath = foundDevsUSB[i].DevicePath;


                                                if (dev.DevicePath.Contains("#"))
                                                {
                                                    dev.DevicePath = dev.DevicePath.Remove(dev.DevicePath.LastIndexOf('#'));
                                                }

                                            }
                                        }
                                    }
                                    // pruefe ob der stick schon in der liste ist
                                    notListed = true;
                                    // The duplicate check uses sDevice.Equals, so a rescan adds
                                    // nothing for a device already listed. Both combos receive the
                                    // same object.
                                    foreach (sDevice bdev in CB_Device_1.Items)
                                    {
                                        if (bdev.Equals(dev))
                                            notListed = false;
                                    }
                                    if (notListed)
                                        CB_Device_1.Items.Add(dev);

                                    notListed = true;
                                    foreach (sDevice bdev in CB_Device_2.Items)
                                    {
                                        if (bdev.Equals(dev))
                                            notListed = false;
                                    }
                                    if (notListed)
                                        CB_Device_2.Items.Add(dev);
                                }
                            }
                        }
                        else if (info.Vid == 0x403 && info.Pid == 0x6001)
                        {
                            //connected to CCU_41
                            if (all)
                            {
                                // search for specified somedevice
                                List<USBClassLibrary.USBClass.DeviceProperties> foundDevsUSB = new List<USBClassLibrary.USBClass.DeviceProperties>();
                                // This is the else of the supported-pair test, so it runs for each
                                // supported row the entry does not match. The VID 0x403 / PID
                                // 0x6001 pair is treated as the CCU_41 link and is only handled on
                                // a full scan (all true).
                                if (USBClassLibrary.USBClass.GetUSBDevice(info.Vid, info.Pid, ref foundDevsUSB, false))
                                {
                                    DeviceID = info.DeviceId.Remove(0, info.DeviceId.LastIndexOf('\\') + 1);
                                    DeviceID = DeviceID.ToLower();

                                    for (int i = 0; i < foundDevsUSB.Count; i++)
                                    {
                                        if (DeviceID == foundDevsUSB[i].DeviceID)
                                        {
                                            // Same instance-ID match as above, but without a
                                            // symbolic-link check. Each match passes its ID and
                                            // '#'-trimmed path to Grabber.Add_CCU41_DevicePath.
                                            DevicePath = foundDevsUSB[i].DevicePath;

                                            if (DevicePath.Contains("#"))
                                            {
                                                DevicePath = DevicePath.Remove(DevicePath.LastIndexOf('#'));
                                            }

                                            Grabber.Add_CCU41_DevicePath(DeviceID, DevicePath);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (SystemException ex)
            {
                // After this logging, 'CheckDevices done' is still written below, so the log shows
                // the end of the scan either way.
                LisViewAdd("Check usb viedo failed");
                LisViewAdd(ex.ToString());
            }
            LisViewAdd("CheckDevices done");
        }
        #endregion

        #region Control_Events
        /// <summary>
        /// Button Fokusart einstellen mit der linken Maustaste werden die Menüpunkte gewechselt
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Mausparameter</param>
        private void BT_AutoFocus_Click(object sender, RoutedEventArgs e)
        {
            // With LogAllInput set, each button event is mirrored into the log view by its handler
            // name.
            if (LogAllInput)
                LisViewAdd("BT_AutoFocus_Click");

            // Opacity_Null is set when the bar has faded to 0.45 or less in tablet mode. The first
            // click then only clears the flag, so the tap that brings the bar back does not also
            // trigger the button.
            if (Opacity_Null)
            {
                Opacity_Null = false;
            }
            else
            {
                AutoFocus_LeftClick();

                // In tablet mode the leave timer is started after each action, so the bar fades
                // again and the profile is saved when it fires.
                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }
        /// <summary>
        /// Button Fokusart einstellen
        /// </summary>
        private void AutoFocus_LeftClick()
        {
            // using usb3 CCTV and Control Panel is open
            // pass the input to the panel
            if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
            {
                MyCCTV_Control.bt_AF_Click();
                return;
            }

            // Focus actions only run while no OSD menu is open. With AutoFocus_Auto_Funktion, a
            // DT_USB3 control gets one-push on the left button and other controls get on/off. With
            // AutoFocus_Prim_Funktion, left is on/off. With neither, left is one-push.
            if (MyMenu.getMenuPos() == OSDMenu.e_Menupos.None)
            {
                // soll mit der linken Maustaste die Fokusart geändert werden?
                if (MyMenu.AutoFocus_Auto_Funktion)
                {
                    // bei USB3 Kameras den Autofokus per Knopfdruck Starten.
                    if (Grabber.getControlType() == eDeviceType.DT_USB3)
                    {
                        // nur ein Fokusmodus AF -
                        AutoFocus_One_Push();
                    }
                    else
                    {
                        // zwei Fokusmodi AF an, AF aus
                        AutoFocus_On_Off();
                    }
                }
                else if (MyMenu.AutoFocus_Prim_Funktion)
                {
                    AutoFocus_On_Off();
                }
                else
                {
                    AutoFocus_One_Push();
                }
            }
        }
        /// <summary>
        /// Button Fokusart einstellen mit der rechten Maustaste wird die Fokusart gewechselt
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Mausparameter</param>
        private void BT_AutoFocus_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_AutoFocus_MouseRightButtonDown");

            if (Opacity_Null)
                Opacity_Null = false;
            else
            {
                AutoFocus_RightClick();
                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }
        /// <summary>
        /// Button Fokusart einstellen
        /// </summary>
        private void AutoFocus_RightClick()
        {
            // using usb3 CCTV and Control Panel is open
            // pass the input to the panel
            if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
            {
                MyCCTV_Control.bt_AF_Click();
                return;
            }

            // Mirror of AutoFocus_LeftClick: in each case the right button picks the focus action
            // the left one does not, so the two buttons always offer both actions.
            if (MyMenu.getMenuPos() == OSDMenu.e_Menupos.None)
            {
                if (MyMenu.AutoFocus_Auto_Funktion)
                {
                    if (Grabber.getControlType() == eDeviceType.DT_USB3)
                    {
                        AutoFocus_On_Off();
                    }
                    else
                    {
                        AutoFocus_One_Push();
                    }
                }
                else if (MyMenu.AutoFocus_Prim_Funktion)
                {
                    AutoFocus_One_Push();
                }
                else
                {
                    AutoFocus_On_Off();
                }
            }
        }
        /// <summary>
        /// Fokusart einstellen Kameras mit dem Scharfstellungsmotor
        /// </summary>
        private void AutoFocus_On_Off()
        {
            // The off icon is loaded first and swapped for the on icon only when ChangeAutoFocus()
            // returns true, so the icon follows the bool that this toggle returns.
            ImageSourceConverter ISC = new ImageSourceConverter();
            ImageSource NeuesBild = (ImageSource)ISC.ConvertFromString("pack://application:,,,/Images/af_off.png");

            if (MyMenu.ChangeAutoFocus())
            {
                NeuesBild = (ImageSource)ISC.ConvertFromString("pack://application:,,,/Images/af_on.png");

            }
            Image Bild = new Image();
            Bild.Stretch = Stretch.Fill;
            Bild.Source = NeuesBild;
            BT_AutoFocus.Content = Bild;
            // Value_Change marks the settings as modified. MyUSBControlSetLED is called after
            // every focus change in this file.
            Value_Change = true;
            MyUSBControlSetLED();
        }
        /// <summary>
        /// Fokusart einstellen USB-Kameras
        /// </summary>
        private void AutoFocus_One_Push()
        {
            ImageSourceConverter ISC = new ImageSourceConverter();
            ImageSource NeuesBild = (ImageSource)ISC.ConvertFromString("pack://application:,,,/Images/af_on.png");

            // One-push turns autofocus on and relies on AutoFocus_Timer to turn it off again.
            // Value_Change is not set here; it is set in the tick.
            MyMenu.ChangeAutoFocus(true);


            Image Bild = new Image();
            Bild.Stretch = Stretch.Fill;
            Bild.Source = NeuesBild;
            BT_AutoFocus.Content = Bild;

            // Stop followed by Start restarts the full interval, so a second press during a
            // running one-push extends it rather than letting the first tick end it early.
            AutoFocus_Timer.Stop();
            AutoFocus_Timer.Start();
            MyUSBControlSetLED();
        }
        /// <summary>
        /// Kamera initialisieren
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void AutoFocus_Init_Timer_Tick(object sender, EventArgs e)
        {
            // Two-phase sequence started by Camera_RightClick. The first tick, with InitAutofocus
            // true, turns autofocus on for 1 and 2 and rearms the timer. The second tick finds the
            // flag cleared, turns both off and shows the off icon.
            AutoFocus_Init_Timer.Stop();
            if (InitAutofocus == true)
            {
                InitAutofocus = false;
                WriteLine.Invoke("Start initFocus");
                ImageSourceConverter ISC = new ImageSourceConverter();
                ImageSource NeuesBild = (ImageSource)ISC.ConvertFromString("pack://application:,,,/Images/af_on.png");

                MyMenu.ChangeAutoFocus(1, true);
                MyMenu.ChangeAutoFocus(2, true);

                Image Bild = new Image();
                Bild.Stretch = Stretch.Fill;
                Bild.Source = NeuesBild;
                BT_AutoFocus.Content = Bild;

                // Restarted here so the off phase follows one interval later. The only other start
                // in this file is in Camera_RightClick.
                AutoFocus_Init_Timer.Stop();
                AutoFocus_Init_Timer.Start();
            }
            else
            {
                AutoFocus_Init_Timer.Stop();
                ImageSourceConverter ISC = new ImageSourceConverter();
                ImageSource NeuesBild = (ImageSource)ISC.ConvertFromString("pack://application:,,,/Images/af_off.png");
                MyMenu.ChangeAutoFocus(1, false);
                MyMenu.ChangeAutoFocus(2, false);

                Image Bild = new Image();
                Bild.Stretch = Stretch.Fill;
                Bild.Source = NeuesBild;
                BT_AutoFocus.Content = Bild;
                Value_Change = true;
            }
            MyUSBControlSetLED();
        }
        /// <summary>
        /// Timer für die Ausführung des Autofokus
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void AutoFocus_Timer_Tick(object sender, EventArgs e)
        {
            // Stopped at once so each one-push ends in a single tick, which sets autofocus off,
            // shows the off icon and marks the change.
            AutoFocus_Timer.Stop();
            ImageSourceConverter ISC = new ImageSourceConverter();
            ImageSource NeuesBild = (ImageSource)ISC.ConvertFromString("pack://application:,,,/Images/af_off.png");

            MyMenu.ChangeAutoFocus(false);

            Image Bild = new Image();
            Bild.Stretch = Stretch.Fill;
            Bild.Source = NeuesBild;
            BT_AutoFocus.Content = Bild;
            Value_Change = true;

            MyUSBControlSetLED();
        }

        /// <summary>
        /// Button Rotate mit der linken Maustaste wird das Bild gedreht
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void BT_Rotate_Click(object sender, RoutedEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Rotate_Click");

            if (Opacity_Null)
            {
                Opacity_Null = false;
            }
            else
            {
                Rotate();
                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }
        /// <summary>
        /// Button Rotate 
        /// </summary>
        private void Rotate()
        {
            // using usb3 CCTV and Control Panel is open
            // pass the input to the panel
            if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
            {
                MyCCTV_Control.bt_Spiegeln_Click();
                return;
            }

            // Outside the OSD menu, MyMenu.Rotate is called. With a menu open the press is
            // ignored. On the CCTV panel this button maps to bt_Spiegeln_Click instead.
            if (MyMenu.getMenuPos() == OSDMenu.e_Menupos.None)
            {
                MyMenu.Rotate();
                Value_Change = true;
            }
        }
        /// <summary>
        /// Button Move mit der rechten Maustaste wird die Lesezeile ein- oder ausgeschaltet
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MausParameter</param>
        private void BT_Rotate_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Rotate_MouseRightButtonDown");

            if (Opacity_Null)
            {
                Opacity_Null = false;
                // Right button on a faded bar: after clearing the flag, the MouseEnter handler is
                // called directly with a mouse event. This sets the bar to opacity 1 and to the
                // MyMenu.Size scale.
                ControlGrid_MouseEnter(this, new System.Windows.Input.MouseEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0));
            } 
            else
            {
                // The reading line only toggles while ControlGrid.Opacity is exactly 1, the value
                // MouseEnter sets. A bar showing a lower MyMenu.Opacity ignores the press.
                if (ControlGrid.Opacity == 1) // nur wenn die koontrolleiste auch sichtbar ist
                { 
                    Read_Line_On_Off();
                }
                // Restarted in every case, unlike the left-click handlers, so the fade follows
                // even outside tablet mode.
                ControlGrid_Leave_Timer.Stop();
                ControlGrid_Leave_Timer.Start();
            }
        }
        /// <summary>
        /// Button Lesezeile
        /// </summary>
        private void Read_Line_On_Off()
        {
            if (MyMenu.getMenuPos() == OSDMenu.e_Menupos.None)
            {
                // Toggles the flag and swaps BT_Rotate's icon, so on its right button this button
                // shows the reading-line state, not rotation.
                MyMenu.Read_Line_On_Off = !MyMenu.Read_Line_On_Off;
                ImageSourceConverter ISC = new ImageSourceConverter();
                ImageSource NeuesBild;
                if (MyMenu.Read_Line_On_Off)
                {
                    NeuesBild = (ImageSource)ISC.ConvertFromString("pack://application:,,,/Images/move on.png");
                }
                else
                {
                    NeuesBild = (ImageSource)ISC.ConvertFromString("pack://application:,,,/Images/move off.png");
                }

                Image Bild = new Image();
                Bild.Stretch = Stretch.Fill;
                Bild.Source = NeuesBild;
                BT_Rotate.Content = Bild;
                Value_Change = true;
            }
        }
        /// <summary>
        /// Button Plus Mouse Down
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MausParameter</param>
        private void BT_Plus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Plus_MouseDown");

            // Clicked, Touched and Stylus_Down let the first input source that presses win. WPF
            // can raise promoted mouse events for a touch or stylus press, and without this guard
            // one press would step or zoom twice. Each flag stays set until its own up handler
            // clears it.
            if (!Touched && !Stylus_Down)
            {
                Clicked = true;
                if (Opacity_Null)
                {
                    Opacity_Null = false;
                }
                else
                {
                    Plus_Down();
                }
            }
        }
        /// <summary>
        /// Button Plus Touch Down
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">TouchParameter</param>
        private void BT_Plus_TouchDown(object sender, TouchEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Plus_TouchDown");

            // Touch counterpart of the guard: ignored while a mouse click or a stylus press is
            // active.
            if (!Clicked && !Stylus_Down)
            {
                Touched = true;
                if (Opacity_Null)
                {
                    Opacity_Null = false;
                }
                else
                {
                    Plus_Down();
                }
            }
        }
        /// <summary>
        /// Button Plus Stylus Down
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">StylusParameter</param>
        private void BT_Plus_StylusDown(object sender, StylusDownEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Plus_StylusDown");

            if (!Touched && !Clicked)
            {
                Stylus_Down = true;
                if (Opacity_Null)
                {
                    Opacity_Null = false;
                }
                else
                {
                    Plus_Down();
                }
            }
        }

        /// <summary>
        /// Button Plus Down
        /// </summary>
        private void Plus_Down()
        {
            // using usb3 CCTV and Control Panel is open
            // pass the input to the panel
            if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
            {
                MyCCTV_Control.bt_Plus_Down();
                return;
            }

            // With an OSD menu open, Plus steps the current menu value once and restarts
            // Menu_Plus_Timer for repeated steps while held. Without a menu, a continuous zoom-in
            // starts and runs until Plus_Minus_Up sends CC_Zoom_Stop.
            if (MyMenu.getMenuPos() != OSDMenu.e_Menupos.None)
            {
                MyMenu.Plus();
                Menu_Plus_Timer.Stop();
                Menu_Plus_Timer.Start();
                Value_Change = true;
            }
            else
            {
                Grabber.SendCamCommand(eCamCommand.CC_Zoom_In, 0);
            }
        }
        /// <summary>
        /// Button Minus Mouse Down
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MausParameter</param>
        private void BT_Minus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Minus_MouseDown");

            if (!Touched && !Stylus_Down)
            {
                Clicked = true;
                if (Opacity_Null)
                {
                    Opacity_Null = false;
                }
                else
                {
                    Minus_Down();
                }
            }
        }
        /// <summary>
        /// Button Minus Touch Down
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">TouchParameter</param>
        private void BT_Minus_TouchDown(object sender, TouchEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Minus_TouchDown");

            if (!Clicked && !Stylus_Down)
            {
                Touched = true;
                if (Opacity_Null)
                {
                    Opacity_Null = false;
                }
                else
                {
                    Minus_Down();
                }
            }
        }
        /// <summary>
        /// Button Minus Stylus Down
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">StylusParameter</param>
        private void BT_Minus_StylusDown(object sender, StylusDownEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Minus_StylusDown");

            if (!Touched && !Clicked)
            {
                Stylus_Down = true;
                if (Opacity_Null)
                {
                    Opacity_Null = false;
                }
                else
                {
                    Minus_Down();
                }
            }
        }
        /// <summary>
        /// Button Minus 
        /// </summary>
        private void Minus_Down()
        {
            // using usb3 CCTV and Control Panel is open
            // pass the input to the panel
            if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
            {
                MyCCTV_Control.bt_Minus_Down();
                return;
            }

            // Mirror of Plus_Down using MyMenu.Minus, Menu_Minus_Timer and CC_Zoom_Out.
            if (MyMenu.getMenuPos() != OSDMenu.e_Menupos.None)
            {
                MyMenu.Minus();
                Menu_Minus_Timer.Stop();
                Menu_Minus_Timer.Start();
                Value_Change = true;
            }
            else
            {
                Grabber.SendCamCommand(eCamCommand.CC_Zoom_Out, 0);
            }
        }
        /// <summary>
        /// Button Minus Plus Mouse Up 
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void BT_Minus_Plus_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Minus_Plus_MouseUp");

            // Plus_Minus_Up runs only if no other source is still down, and Clicked is cleared in
            // every case. Trace: a stylus press sets Stylus_Down and blocks the promoted mouse
            // down. A mouse up arriving first only clears Clicked, and the stylus up then stops
            // the zoom.
            if (!Touched && !Stylus_Down)
            {
                Plus_Minus_Up();
            }
            if (MyMenu.TabletModus)
                ControlGrid_Leave_Timer.Start();

            Clicked = false;
        }
        /// <summary>
        /// Button Plus Touch UP
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">TouchParameter</param>
        private void BT_Plus_Minus_TouchUp(object sender, TouchEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Plus_Minus_TouchUp");

            // Touched does not block its own release: the check looks only at Clicked and
            // Stylus_Down, and Touched is cleared afterwards.
            if (!Clicked && !Stylus_Down)
            {
                Plus_Minus_Up();
            }
            if (MyMenu.TabletModus)
                ControlGrid_Leave_Timer.Start();

            Touched = false;
        }
        /// <summary>
        /// Button Plus Stylus Up
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">StylusParameter</param>
        private void BT_Plus_Minus_StylusUp(object sender, StylusEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Plus_Minus_StylusUp");

            if (!Clicked && !Touched)
            {
                Plus_Minus_Up();
            }
            if (MyMenu.TabletModus)
                ControlGrid_Leave_Timer.Start();

            Stylus_Down = false;
        }
        /// <summary>
        /// Minus Plus Up
        /// </summary>
        private void Plus_Minus_Up()
        {
            // using usb3 CCTV and Control Panel is open
            // pass the input to the panel
            if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
            {
                // This handler serves both buttons and keeps no record of which one was pressed,
                // so both panel up calls are sent.
                MyCCTV_Control.bt_Minus_Up();
                MyCCTV_Control.bt_Plus_Up();
            }
            else if (MyMenu.getMenuPos() == OSDMenu.e_Menupos.None)
            {
                // CC_Zoom_Stop goes out only while no OSD menu is open. Both menu repeat timers
                // are stopped in every case, which ends any auto-repeat.
                Grabber.SendCamCommand(eCamCommand.CC_Zoom_Stop, 0);
            }
            Menu_Minus_Timer.Stop();
            Menu_Plus_Timer.Stop();
        }
        /// <summary>
        /// Menüpunkt + mit gedrückter Maustaste um 1 erhöhen
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void Menu_Plus_Timer_Tick(object sender, EventArgs e)
        {
            // using usb3 CCTV and Control Panel is open
            // pass the input to the panel
            if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
            {
                // The tick never stops its own timer, so it steps once per interval until
                // Plus_Minus_Up stops it. If the CCTV panel is open when it fires, each tick sends
                // one down/up pair to the panel instead.
                MyCCTV_Control.bt_Plus_Down();
                MyCCTV_Control.bt_Plus_Up();
                return;
            }

            MyMenu.Plus();
            Value_Change = true;
        }
        /// <summary>
        /// Menüpunkt - mit gedrückter Maustaste um 1 verringern
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void Menu_Minus_Timer_Tick(object sender, EventArgs e)
        {
            // using usb3 CCTV and Control Panel is open
            // pass the input to the panel
            if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
            {
                MyCCTV_Control.bt_Minus_Down();
                MyCCTV_Control.bt_Minus_Up();
                return;
            }

            MyMenu.Minus();
            Value_Change = true;
        }

        /// <summary>
        /// Button Plus mit der rechten Maustaste wird der Zoom rausgefahren
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MausParameter</param>
        private void BT_PlusRightClick_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // Enabled by MyMenu.RightClickZoom: the right button on Plus calls the Minus handler,
            // so it zooms out or steps the menu down under the same Clicked guard.
            if (MyMenu.RightClickZoom)
                BT_Minus_MouseDown(sender, e);
        }
        /// <summary>
        /// Button Minus mit der rechten Maustaste wird der Zoom rangefahren
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MausParameter</param>
        private void BT_MinusRightClick_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Crossed the same way: the right button on Minus goes through the Plus handler.
            if (MyMenu.RightClickZoom)
                BT_Plus_MouseDown(sender, e);
        }
        /// <summary>
        /// Button Zoom mit der rechten Maustaste wird der Zoom stop
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MausParameter</param>
        private void BT_Minus_Plus_RightClick_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A right-button release uses the normal up handler, so the zoom stop, the timer stops
            // and the Clicked reset happen the same way as for the left button.
            if (MyMenu.RightClickZoom)
                BT_Minus_Plus_MouseUp(sender, e);
        }
        /// <summary>
        /// Button Modus mit der linken Maustaste wird der Bildmodus geändert
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void BT_Modus_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other bar buttons in this file, this handler writes nothing to the log
            // under LogAllInput.
            if (Opacity_Null)
            {
                Opacity_Null = false;
            }
            else
            {
                Modus();
                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }
        /// <summary>
        /// Button Modus mit der linken Maustaste wird der Bildmodus geändert
        /// </summary>
        private void Modus()
        {
            // using usb3 CCTV and Control Panel is open
            // pass the input to the panel
            if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
            {
                MyCCTV_Control.bt_ABC_Click();
                return;
            }

            if (MyMenu.getMenuPos() == OSDMenu.e_Menupos.None)
            {
                // Outside the menu, MyMenu.ChangeModus is called. On the CCTV panel the button
                // maps to bt_ABC_Click.
                MyMenu.ChangeModus();
                Value_Change = true;
            }
        }
        /// <summary>
        /// Button Camera mit der linken Maustaste
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void BT_Camera_Click(object sender, RoutedEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Camera_Click");

            if (Opacity_Null)
            {
                Opacity_Null = false;
            }
            else
            {
                // With OneTwo_Prim_Funktion, left cycles profiles and right switches camera.
                // Otherwise left switches camera when Grabber.getCamAnz reports more than one and
                // cycles profiles with one camera, while right always cycles profiles.
                if (MyMenu.OneTwo_Prim_Funktion)
                {
                    Camera_LeftClick();
                }
                else
                {
                    if (Grabber.getCamAnz() > 1)
                    {
                        Camera_RightClick();
                    }
                    else
                    {
                        Camera_LeftClick();
                    }
                }

                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }
        /// <summary>
        /// Button Camera 
        /// </summary>
        private void Camera_LeftClick()
        {
            // using usb3 CCTV and Control Panel is open
            // pass the input to the panel
            if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
            {
                MyCCTV_Control.bt_12_Click();
                return;
            }

            if (MyMenu.getMenuPos() == OSDMenu.e_Menupos.None)
            {
                // Cycles AktProfil through 1..Max_Profiles. With 3 profiles the sequence is 1, 2,
                // 3, 1, and any value at or above the maximum wraps to 1.
                if (AktProfil < MyMenu.Max_Profiles)
                {
                    AktProfil++;
                }
                else
                {
                    AktProfil = 1;
                }
                MyMenu.Load_Profile(AktProfil);
            }
        }
        /// <summary>
        /// Button Camera mit der rechten Maustaste
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MausParameter</param>
        private void BT_Camera_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Camera_MouseRightButtonDown");

            if (Opacity_Null)
            {
                Opacity_Null = false;
            }
            else
            {
                if (MyMenu.OneTwo_Prim_Funktion)
                {
                    Camera_RightClick();

                }
                else
                {
                    Camera_LeftClick();
                }

                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }
        /// <summary>
        /// Button Camera
        /// </summary>
        private void Camera_RightClick()
        {
            // Here the menu check comes before the CCTV hand-off, so with an OSD menu open even
            // the panel receives nothing.
            if (MyMenu.getMenuPos() == OSDMenu.e_Menupos.None)
            {
                // using usb3 CCTV and Control Panel is open
                // pass the input to the panel
                if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
                {
                    MyCCTV_Control.bt_12_Click();
                    return;
                }

                MyMenu.ChangeCam();

                // After the switch, the new camera's focus state decides what happens. If it is
                // on, af_on is shown at once. If it is off, the two-phase sequence in
                // AutoFocus_Init_Timer_Tick runs, which turns autofocus on and then off.
                if (MyMenu.isAutoFocus())
                { 
                    ImageSourceConverter ISC = new ImageSourceConverter();
                    ImageSource NeuesBild = (ImageSource)ISC.ConvertFromString("pack://application:,,,/Images/af_on.png");
                    Image Bild = new Image();
                    Bild.Stretch = Stretch.Fill;
                    Bild.Source = NeuesBild;
                    BT_AutoFocus.Content = Bild;
                } else
                {
                    InitAutofocus = true;
                    AutoFocus_Init_Timer.Start();
                }
                Value_Change = true;
            }
        }
        /// <summary>
        /// Button Menue mit der linken Maustaste
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void BT_Menu_Click(object sender, RoutedEventArgs e)
        {
            if (LogAllInput)
                LisViewAdd("BT_Menu_Click");

            if (Opacity_Null)
            {
                Opacity_Null = false;
            }
            else
            {
                Menu_Click();
            }
        }
        /// <summary>
        /// Button Menu
        /// </summary>
        private void Menu_Click()
        {
            // The menu button is ignored while the expert tab control is visible. Opening that
            // control closes the OSD menu, so the two are never used together.
            if (TC_ExpertControl.Visibility != Visibility.Visible)
            {
                // using usb3 CCTV and Control Panel is open
                // pass the input to the panel
                if (usingCCTV_USB3 && MyCCTV_Control.IsOpen)
                {
                    MyCCTV_Control.bt_Menu_Click();
                    return;
                }

                MyMenu.next();
            }
        }

        /// <summary>
        /// ControlGrid MouseEnter
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Mausparameter</param>
        private void ControlGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            // Stopping the leave timer keeps a pending fade from firing while the pointer is over
            // the bar. All sizes scale from MyMenu.Size. With Size 2, the grid is 60 x 57.2, the
            // square buttons 22 x 22, Camera and Modus 14.8 x 22 and Menu 60 x 12.
            ControlGrid_Leave_Timer.Stop();
            ControlGrid.Opacity = 1;
            ControlGrid.Width = 30 * MyMenu.Size;
            ControlGrid.Height = 28.6 * MyMenu.Size;
            BT_AutoFocus.Width = 11 * MyMenu.Size;
            BT_AutoFocus.Height = 11 * MyMenu.Size;
            BT_Camera.Width = 7.4 * MyMenu.Size;
            BT_Camera.Height = 11 * MyMenu.Size;
            BT_Rotate.Width = 11 * MyMenu.Size;
            BT_Rotate.Height = 11 * MyMenu.Size;
            BT_Menu.Width = 30 * MyMenu.Size;
            BT_Menu.Height = 6 * MyMenu.Size;
            BT_Minus.Width = 11 * MyMenu.Size;
            BT_Minus.Height = 11 * MyMenu.Size;
            BT_Modus.Width = 7.4 * MyMenu.Size;
            BT_Modus.Height = 11 * MyMenu.Size;
            BT_Plus.Width = 11 * MyMenu.Size;
            BT_Plus.Height = 11 * MyMenu.Size;
            // Only an event without a stylus device clears Opacity_Null. A stylus or touch hover
            // leaves it set, so the following tap is swallowed by the button handler.
            if (e.StylusDevice == null)
            {
                Opacity_Null = false;
            }
        }
        /// <summary>
        /// ControlGrid MouseLeave
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Mausparameter</param>
        private void ControlGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restarting instead of just starting means the fade always comes one full interval
            // after the last leave.
            ControlGrid_Leave_Timer.Stop();
            ControlGrid_Leave_Timer.Start();
        }
        /// <summary>
        /// ControlGrid Leave Timer
        /// </summary>
        private void ControlGrid_Leave_Timer_Tick(object sender, EventArgs e)
        {
            ControlGrid_Leave_Timer.Stop();

            // In split-screen zoom text mode the bar keeps its current opacity. Otherwise it fades
            // to MyMenu.Opacity, and in tablet mode a value of 0.45 or less sets Opacity_Null, so
            // the next press only clears the flag.
            if (!isZoomTextSplittScreen)
            {
                ControlGrid.Opacity = MyMenu.Opacity;
                if (MyMenu.Opacity <= 0.45 && MyMenu.TabletModus)
                {
                    Opacity_Null = true;
                }
            }
            // Outside tablet mode the bar also shrinks to Sl_Size.Minimum with the same factors
            // MouseEnter uses. In tablet mode it keeps its enlarged size.
            if (!MyMenu.TabletModus)
            {
                ControlGrid.Width = 30 * Sl_Size.Minimum;
                ControlGrid.Height = 28.6 * Sl_Size.Minimum;
                BT_AutoFocus.Width = 11 * Sl_Size.Minimum;
                BT_AutoFocus.Height = 11 * Sl_Size.Minimum;
                BT_Camera.Width = 7.4 * Sl_Size.Minimum;
                BT_Camera.Height = 11 * Sl_Size.Minimum;
                BT_Rotate.Width = 11 * Sl_Size.Minimum;
                BT_Rotate.Height = 11 * Sl_Size.Minimum;
                BT_Menu.Width = 30 * Sl_Size.Minimum;
                BT_Menu.Height = 6 * Sl_Size.Minimum;
                BT_Minus.Width = 11 * Sl_Size.Minimum;
                BT_Minus.Height = 11 * Sl_Size.Minimum;
                BT_Modus.Width = 7.4 * Sl_Size.Minimum;
                BT_Modus.Height = 11 * Sl_Size.Minimum;
                BT_Plus.Width = 11 * Sl_Size.Minimum;
                BT_Plus.Height = 11 * Sl_Size.Minimum;
            }

            // The settings of AktProfil are saved every time this timer fires, whichever branch
            // ran.
            SaveProfil(AktProfil);
        }
        /// <summary>
        /// Expert Control schließen
        /// </summary>
        private void Close_ExpertControl()
        {
            // Closing shows the two small expert buttons again and saves the profile, as the bar's
            // leave timer does.
            TC_ExpertControl.Visibility = Visibility.Hidden;
            BT_ExpertControl.Visibility = Visibility.Visible;
            BT_SaveImage.Visibility = Visibility.Visible;

            SaveProfil(AktProfil);
        }
        /// <summary>
        /// Button ExpertControl
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void BT_ExpertControl_Click(object sender, RoutedEventArgs e)
        {
            // Opacity_Null_Expert plays the same swallow-the-first-press role for the expert
            // buttons that Opacity_Null plays for the bar.
            if (Opacity_Null_Expert)
            {
                Opacity_Null_Expert = false;
            }
            else
            {
                // Opens on the first tab, sized by ResizeTCExpertControl before it is shown, and
                // hides the two small buttons it covers.
                TC_ExpertControl.SelectedIndex = 0;
                ResizeTCExpertControl();
                TC_ExpertControl.Visibility = Visibility.Visible;
                BT_ExpertControl.Visibility = Visibility.Hidden;
                BT_SaveImage.Visibility = Visibility.Hidden;
                MyMenu.CloseMenu();
            }
        }
        /// <summary>
        /// Button SaveImage
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void BT_SaveImage_Click(object sender, RoutedEventArgs e)
        {
            if (Opacity_Null_Expert)
            {
                Opacity_Null_Expert = false;
            }
            else
            {
                SaveImage_Click();
                if (MyMenu.TabletModus)
                    ExpertControl_Leave_Timer.Start();
            }
        }
        /// <summary>
        /// Button SaveImage
        /// </summary>
        private void SaveImage_Click()
        {
            // Saving only happens while no OSD menu is open.
            if (MyMenu.getMenuPos() == OSDMenu.e_Menupos.None)
            {
                // The name is the folder, a fixed prefix and a timestamp in the custom format
                // d_MMM_yyyy_HH_mm_ss under the current culture, so month abbreviations follow the
                // system language. No extension is added; Grabber.SaveImage gets the format
                // separately. Two saves in the same second produce the same name.
                String NewFile = MyMenu.Save_Image_Folder + "\\Vision6_" + System.DateTime.Now.ToString("d_MMM_yyyy_HH_mm_ss");

                Grabber.SaveImage(NewFile, MyMenu.Save_Image_Format, false);

                if (MyMenu.CamSound)
                {
                    try
                    {
                        // The relative sound path resolves against the process's current
                        // directory. A missing or unplayable file is only logged, and the OSD
                        // confirmation below is still shown.
                        SoundPlayer simpleSound = new SoundPlayer("Audio\\kamera.wav");
                        simpleSound.Play();
                    }
                    catch (Exception ex)
                    {
                        LisViewAdd("Fehler beim abspielen der Kamera.wav.");
                        LisViewAdd(ex.Message);
                    }
                }
                MyMenu.ShowText_OSD("Bild gespeichert");
            }
        }
        #endregion

        /// <summary>
        /// The right button opens the image folder through Process.Start. Any SystemException, such
        /// as a folder that does not exist, is ignored without logging.
        /// </summary>
        private void BT_SaveImage_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Process.Start(MyMenu.Save_Image_Folder);
            }
            catch (SystemException) { }
        }
    }
}
