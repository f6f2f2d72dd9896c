/*
 * Wires up the magnifier's main window. InitVision6Window hides optional controls, reads
 * command-line switches, and creates the grabber, the on-screen menu, the timers and the CCTV and
 * USB control objects; the load and closing events then hand off to the start and close routines.
 * A window-message hook handles camera removal, registered hotkeys, a ZoomText message and CCTV
 * state messages, and sends hotkeys on to camera, menu, profile and split-screen actions. Strings
 * from the Tellevio message channel switch the picture mode and trigger image saves. Profile
 * changes place and scale the window and its control grids, while DispatcherTimers debounce zoom
 * stops, size changes and profile saving.
 */
using System;
using Tellevio.Message;
using Tellevio.Update;
using Tellevio.Control;
using System.IO.Compression;
using System.Timers;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WinInterop = System.Windows.Interop;
using Tellevio.Vision6Grabber;
using Tellevio.Vision6.Win32;
using System.Windows.Threading;
using System.Windows.Input;
using TrackBar = System.Windows.Controls.Slider;
using System.Threading;
using LogicNP;
using System.Media;
using Timer = System.Threading.Timer;
using MessageBox = System.Windows.MessageBox;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using Screen = System.Windows.Forms.Screen;



namespace Tellevio.Vision6
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, ITellevioUpdateable, ITellevioMessage
    {
        #region [ Manuals Inits ]

        /// <summary>
        /// Builds every collaborator the other handlers use without null checks (Grabber, MyMenu,
        /// all timers, the CCTV and USB controls), so it must run before any window event fires.
        /// The DispatcherTimers bind to the dispatcher of the calling thread, so it also has to run
        /// on the UI thread.
        /// </summary>
        public void InitVision6Window()
        {
            // Attaches the shell app bar to this window and docks it at the top edge; split screen
            // starts switched off.
            this.shlAppBar.HostWindow = this;
            this.shlAppBar.DockingEdge = LogicNP.ShellObjects.DockingEdges.Top;
            this.SplitScreen_Position = e_Splitscreen_Position.Ss_Off;

            // SystemEvents are static, so these subscriptions keep a reference to this window and
            // deliver display and power changes for as long as they stay attached.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(OnDisplaySettingsChanged);
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

            this.d3dSurface = IntPtr.Zero;
            // Collapsed controls take no layout space, while Hidden ones (BT_ActivateMK1,
            // BT_KameraTeilung) keep their place in the layout.
            this.TbI_Log.Visibility = Visibility.Collapsed;
            this.TbI_Service.Visibility = Visibility.Collapsed;
            this.LabelFPS.Visibility = Visibility.Collapsed;
            this.GB_ChangeCam.Visibility = Visibility.Collapsed;
            this.BT_Close.Visibility = Visibility.Collapsed;
            this.BT_OfficeHD.Visibility = Visibility.Collapsed;
            this.BT_SaveImage.HorizontalAlignment = HorizontalAlignment.Right;
            this.BT_ActivateMK1.Visibility = Visibility.Hidden;
            this.BT_KameraTeilung.Visibility = Visibility.Hidden;
            this.TbI_KameraTeilung.Visibility = Visibility.Collapsed;
            // 153 equals 15.3 × 10, the width ApplyProfilChange gives the expert grid without
            // Office HD at a menu size of 10.
            this.ExpertControlGrid.Width = 153;

            // The first element is the executable path, which never matches. The switches need a
            // leading backslash ("\log", "\fps", "\service") and are matched case-insensitively
            // because each argument is lowercased first, so "\FPS" works but "/fps" does not.
            string[] arrayArgs = System.Environment.GetCommandLineArgs();
            foreach (string cmdLine in arrayArgs)
            {
                if (string.Compare(cmdLine.ToLower(), "\\log") == 0)
                {
                    this.TbI_Log.Visibility = Visibility.Visible;
                }
                if (string.Compare(cmdLine.ToLower(), "\\fps") == 0)
                {
                    this.LabelFPS.Visibility = Visibility.Visible;
                    // Moves the close button down by the FPS label's height plus 2 so the two do
                    // not overlap.
                    this.BT_Close.Margin = new Thickness(0,this.LabelFPS.Height +2, 0, 0);
                }
                if (string.Compare(cmdLine.ToLower(), "\\service") == 0)
                {
                    this.TbI_Service.Visibility = Visibility.Visible;
                }
            }
            // The Visual Basic ApplicationBase gives access to the assembly's version, which is
            // shown in the UI and written to the log.
            Microsoft.VisualBasic.ApplicationServices.ApplicationBase AppInfo = new Microsoft.VisualBasic.ApplicationServices.ApplicationBase();
            this.L_Version_value.Content = AppInfo.Info.Version.ToString();

            this.LisViewAdd("Vision6 Version " + AppInfo.Info.Version.ToString());
            // Logs the start time using the current culture's month abbreviation.
            this.LisViewAdd(System.DateTime.Now.ToString("d.MMM yyyy HH:mm:ss"));
            // The grabber receives the license built by createLizence and LisViewAdd as its
            // logging callback.
            this.Grabber = new Tellevio.Vision6Grabber.Grabber(this.createLizence(), this.LisViewAdd, null);
            // The menu gets ApplyProfilChange as a callback, so each profile it loads comes back
            // here to set window geometry and control sizes.
            this.MyMenu = new OSDMenu(Grabber, this.OSDLabel,this.PB_OSDValue, Read_Line, this.ApplyProfilChange, this.LisViewAdd);
            // Every mode change made in the menu is reported over the Tellevio message channel.
            this.MyMenu.ChangeModusEvent += new OSDMenu.OnChangeModusEventHandler(this.Tellevio_Message_SendPictureMode);
            // Changing the timer to -1, -1 right after creation disables it, so it stays idle
            // until it is changed again.
            this.FPS_Timer = new System.Threading.Timer(this.FPS_Timer_Tick, null, 1000, Timeout.Infinite);
            this.FPS_Timer.Change(-1, -1);
            // Each hotkey repeat restarts this 50 ms timer, so the zoom stop is sent 50 ms after
            // the last repeat.
            this.Hotkey_ZoomStop_Timer = new DispatcherTimer();
            this.Hotkey_ZoomStop_Timer.Tick += new EventHandler(this.Hotkey_ZoomStop_Timer_Tick);
            this.Hotkey_ZoomStop_Timer.Interval = new TimeSpan(0, 0, 0, 0, 50);
            this.CCUIV_Start_Timeout_Timer = new DispatcherTimer();
            this.CCUIV_Start_Timeout_Timer.Tick += new EventHandler(this.CCUIV_Start_Timeout_Timer_Tick);
            this.CCUIV_Start_Timeout_Timer.Interval = new TimeSpan(0, 0, 5);
            this.ControlGrid_Leave_Timer = new DispatcherTimer();
            this.ControlGrid_Leave_Timer.Tick += new EventHandler(this.ControlGrid_Leave_Timer_Tick);
            this.ControlGrid_Leave_Timer.Interval = new TimeSpan(0, 0, 5);
            // The 250 ms plus and minus timers set the repeat rate for held menu keys.
            this.Menu_Plus_Timer = new DispatcherTimer();
            this.Menu_Plus_Timer.Tick += new EventHandler(this.Menu_Plus_Timer_Tick);
            this.Menu_Plus_Timer.Interval = new TimeSpan(0, 0, 0, 0, 250);
            this.Menu_Minus_Timer = new DispatcherTimer();
            this.Menu_Minus_Timer.Tick += new EventHandler(this.Menu_Minus_Timer_Tick);
            this.Menu_Minus_Timer.Interval = new TimeSpan(0, 0, 0, 0, 250);
            // Both autofocus timers use 2.5 s: the first for the delayed start after a profile
            // change, the second for the running autofocus.
            this.AutoFocus_Init_Timer = new DispatcherTimer();
            this.AutoFocus_Init_Timer.Tick += new EventHandler(this.AutoFocus_Init_Timer_Tick);
            this.AutoFocus_Init_Timer.Interval = new TimeSpan(0, 0, 0, 2, 500);
            this.AutoFocus_Timer = new DispatcherTimer();
            this.AutoFocus_Timer.Tick += new EventHandler(this.AutoFocus_Timer_Tick);
            this.AutoFocus_Timer.Interval = new TimeSpan(0, 0, 0, 2, 500);
            // The 2 s size-change timer is a debounce: resize, state and location events keep
            // restarting it, so only the final geometry is saved.
            this.Size_Change_Timer = new DispatcherTimer();
            this.Size_Change_Timer.Tick += new EventHandler(this.Size_Change_Timer_Tick);
            this.Size_Change_Timer.Interval = new TimeSpan(0, 0, 2);
            this.ExpertControl_Leave_Timer = new DispatcherTimer();
            this.ExpertControl_Leave_Timer.Tick += new EventHandler(this.ExpertControl_Leave_Timer_Tick);
            this.ExpertControl_Leave_Timer.Interval = new TimeSpan(0, 0, 1);
            // Battery charge is checked once a minute, and the profile save check runs every 5 s.
            this.BatteryCharge_Timer = new DispatcherTimer();
            this.BatteryCharge_Timer.Tick += new EventHandler(this.BatteryCharge_Tick);
            this.BatteryCharge_Timer.Interval = new TimeSpan(0, 1, 0);
            this.SaveProfil_Timer = new DispatcherTimer();
            this.SaveProfil_Timer.Tick += new EventHandler(this.SaveProfil_Timer_Tick);
            this.SaveProfil_Timer.Interval = new TimeSpan(0, 0, 5);
           
            // CCTV connect and disconnect events only show or hide ControlGrid, and only when
            // usingCCTV_USB3 is set.
            this.MyCCTV_Control = new CCTV_Control(this.LisViewAdd);

            this.MyCCTV_Control.CCTV_Control_Connected += new CCTV_Control.CCTV_Control_Dis_Connected(this.CCTV_ControlConnected);
            this.MyCCTV_Control.CCTV_Control_Disconnected += new CCTV_Control.CCTV_Control_Dis_Connected(this.CCTV_ControlDisConnected);

            // The USB control is created for the Vision6 app with its LED switched on;
            // MyUSBControlSetLED later switches it by autofocus state.
            this.MyUSBControl = new TellevioUSB(Tellevio.Control.eApp.Vision6, Tellevio.Control.eLED.LEDon);
        }

        #endregion

        #region [ Windows Events ]

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Start_Vision6();
        }

        /// <summary>
        /// e.Cancel is never set, so closing always goes ahead after Close_Vision6.
        /// </summary>
        private void Vision_6_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Close_Vision6();
        }

       

        /// <summary>
        /// Hook um alle Windows Messages dieses Windows abzufangen
        /// </summary>
        /// <param name="hwnd">Handle to the window procedure that received this message.</param>
        /// <param name="msg">Specifies the message.</param>
        /// <param name="wParam">Specifies additional message-specific information.
        ///  The contents of this parameter depend on the value of the Msg parameter.</param>
        /// <param name="lParam">Specifies additional message-specific information.
        /// The contents of this parameter depend on the value of the Msg parameter.</param>
        /// <param name="handled">Pointer to a Boolean representing if the message was fully handled here.
        /// If it is false then it is passed to the next appropriate handler, which may be internal or belong to your application.</param>
        /// <returns>The return value specifies the result of the message processing and depends on the message sent.</returns>
        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only complete removals are handled. CheckDeviceLost decides from lParam whether the
            // camera itself went away; if so, DeviceLost is set and the grabber closed before
            // Close raises Closing, and the message box appears after that. Other removals are
            // only logged.
            if (msg == (int)Device_Message.WM_DEVICECHANGE)
            {
                switch ((Int32)wParam)
                {
                    case (int)Device_Message.DBT_DEVICEREMOVECOMPLETE:
                        if (Grabber.CheckDeviceLost((lParam)))
                        {
                            LisViewAdd("MyDeviceRemove();");
                            DeviceLost = true;
                            Grabber.Close();
                            this.Close();
                            MessageBox.Show("Die Verbindung zu Kamera ging verloren!", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        LisViewAdd("RaiseDeviceRemove();");
                        break;
                    default:
                        break;
                }
            }

            //HotKey 
            if (msg == Hotkeys.WM_HOTKEY)
            {
                this.ExcuteHotkeyFunktion((int)wParam);
            }
            // wParam 1 turns ZoomText handling on in the grabber and 2 turns it off; any other
            // value is ignored.
            if (msg == (long)ZoomTextMsg)
            {
                 switch ((Int32)wParam)
                {
                    case 1:
                        this.Grabber.ZoomTextStateChange(true);
                        LisViewAdd("ZoomText On");
                        break;
                    case 2:
                        this.Grabber.ZoomTextStateChange(false);
                        LisViewAdd("ZoomText Off");
                        break;
                    default:
                        break;
                }
           }

            // For CCTV messages the state is in lParam, not wParam. Only the stopped and started
            // states reach the grabber; the keyboard and display changes are just logged.
            if (msg == (int)OLW_UNIT_MSG_NUM.OLW_UNIT_MSG_CCTV)
            {

                switch ((int)lParam)
                {
                    case (int)eSuperNova. DOL_CCTV_SUPERNOVA_STOPPED:
                        LisViewAdd("DOL_CCTV_SUPERNOVA_STOPPED");
                        this.Grabber.SuperNovaStateChange(false);
                        break;
                    case  (int)eSuperNova.DOL_CCTV_SUPERNOVA_STARTED:
                        LisViewAdd("DOL_CCTV_SUPERNOVA_STARTED");
                        this.Grabber.SuperNovaStateChange(true);
                        break;
                    case (int)eSuperNova.DOL_CCTV_OSK_CHANGED:
                        LisViewAdd("DOL_CCTV_OSK_CHANGED");
                        break;
                    case (int)eSuperNova.DOL_CCTV_DISPLAY_CHANGED:
                        LisViewAdd("DOL_CCTV_DISPLAY_CHANGED");
                        break;
                    default:
                        break;
                }              

            }

            // handled is never set and zero is returned, so every message, including the ones
            // acted on above, still goes on to default processing.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Maps a hotkey id to its action; ids not listed are ignored.
        /// </summary>
        private void ExcuteHotkeyFunktion(int id)
        {
            switch (id)
            {
                case (int)eHotkey_ID.Focus:
                    // Focus always sends AutoFocus_On, whereas the AutoFocus id goes through
                    // AutoFocus_LeftClick like the button.
                    this.Grabber.SendCamCommand(eCamCommand.CC_AutoFocus_On, 0);
                    break;
                case (int)eHotkey_ID.Zoom_Plus:
                    // The Hotkey_Zoom flag means only the first press sends a zoom command; every
                    // repeat only restarts the stop timer. With auto-repeat every 30 ms, one
                    // Zoom_In goes out and Zoom_Stop follows 50 ms after release. Pressing
                    // Zoom_Minus while zoom-in is running does not reverse direction; it only
                    // extends the timer.
                    if (!this.Hotkey_Zoom)
                    {
                        this.Hotkey_Zoom = true;
                        this.Grabber.SendCamCommand(eCamCommand.CC_Zoom_In, 0);
                    }
                    this.Hotkey_ZoomStop_Timer.Stop();
                    this.Hotkey_ZoomStop_Timer.Start();
                    break;
                case (int)eHotkey_ID.Zoom_Minus:
                    if (!this.Hotkey_Zoom)
                    {
                        this.Hotkey_Zoom = true;
                        this.Grabber.SendCamCommand(eCamCommand.CC_Zoom_Out, 0);
                    }
                    this.Hotkey_ZoomStop_Timer.Stop();
                    this.Hotkey_ZoomStop_Timer.Start();
                    break;
                case (int)eHotkey_ID.AutoFocus:
                    this.AutoFocus_LeftClick();
                    break;
                // Only acts with two or three cameras and toggles between 1 and 2: camera 1
                // selects 2, and any other camera, including 3, selects 1. The checked handler is
                // then called directly.
                case (int)eHotkey_ID.ChangeCam:
                    switch (Grabber.getCamAnz())
	                 {
		                case 2:
                        case 3:
                            if (MyMenu.Kamera == 1)
                            {
                                RB_ChangeCam_2.IsChecked = true;
                            }
                            else
                            {
                                RB_ChangeCam_1.IsChecked = true;
                            }
                            RB_ChangeCam_Checked(this, new RoutedEventArgs());
                             break;
                        default:
                        break;
	                 }
                    break;
                case (int)eHotkey_ID.ChangeMode:
                    this.MyMenu.ChangeModus();
                    break;
                case (int)eHotkey_ID.InverseImage:
                    this.MyMenu.ChangeColor();
                    break;
                case (int)eHotkey_ID.TurnImage:
                    this.MyMenu.Rotate();
                    break;
                case (int)eHotkey_ID.SaveImage_Direct:
                    this.SaveImage_Click();
                    break;
                case (int)eHotkey_ID.SaveImage:
                    // The dialog opens in My Pictures and may name a new file; the extension is
                    // added from the chosen filter.
                    SaveFileDialog Dlg = new SaveFileDialog();
                    Dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    Dlg.CheckFileExists = false;
                    Dlg.AddExtension = true;
                    Dlg.Filter = "*.png|*.png| *.bmp|*.bmp| *.jpg|*.jpg";
                    System.Windows.Forms.DialogResult SavePicResults = Dlg.ShowDialog();
                    if (SavePicResults == System.Windows.Forms.DialogResult.OK)
                    {
                        // The file type chosen in the dialog gives the format, in the filter's order.
                        Vision6Grabber.Grabber.ImageFormat[] DlgFormat = { Vision6Grabber.Grabber.ImageFormat.IF_PNG, Vision6Grabber.Grabber.ImageFormat.IF_BMP, Vision6Grabber.Grabber.ImageFormat.IF_JPG };
                        // FilterIndex is one-based: choosing "*.bmp" gives 2, so DlgFormat[1] =
                        // IF_BMP.
                        this.Grabber.SaveImage(Dlg.FileName, DlgFormat[Dlg.FilterIndex - 1], false);

                        // Aufnahme Sound abspielen
                        if (this.MyMenu.CamSound)
                        {
                            try
                            {
                                // The sound path is relative to the current working directory. A
                                // load or play failure is only logged, and the save is still
                                // reported on the OSD.
                                System.Media.SoundPlayer KameraSound = new System.Media.SoundPlayer("Audio\\kamera.wav");
                                KameraSound.Play();
                            }
                            catch (Exception e1)
                            {
                                LisViewAdd("Fehler beim abspielen der Kamera.wav.");
                                LisViewAdd(e1.Message); 
                            }
                        }
                        this.MyMenu.ShowText_OSD("Bild gespeichert");
                    }
                    break;
                case (int)eHotkey_ID.Copy_Zwischenablage:
                    // Passes an empty path, true as the third argument and the menu's default save
                    // format.
                    this.Grabber.SaveImage("", this.MyMenu.Save_Image_Format, true);
                    break;
                // AktProfil is set before Load_Profile, so later saves from the size and save
                // timers go to the selected profile.
                case (int)eHotkey_ID.Profil_1:
                    this.AktProfil = 1;
                    this.MyMenu.Load_Profile(AktProfil);
                    break;
                case (int)eHotkey_ID.Profil_2:
                    this.AktProfil = 2;
                    this.MyMenu.Load_Profile(AktProfil);
                    break;
                case (int)eHotkey_ID.Profil_3:
                    this.AktProfil = 3;
                    this.MyMenu.Load_Profile(AktProfil);
                    break;
                case (int)eHotkey_ID.SplitScreen_Off:
                    this.ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
                    break;
                case (int)eHotkey_ID.SplitScreen_Top:
                    this.ShowSplitScreen(e_Splitscreen_Position.Ss_Top);
                    break;
                case (int)eHotkey_ID.SplitScreen_Bottom:
                    this.ShowSplitScreen(e_Splitscreen_Position.Ss_Bottom);
                    break;
                case (int)eHotkey_ID.SplitScreen_Links:
                    this.ShowSplitScreen(e_Splitscreen_Position.Ss_Left);
                    break;
                case (int)eHotkey_ID.SplitScreen_Rechts:
                    this.ShowSplitScreen(e_Splitscreen_Position.Ss_Right);
                    break;
                case (int)eHotkey_ID.SplitScreen_Voll:
                    this.ShowSplitScreen(e_Splitscreen_Position.Ss_Full);
                    break;
                case (int)eHotkey_ID.SplitScreen_SecFull:
                    this.ShowSplitScreen(e_Splitscreen_Position.Ss_SecFull);
                    break;
                case (int)eHotkey_ID.SplitScreen_Change_Pos:
                    this.SplitScreen_Click();
                    break;
                case (int)eHotkey_ID.AuflApp:
                    // Opens the expert tab control on tab index 5.
                    this.TC_ExpertControl.SelectedIndex = 5;
                    this.TC_ExpertControl.Visibility = Visibility.Visible;
                    break;
                case (int)eHotkey_ID.CloseVision:
                    // Goes through the normal Close, so the Closing handler and Close_Vision6 run.
                    this.Close();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stops itself first, so it fires only once per run of hotkey repeats; it then clears the
        /// flag so the next press can start zooming again.
        /// </summary>
        void Hotkey_ZoomStop_Timer_Tick(object sender, EventArgs e)
        {
            this.Hotkey_ZoomStop_Timer.Stop();
            this.Hotkey_Zoom = false;
            this.Grabber.SendCamCommand(eCamCommand.CC_Zoom_Stop, 0);
        }

        #endregion

        #region[ Tellevio Messages ]

        private void OnTellevioMessageConnected()
        {
            // Tells the other side that Vision6 is present by sending "on".
            this.WriteLine("TellevioMessage out: on");
            this.TellevioMsg.SendMessage("on");
        }

        /// <summary>
        /// Sends the current mode name; Falschfarbe goes out as "Hochkontrast", the same string the
        /// callback maps back to Falschfarbe. Nothing is sent when the channel is null or the mode
        /// is not listed.
        /// </summary>
        private void Tellevio_Message_SendPictureMode()
        {
            if (this.TellevioMsg != null)
            {
                switch (this.MyMenu.GetModus())
                {
                    case OSDMenu.e_Modus.Echtfarbe:
                        this.TellevioMsg.SendMessage("Echtfarbe");
                        break;
                    case OSDMenu.e_Modus.Falschfarbe:
                        this.TellevioMsg.SendMessage("Hochkontrast");
                        break;
                    case OSDMenu.e_Modus.Graustufen:
                        this.TellevioMsg.SendMessage("Graustufen");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Matches incoming strings exactly, except SaveImage, which is a prefix match. Most
        /// messages also set OfficeHD_on, since any of them shows the partner is running.
        /// </summary>
        private void Tellevio_Message_Callback(string msg)
        {
            LisViewAdd("TellevioMessage: " + msg);

            if (msg == "on")
            {
                this.OfficeHD_on = true;

                // If an OCR capture was requested before, the image is saved again to the export
                // path when the partner reports "on", and the current mode is then sent.
                if (this.OfficeHD_SaveImageForOCR)
                {
                    // The path is the user's Documents folder plus
                    // Tellevio\Vision6\Export\picture, with no extension; the format is passed
                    // separately as JPG.
                    string path = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    path += @"\Tellevio\Vision6\Export\picture";
                    Grabber.SaveImage(path, Grabber.ImageFormat.IF_JPG, false);
                }

                Tellevio_Message_SendPictureMode();
            }
            else if (msg == "off")
            {
                this.OfficeHD_on = false;
            }
            else if (msg == "GrabImage")
            {
                string path = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                path += @"\Tellevio\Vision6\Export\picture";
                // The flags are set before the save so that this capture counts as an OCR capture
                // and not a user save.
                this.OfficeHD_SaveImageForOCR = true;
                this.OfficeHD_SaveImage = false;
                Grabber.SaveImage(path, Grabber.ImageFormat.IF_JPG, false);
            }
            else if (msg == "OCR done")
            {
                this.OfficeHD_on = true;
                // OCR completion enables the Office HD button again.
                this.BT_OfficeHD.IsEnabled = true;
            }
            else if (msg.StartsWith("SaveImage"))
            {
                this.OfficeHD_on = true;
                // Remove(0, 10) drops the nine letters of "SaveImage" and one separator, so
                // "SaveImage D:\pic" gives "D:\pic"; the message must be at least ten characters
                // long.
                string path = msg.Remove(0, 10);
                this.OfficeHD_SaveImageForOCR = false;
                this.OfficeHD_SaveImage = true;
                Grabber.SaveImage(path, Grabber.ImageFormat.IF_JPG, false);
                
                // Aufnahme Sound abspielen
                if (this.MyMenu.CamSound)
                {
                    try
                    {
                        System.Media.SoundPlayer KameraSound = new System.Media.SoundPlayer("Audio\\kamera.wav");
                        KameraSound.Play();                       
                    }
                    catch (Exception e2)
                    {
                        LisViewAdd("Fehler beim abspielen der Kamera.wav.");
                        LisViewAdd(e2.Message);
                    }
                }
                this.MyMenu.ShowText_OSD("Bild gespeichert");
            }
            else if (msg == "Echtfarbe")
            {
                this.OfficeHD_on = true;
                // The mode is changed only when it differs, so an already active mode is not
                // switched again.
                if (this.MyMenu.GetModus() != OSDMenu.e_Modus.Echtfarbe)
                {
                    this.MyMenu.ChangeModus(OSDMenu.e_Modus.Echtfarbe);
                }
            }
            else if (msg == "Hochkontrast")
            {
                this.OfficeHD_on = true;
                if (this.MyMenu.GetModus() != OSDMenu.e_Modus.Falschfarbe)
                {
                    this.MyMenu.ChangeModus(OSDMenu.e_Modus.Falschfarbe);
                }
            }
            else if (msg == "Graustufen")
            {
                
                this.OfficeHD_on = true;
                // Grayscale is marked available in both the checkbox and the menu before the mode
                // is switched to it.
                this.ChB_Grayscale_Available.IsChecked = true;
                this.MyMenu.Graustufen_verfuegbar = true;
                if (this.MyMenu.GetModus() != OSDMenu.e_Modus.Graustufen)
                {
                    this.MyMenu.ChangeModus(OSDMenu.e_Modus.Graustufen);
                }
            }
        }

        #endregion


        /// <summary>
        /// Called back by OSDMenu when a profile is applied. It turns split screen off, shows the
        /// autofocus icon, checks the stored window position against the screens, applies geometry
        /// and state, scales every control by MyMenu.Size, restores split screen for profiles other
        /// than 1, refreshes tabs and LED, and restarts the hide and autofocus timers.
        /// </summary>
        private void ApplyProfilChange(Tellevio_Vision6Profil profil)
        {
            // Split screen is turned off first so the profile's geometry applies to the normal
            // window; the stored split position is set again near the end.
            this.ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
            ImageSourceConverter isc = new ImageSourceConverter();
            ImageSource img = (ImageSource)isc.ConvertFromString("pack://application:,,,/Images/af_off.png");
            if (this.MyMenu.isAutoFocus())
            {
                img = (ImageSource)isc.ConvertFromString("pack://application:,,,/Images/af_on.png");
            }
            Image EingabeValueView = new Image();
            EingabeValueView.Stretch = Stretch.Fill;
            EingabeValueView.Source = img;
            this.BT_AutoFocus.Content = EingabeValueView;

            // With several screens the position counts as valid when the top-left corner lies
            // inside any screen's working area, edges included; otherwise it moves to 0,0. Width
            // and height are not clamped here.
            if (System.Windows.Forms.Screen.AllScreens.Length > 1)
            {
                bool PositionOK = false;

                foreach (Screen S in System.Windows.Forms.Screen.AllScreens)
                {
                    if (profil.Window.Top >= S.WorkingArea.Top && profil.Window.Top <= S.WorkingArea.Bottom)
                    {
                        if (profil.Window.Left >= S.WorkingArea.Left && profil.Window.Left <= S.WorkingArea.Right)
                        {
                            PositionOK = true;
                        }
                    }
                }

                if (!PositionOK)
                {
                    profil.Window.Top = 0;
                    profil.Window.Left = 0;

                }
            }
            else
            {
                // On one screen a Top at or above the working area's top, or at or below its
                // bottom, becomes 0. Left is checked against the working width rather than the
                // right edge.
                if (profil.Window.Top >= Screen.PrimaryScreen.WorkingArea.Bottom || profil.Window.Top <= Screen.PrimaryScreen.WorkingArea.Top)
                {
                    profil.Window.Top = 0;
                }

                if (profil.Window.Left >= Screen.PrimaryScreen.WorkingArea.Width || profil.Window.Left <= Screen.PrimaryScreen.WorkingArea.Left)
                {
                    profil.Window.Left = 0;
                }

                // Clamps the size to what remains right of and below the corner: with a working
                // width of 1920, Left 400 and Width 1800, the width becomes 1520.
                if (profil.Window.Width > (Screen.PrimaryScreen.WorkingArea.Width - profil.Window.Left))
                {
                    profil.Window.Width = (Screen.PrimaryScreen.WorkingArea.Width - profil.Window.Left);
                }
                if (profil.Window.Height > (Screen.PrimaryScreen.WorkingArea.Height - profil.Window.Top))
                {
                    profil.Window.Height = (Screen.PrimaryScreen.WorkingArea.Height - profil.Window.Top);
                }
            }
            // The corrected values were written back into the profile object before they are
            // applied here.
            this.Top = profil.Window.Top;
            this.Left = profil.Window.Left;
            this.Width = profil.Window.Width;
            this.Height = profil.Window.Height;
            this.WindowState = (System.Windows.WindowState)profil.Window.WindowState;

            this.ControlGrid.Opacity = 1;
            this.ExpertControlGrid.Opacity = 1;
            this.PictureModeGrid.Opacity = 1;
      
            // Opacity_Null is only set here, when the menu is fully transparent in tablet mode; it
            // is never cleared in this method.
            if (this.MyMenu.Opacity == 0 && this.MyMenu.TabletModus)
            {
                Opacity_Null = true;
            }
            // Sizes scale linearly with MyMenu.Size: at 10, ControlGrid is 300 × 286, the square
            // buttons are 110 × 110 and Camera and Modus are 74 × 110.
            this.ControlGrid.Width = 30 * this.MyMenu.Size;
            this.ControlGrid.Height = 28.6 * this.MyMenu.Size;
            this.BT_AutoFocus.Width = 11 * this.MyMenu.Size;
            this.BT_AutoFocus.Height = 11 * this.MyMenu.Size;
            this.BT_Camera.Width = 7.4 * this.MyMenu.Size;
            this.BT_Camera.Height = 11 * this.MyMenu.Size;
            this.BT_Rotate.Width = 11 * this.MyMenu.Size;
            this.BT_Rotate.Height = 11 * this.MyMenu.Size;
            this.BT_Menu.Width = 30 * this.MyMenu.Size;
            this.BT_Menu.Height = 6 * this.MyMenu.Size;
            this.BT_Minus.Width = 11 * this.MyMenu.Size;
            this.BT_Minus.Height = 11 * this.MyMenu.Size;
            this.BT_Modus.Width = 7.4 * this.MyMenu.Size;
            this.BT_Modus.Height = 11 * this.MyMenu.Size;
            this.BT_Plus.Width = 11 * this.MyMenu.Size;
            this.BT_Plus.Height = 11 * this.MyMenu.Size;

            // With Office HD the expert grid gets 23.2 instead of 15.3 units, 7.9 more, a little
            // more than the 7.4-unit BT_OfficeHD.
            if (this.OfficeHD_available)
            {
                this.ExpertControlGrid.Width = 23.2 * this.MyMenu.Size;
            }
            else
            {
                this.ExpertControlGrid.Width = 15.3 * this.MyMenu.Size;
            }
            

              this.ExpertControlGrid.Height = 10 * this.MyMenu.Size;
            this.BT_ExpertControl.Width = 7.4 * this.MyMenu.Size;
            this.BT_ExpertControl.Height = 10 * this.MyMenu.Size;
            this.BT_SaveImage.Width = 7.4 * this.MyMenu.Size;
            this.BT_SaveImage.Height = 10 * this.MyMenu.Size;
            this.BT_OfficeHD.Width = 7.4 * this.MyMenu.Size;
            this.BT_OfficeHD.Height = 10 * this.MyMenu.Size;
            this.PictureModeGrid.Width = 15.3 * this.MyMenu.Size;
            this.PictureModeGrid.Height = 10 * this.MyMenu.Size;
            this.BT_SplitScreen.Width = 7.4 * this.MyMenu.Size;
            this.BT_SplitScreen.Height = 10 * this.MyMenu.Size;
            this.BT_KameraTeilung.Width = 7.4 * this.MyMenu.Size;
            this.BT_KameraTeilung.Height = 10 * this.MyMenu.Size;
            this.BT_Close.Height = 5 * this.MyMenu.Size;
            this.BT_Close.Width = 7 * this.MyMenu.Size;
            
            // Profile 1 always stays without split screen; every other profile gets its stored
            // position back.
            if (profil.id != 1)
            {
                this.ShowSplitScreen((e_Splitscreen_Position)profil.Window.SplitScreen_Position);
            }
            // The visibility handlers are called directly with empty arguments so the tab contents
            // update to the new profile.
            this.TbI_Camera_IsVisibleChanged(this, new DependencyPropertyChangedEventArgs());
            this.TbI_Options_IsVisibleChanged(this, new DependencyPropertyChangedEventArgs());
            this.TbI_Picture_IsVisibleChanged(this, new DependencyPropertyChangedEventArgs());
            this.TbI_Picture_stabilizer_IsVisibleChanged(this, new DependencyPropertyChangedEventArgs());
            this.TbI_PsuedoColor_IsVisibleChanged(this, new DependencyPropertyChangedEventArgs());
            this.MyUSBControlSetLED();
            
            // When the profile has autofocus off, InitAutofocus is flagged and the 2.5 s init
            // timer starts.
            if (!this.MyMenu.isAutoFocus())
            {
                this.InitAutofocus = true;
                this.AutoFocus_Init_Timer.Start();
            }
            // Restarting the 1 s expert timer starts a fresh hide countdown after the profile
            // change; in tablet mode the 5 s control grid countdown also restarts.
            this.ExpertControl_Leave_Timer.Stop();
            this.ExpertControl_Leave_Timer.Start();

            if (this.MyMenu.TabletModus)
            {
                this.ControlGrid_Leave_Timer.Stop();
                this.ControlGrid_Leave_Timer.Start();
            }

            // The rotate button shows the read-line icon that matches Read_Line_On_Off.
            if (this.MyMenu.Read_Line_On_Off)
            {
                img = (ImageSource)isc.ConvertFromString("pack://application:,,,/Images/move on.png");
            }
            else
            {
                img = (ImageSource)isc.ConvertFromString("pack://application:,,,/Images/move off.png");
            }
            EingabeValueView = new Image();
            EingabeValueView.Stretch = Stretch.Fill;
            EingabeValueView.Source = img;
            this.BT_Rotate.Content = EingabeValueView;

        }

        /// <summary>
        /// With split screen off, the current window bounds are saved. Otherwise the saved bounds
        /// are OldWindowPos, OldWindowSize and OldWindowState together with the split position.
        /// Values are truncated to int and passed as Top, Left, Width, Height, so Y comes before X.
        /// </summary>
        private void SaveProfil(byte Profil)
        {
            switch (SplitScreen_Position)
            {
                case e_Splitscreen_Position.Ss_Off:
                    MyMenu.SaveProfil(Profil, (int)this.Top, (int)this.Left, (int)this.Width, (int)this.Height,
                        this.WindowState, e_Splitscreen_Position.Ss_Off);
                    break;
                default:
                    MyMenu.SaveProfil(Profil, (int)this.OldWindowPos.Y, (int)this.OldWindowPos.X, (int)this.OldWindowSize.Width, (int)this.OldWindowSize.Height,
                        this.OldWindowState, this.SplitScreen_Position);
                    break;
            }
        }

        /// <summary>
        /// Saves at most once every 5 s, and only when something set Value_Change and the window is
        /// not closing; the flag is cleared after the save.
        /// </summary>
        private void SaveProfil_Timer_Tick(object sender, EventArgs e)
        {
            if (this.Value_Change && !this.IsClosing)
            {
                this.SaveProfil(this.AktProfil);
                this.Value_Change = false;
            }
        }

        
        #region [ MouseMove ]

        /// <summary>
        /// Checks three hover zones with a 50 px margin in order: ControlGrid at the bottom left,
        /// ExpertControlGrid at the top left and PictureModeGrid at the bottom right; the first
        /// match wins. At Size 10 the ControlGrid zone covers X ≤ 350 and the lowest 336 px.
        /// </summary>
        private void Vision_6_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point ClientMove = e.GetPosition(this);
            if (ClientMove.X <= (this.ControlGrid.Width + 50))
            {
                double ClientY = (this.ActualHeight - ClientMove.Y);
                if (ClientY <= (this.ControlGrid.Height + 50))
                {
                    this.ControlGrid_MouseEnter(sender, e);
                    return;
                }
            }
            if (ClientMove.X <= (this.ExpertControlGrid.Width + 50))
            {
                if (ClientMove.Y <= (this.ExpertControlGrid.Height + 50))
                {
                    this.ExpertControlGrid_MouseEnter(sender, e);
                    return;
                }
            }
            if (ClientMove.X >= (this.ActualWidth - (this.PictureModeGrid.Width + 50)))
            {
                double ClientY = (this.ActualHeight - ClientMove.Y);
                if (ClientY <= (this.PictureModeGrid.Height + 50))
                {
                    this.PictureModeGrid_MouseEnter(sender, e);
                    return;
                }
            }
            // Outside all zones, a grid whose opacity differs from the menu opacity gets its
            // MouseLeave handler, but only while its leave timer is not already running.
            if (!this.ExpertControl_Leave_Timer.IsEnabled)
            {
                if (this.ExpertControlGrid.Opacity != this.MyMenu.Opacity || this.PictureModeGrid.Opacity != this.MyMenu.Opacity)
                {
                    this.ExpertControlGrid_MouseLeave(sender, e);
                }
            }
            if (!this.ControlGrid_Leave_Timer.IsEnabled)
            {
                if (this.ControlGrid.Opacity != this.MyMenu.Opacity)
                {
                    this.ControlGrid_MouseLeave(sender, e);
                }
            }
        }

        #endregion

        /// <summary>
        /// The read line sits 200 px above the bottom and 10 px in from each side; at 1280 × 720 it
        /// runs from (10,520) to (1270,520). Each call restarts the 2 s save debounce.
        /// </summary>
        private void Vision_6_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Read_Line.X1 = 10;
            this.Read_Line.Y1 = this.ActualHeight - 200;
            this.Read_Line.X2 = this.ActualWidth - 10;
            this.Read_Line.Y2 = this.ActualHeight - 200;
            this.Size_Change_Timer.Stop();
            this.Size_Change_Timer.Start();
        }

        /// <summary>
        /// Runs once after 2 s without size, state or location events. It places the read line
        /// again, saves the profile and resizes the expert tab, but skips all of it once IsClosing
        /// is set.
        /// </summary>
        private void Size_Change_Timer_Tick(object sender, EventArgs e)
        {
            this.Size_Change_Timer.Stop();
            if (!this.IsClosing)
            {
                this.Read_Line.X1 = 10;
                this.Read_Line.Y1 = this.ActualHeight - 200;
                this.Read_Line.X2 = this.ActualWidth - 10;
                this.Read_Line.Y2 = this.ActualHeight - 200;

                this.SaveProfil(this.AktProfil);
                this.ResizeTCExpertControl();
            }
        }

        /// <summary>
        /// State and location changes feed the same debounce, so moving or maximizing the window
        /// also ends in a profile save.
        /// </summary>
        private void Vision_6_StateChanged(object sender, EventArgs e)
        {
            this.Size_Change_Timer.Stop();
            this.Size_Change_Timer.Start();
        }

        private void Vision_6_LocationChanged(object sender, EventArgs e)
        {
            this.Size_Change_Timer.Stop();
            this.Size_Change_Timer.Start();
        }

        /// <summary>
        /// Hovering stops the expert hide countdown and shows the close button fully. A real mouse,
        /// with no stylus, clears Opacity_Null_Expert so the next click closes at once.
        /// </summary>
        private void BT_Close_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.ExpertControl_Leave_Timer.Stop();
            this.BT_Close.Opacity = 1;
            this.BT_Close.Width = 7 * this.MyMenu.Size;
            this.BT_Close.Height = 5 * this.MyMenu.Size;
            if (e.StylusDevice == null)
            {
                this.Opacity_Null_Expert = false;
            }
        }

        private void BT_Close_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.ExpertControl_Leave_Timer.Stop();
            this.ExpertControl_Leave_Timer.Start();
        }

        /// <summary>
        /// While Opacity_Null_Expert is set, the first click only clears it and the window stays
        /// open. A stylus hover does not clear the flag, so with a stylus the first tap is absorbed
        /// and a second one closes the window.
        /// </summary>
        private void BT_Close_Click(object sender, RoutedEventArgs e)
        {
            if (this.Opacity_Null_Expert)
            {
                this.Opacity_Null_Expert = false;
                return;
            }
            this.Close();
        }

        private void CCTV_ControlConnected()
        {
            // Only with a USB3 CCTV does a connect show ControlGrid and a disconnect hide it.
            if (this.usingCCTV_USB3)
            {
                this.ControlGrid.Visibility = Visibility.Visible;
            }
        }

        private void CCTV_ControlDisConnected()
        {
            if (this.usingCCTV_USB3)
            {
                this.ControlGrid.Visibility = Visibility.Hidden;
            }
        }

        
        private void MyUSBControl_KeyPressed(e_TellevioKey Key)
        {
            // Dispatcher.Invoke runs the handler on the window's UI thread and blocks the caller
            // until it returns.
            this.Dispatcher.Invoke(new KeyPressedEventHandler(this.MyUSBControlInvoke_KeyPressed), Key);
        }

        /// <summary>
        /// Event fire to control Vision6 Input
        /// </summary>
        /// <param name="Key">Key reported by the USB HID device</param>
        private void MyUSBControlInvoke_KeyPressed(e_TellevioKey Key)
        {

            // Maps USB keys to the same actions as the on-screen buttons; Key_Invers runs the
            // split-screen action, and unlisted keys are ignored.
            switch (Key)
            {
                case e_TellevioKey.Key_Plus_Down:
                    this.Plus_Down();
                    break;
                case e_TellevioKey.Key_Minus_Down:
                    this.Minus_Down();
                    break;
                case e_TellevioKey.Key_Plus_Minus_Up:
                    this.Plus_Minus_Up();
                    break;
                case e_TellevioKey.Key_Rotate:
                    this.Rotate();
                    break;
                case e_TellevioKey.Key_Menu:
                    this.Menu_Click();
                    break;
                case e_TellevioKey.Key_SaveImage:
                    this.SaveImage_Click();
                    break;
                case e_TellevioKey.Key_AutoFocus:
                    this.AutoFocus_LeftClick();
                    break;
                case e_TellevioKey.Key_Modus:
                    this.Modus();
                    break;
                case e_TellevioKey.Key_Camera:
                    this.Camera_LeftClick();
                    break;
                case e_TellevioKey.Key_Invers:
                    this.SplitScreen_Click();
                    break;
            }            
        }
        private void MyUSBControlSetLED()
        {
            // The LED shows the autofocus trigger state while autofocus is on and plain on
            // otherwise.
            if (this.MyMenu.isAutoFocus())
            {
                MyUSBControl.setLEDStatus(eLED.AutoFocusOn_Trigger);
            }
            else
            {
                MyUSBControl.setLEDStatus(eLED.LEDon);
            }
            
        }

    }
}
