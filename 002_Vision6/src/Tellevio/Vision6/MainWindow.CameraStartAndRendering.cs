/*
 * Starts, runs and shuts down video capture for the main window. Init_Cams sorts the listed
 * capture devices into a primary (PC) camera and a secondary (OCR) camera, opens their control
 * devices and picks a media subtype for each. It then starts the grabber at once or, when a CCU IV
 * control device is present, waits on a timer until its stream appears in the device list.
 * StartGrabber starts capture and hands the returned Direct3D surface to the WPF D3DImage, and
 * OnRendering then pushes each new frame on the WPF render loop. A one-second thread-pool timer
 * watches the frame counter and closes the window when it stalls, and Close_Vision6 stops the
 * timers, saves the profile and releases the grabber.
 */
using System;
using System.Windows;
using System.Threading;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;

using Microsoft.Win32;

using Microsoft.VisualBasic;

using Tellevio.Vision6;
using Tellevio.Vision6.Win32;

using LogicNP.ShellObjects;

using Tellevio.Vision6Grabber;
using Tellevio.Update;
using Tellevio.Message;
using Tellevio.Control;

namespace Tellevio.Vision6
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window, ITellevioUpdateable, ITellevioMessage
	{
        /// <summary>
        /// Profile number passed to SaveProfil when the window closes.
        /// </summary>
        private byte AktProfil = 1;
        /// <summary>
        /// Number of consecutive stalled FPS ticks that FPS_Timer_Tick tolerates before closing the
        /// window. Init_Cams raises it to 5 when either camera is a USB3 or CCU5 device.
        /// </summary>
        private uint Device_NoImageGrabed_Limit = 2;
        private string OfficeHD_file = "";

		/// <summary>
		/// The log callback is stored before InitializeComponent, so an exception while loading the
		/// XAML can still be written out through WriteLine.
		/// </summary>
		public MainWindow(TellevioLogWirteLine pWriteLine)
		{
            WriteLine = pWriteLine;

            // License
            string strInfo = "Welcome to the ShellObjects Sample";
            string strLicense = strInfo + "<SHELLOBJECTS_LICENSE_KEY>";
            ShellPopup ShellPopup1 = new ShellPopup();
            ShellPopup1.TextString = strLicense;

            // A failing InitializeComponent is only logged. Construction still completes, but
            // named elements may then be missing.
            try
            {
                InitializeComponent();	
            }
            catch (Exception ex)
            {
                WriteLine(ex.ToString());
            }
		}

        /// <summary>
        /// Assigns the PC and OCR cameras, opens their control devices and chooses subtypes. It
        /// ends by starting capture, arming the CCU wait timer, or closing the window. DevNotFound
        /// is set by any failed control-device open or a failed camera ID check, and it blocks
        /// every later step.
        /// </summary>
        private void Init_Cams()
        {
            sDevice PC_Camera = null;
            sDevice OCR_Camera = null;
            bool ControlDevice_USB = false;
            bool ControlDevice_COM = false;
            bool ControlDevice_OCR2 = false;
            bool ControlDevice_Serial = false;
            bool DevNotFound = false;
            bool AllowMK1 = true;


            // First pass. Every CCU IV entry in the control-device list is opened. Success sets
            // the USB flag and clears COM. Failure sets DevNotFound, which later skips both camera
            // setups and closes the window.
            foreach (sControlDevice MyDevice in CB_ControlDev.Items)
            {
                if (MyDevice.Type == eDeviceType.DT_CCUIV)
                {
                    if (Grabber.OpenContolDevice(eDeviceType.DT_CCUIV))
                    {
                        ControlDevice_USB = true;
                        ControlDevice_COM = false;
                    }
                    else
                        DevNotFound = true;
                }

            }
            // Second pass: assigning cameras. For most types the first match becomes the PC
            // camera. When a second match arrives, the earlier one moves to OCR and the new one
            // becomes PC. Example without CCU IV: CCU41 A, then CCU41 B, gives PC=B and OCR=A. A
            // third match is ignored because OCR is already filled.
            foreach (sDevice MyDevice in CB_Device_1.Items)
            {
                if (MyDevice.type == eDeviceType.DT_CCUIV && ControlDevice_USB != false)
                {
                    if (PC_Camera == null)
                        PC_Camera = MyDevice;
                    else
                    {
                        if (OCR_Camera == null)
                        {
                            OCR_Camera = PC_Camera;
                            PC_Camera = MyDevice;
                        }
                    }
                }
                else if (MyDevice.type == eDeviceType.DT_USB3)
                {
                    // With a CCU IV control device open, each USB3 camera is put straight into the
                    // OCR slot, replacing any earlier one. Without it, the usual
                    // first-PC-then-swap rule applies.
                    if (ControlDevice_USB)
                        OCR_Camera = MyDevice;
                    else if (PC_Camera == null)
                        PC_Camera = MyDevice;
                    else if (OCR_Camera == null)
                    {
                        OCR_Camera = PC_Camera;
                        PC_Camera = MyDevice;
                    }
                }
                else if (MyDevice.type == eDeviceType.DT_USB2CamAivion && ControlDevice_USB == false)
                {
                    if (PC_Camera == null)
                        PC_Camera = MyDevice;
                    else
                    {
                        if (OCR_Camera == null)
                        {
                            OCR_Camera = PC_Camera;
                            PC_Camera = MyDevice;
                        }
                    }
                }
                else if (MyDevice.type == eDeviceType.DT_CCU41 && ControlDevice_USB == false)
                {
                    if (PC_Camera == null)
                        PC_Camera = MyDevice;
                    else
                    {
                        if (OCR_Camera == null)
                        {
                            OCR_Camera = PC_Camera;
                            PC_Camera = MyDevice;
                        }
                    }
                }
                else if (MyDevice.type == eDeviceType.DT_CCU5 && ControlDevice_USB == false)
                {
                    if (PC_Camera == null)
                        PC_Camera = MyDevice;
                    else
                    {
                        if (OCR_Camera == null)
                        {
                            OCR_Camera = PC_Camera;
                            PC_Camera = MyDevice;
                        }
                    }
                }
                else
                {
                    if (MyDevice.type == eDeviceType.DT_MiniCam_930 && AllowMK1 == false)
                        BT_ActivateMK1.Visibility = Visibility.Visible;
                    // MiniCam models do not swap. With a CCU IV control device they may only fill
                    // an empty OCR slot. Otherwise they fill PC first and then OCR.
                    if (MyDevice.type == eDeviceType.DT_MiniCam_920 || MyDevice.type == eDeviceType.DT_MiniCam_930 || MyDevice.type == eDeviceType.DT_MiniCam_922)
                    {
                        if (AllowMK1)
                        {
                            if (ControlDevice_USB)
                            {
                                if (OCR_Camera == null)
                                    OCR_Camera = MyDevice;
                            }
                            else
                            {
                                if (PC_Camera == null)
                                    PC_Camera = MyDevice;
                                else if (OCR_Camera == null)
                                    OCR_Camera = MyDevice;
                            }
                        }
                    }
                }
            }

            // SubtypeString and i are shared by the PC and OCR camera blocks below.
            String SubtypeString;
            int i;
            // The PC camera is only configured when no control device has failed so far.
            if (PC_Camera != null && DevNotFound == false)
            {
                if (PC_Camera.type == eDeviceType.DT_USB3)	// Steuergeraet ist an der Kamera angeschlossen
                {
                    if (Grabber.OpenContolDevice(eDeviceType.DT_USB3))
                    {
                        if (ControlDevice_USB)
                        {
                            if (DevNotFound == false)
                                ControlDevice_OCR2 = true;
                        }
                        else
                            ControlDevice_OCR2 = true;
                    }
                    else
                        DevNotFound = true;
                }
                if (PC_Camera.type == eDeviceType.DT_USB2CamAivion)	// Steuergeraet ist an der Kamera angeschlossen
                {
                    if (Grabber.OpenContolDevice(eDeviceType.DT_USB2CamAivion))
                    {
                        if (ControlDevice_USB)
                        {
                            if (DevNotFound == false)
                                ControlDevice_Serial = true;
                        }
                        else
                            ControlDevice_Serial = true;
                    }
                    else
                        DevNotFound = true;
                }
                if (PC_Camera.type == eDeviceType.DT_CCU41)		// Steuergeraet ist an der Kamera angeschlossen
                {
                    // Unlike the USB3 and Aivion cases, which open by device type, a CCU41 control
                    // device is opened through the camera's own device path.
                    if (Grabber.OpenContolDevice(PC_Camera.DevicePath))
                    {
                        if (ControlDevice_USB)
                        {
                            if (DevNotFound == false)
                                ControlDevice_COM = true;
                        }
                        else
                            ControlDevice_COM = true;
                    }
                    else
                        DevNotFound = true;
                }
                // Runs only if opening the camera's control device did not fail. It selects the
                // camera in the first device combo box and looks up its subtype.
                if (DevNotFound == false)
                {
                    CB_Device_1.SelectedItem = PC_Camera;
                    SubtypeString = "";
                    // Maps the camera type to a subtype label. USB3 and CCU5 get an empty label,
                    // which skips the search below so the grabber keeps its current subtype. Those
                    // two types also raise the stall limit to 5. A MiniCam 930 gets 1920x1080 only
                    // when HighResMode_MKI is set.
                    switch (PC_Camera.type)
                    {
                        case eDeviceType.DT_CCUIV:
                            SubtypeString = "YUY2 640x480 29";
                            break;
                        case eDeviceType.DT_USB2CamAivion:
                            SubtypeString = "YUY2 720x576 25";
                            break;
                        case eDeviceType.DT_USB3:
                        case eDeviceType.DT_CCU5:
                            SubtypeString = "";
                            Device_NoImageGrabed_Limit = 5;
                            break;
                        case eDeviceType.DT_MiniCam_920:
                            SubtypeString = "MJPG 1280x720 30";
                            break;
                        case eDeviceType.DT_MiniCam_922:
                            SubtypeString = "MJPG 1280x720 30";
                            break;
                        case eDeviceType.DT_MiniCam_930:
                            if (MyMenu.HighResMode_MKI)
                                SubtypeString = "MJPG 1920x1080 30";
                            else
                                SubtypeString = "MJPG 1280x720 30";
                            break;
                        case eDeviceType.DT_CCU41:
                            SubtypeString = "YUY2 720x576 25";
                            break;


                    }
                    // Picks the first subtype entry whose text contains the label and passes that
                    // index to the grabber for channel 1. The match is by substring, so the first
                    // of several matching entries wins. If nothing matches, the selection stays
                    // unchanged.
                    for (i = 0; i < CB_Subtype_1.Items.Count; i++)
                    {
                        if (CB_Subtype_1.Items[i].ToString().Contains(SubtypeString) && SubtypeString != "")
                        {
                            CB_Subtype_1.SelectedIndex = i;
                            Grabber.setSubtype(1, i);
                            break;
                        }
                    }

                }
            }
            // Same steps for the OCR camera, feeding the second combo boxes and grabber channel 2.
            // The labels match the PC table except for MiniCam 920, which asks for RGB24 instead
            // of MJPG.
            if (OCR_Camera != null && DevNotFound == false)
            {
                if (OCR_Camera.type == eDeviceType.DT_USB3)	// Steuergeraet ist an der Kamera angeschlossen
                {
                    if (Grabber.OpenContolDevice(eDeviceType.DT_USB3))
                    {
                        if (ControlDevice_USB)
                        {
                            if (DevNotFound == false)
                                ControlDevice_OCR2 = true;
                        }
                        else
                            ControlDevice_OCR2 = true;
                    }
                    else
                        DevNotFound = true;
                }
                if (OCR_Camera.type == eDeviceType.DT_USB2CamAivion)	// Steuergeraet ist an der Kamera angeschlossen
                {
                    if (Grabber.OpenContolDevice(eDeviceType.DT_USB2CamAivion))
                    {
                        if (ControlDevice_USB)
                        {
                            if (DevNotFound == false)
                                ControlDevice_Serial = true;
                        }
                        else
                            ControlDevice_Serial = true;
                    }
                    else
                        DevNotFound = true;
                }
                if (OCR_Camera.type == eDeviceType.DT_CCU41)		// Steuergeraet ist an der Kamera angeschlossen
                {
                    if (Grabber.OpenContolDevice(OCR_Camera.DevicePath))
                    {
                        if (ControlDevice_USB)
                        {
                            if (DevNotFound == false)
                                ControlDevice_COM = true;
                        }
                        else
                            ControlDevice_COM = true;
                    }
                    else
                        DevNotFound = true;
                }
                if (DevNotFound == false)
                {
                    CB_Device_2.SelectedItem = OCR_Camera;
                    SubtypeString = "";
                    switch (OCR_Camera.type)
                    {
                        case eDeviceType.DT_CCUIV:
                            SubtypeString = "YUY2 640x480 29";
                            break;
                        case eDeviceType.DT_USB2CamAivion:
                            SubtypeString = "YUY2 720x576 25";
                            break;
                        case eDeviceType.DT_USB3:
                        case eDeviceType.DT_CCU5:
                            SubtypeString = "";
                            Device_NoImageGrabed_Limit = 5;
                            break;
                        case eDeviceType.DT_MiniCam_920:
                            SubtypeString = "RGB24 1280x720 30";
                            break;
                        case eDeviceType.DT_MiniCam_922:
                            {
                                SubtypeString = "MJPG 1280x720 30";
                             }
                            break;
                        case eDeviceType.DT_MiniCam_930:
                            if (MyMenu.HighResMode_MKI)
                                SubtypeString = "MJPG 1920x1080 30";
                            else
                                SubtypeString = "MJPG 1280x720 30";
                            break;
                        case eDeviceType.DT_CCU41:
                            SubtypeString = "YUY2 720x576 25";
                            break;


                    }
                    for (i = 0; i < CB_Subtype_2.Items.Count; i++)
                    {
                        if (CB_Subtype_2.Items[i].ToString().Contains(SubtypeString) && SubtypeString != "")
                        {
                            CB_Subtype_2.SelectedIndex = i;
                            Grabber.setSubtype(2, i);
                            break;
                        }
                    }
                }
            }
            // If any control device was opened, non-Werkstattversion builds also require
            // CheckCamID to pass. On failure the window is closed and DevNotFound is set, so the
            // start steps below are skipped.
            if (ControlDevice_COM || ControlDevice_Serial || ControlDevice_OCR2 || ControlDevice_USB)
            {
                if (Werkstattversion == false && CheckCamID() == false)
                {
                    LisViewAdd("CheckCamID failed");
                    Close();
                    DevNotFound = true;
                }
            }

            if (DevNotFound == false)
            {
                // Three outcomes. With a CCU IV control device, the grabber starts only once its
                // camera appears in the device list: either right away through CCUIV_Arrived, or
                // later through the timeout timer. Otherwise capture starts directly.
                MyMenu.ControlDevice_Init();
                if (ControlDevice_USB)	// CCU Device
                {
                    if (CCUIV_Arrived())
                    {
                        // Nothing more to do here: CCUIV_Arrived has already started the grabber.
                        ;
                    }
                    else
                    {
                        // give the streaming from CCUIV a chance to start
                        LisViewAdd("Lock for CCU Timer start");
                        CCUIV_Start_Timeout_Timer.Start();
                    }
                }
                else
                {
                    StartGrabber();
                }
            }
            else
            {
                // Close is called before the error box, so the message is shown after the window's
                // close has been requested.
                Close();
                MessageBox.Show("Es konnte kein Bild abgenommen werden!", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }


        /// <summary>
        /// The timer is stopped first, so each tick acts as a single delayed check. CCUStart allows
        /// exactly one re-arm while it is 0, giving two waits in total before the window closes.
        /// Once StartGrabber sets Init_Done, a late tick does nothing.
        /// </summary>
        private void CCUIV_Start_Timeout_Timer_Tick(object sender, EventArgs e)
        {
            CCUIV_Start_Timeout_Timer.Stop();

            LisViewAdd("Lock For CCU Timer timeout");
            if (Init_Done == false)
            {
                if (CCUIV_Arrived())
                {
                    ;
                }
                else
                {
                    if (CCUStart == 0)
                    {
                        CCUStart++;
                        CCUIV_Start_Timeout_Timer.Start();
                    }
                    else
                    {
                        LisViewAdd("No CCU found");
                        Close();
                        MessageBox.Show("Es konnte kein Bild abgenommen werden!", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
        }


        /// <summary>
        /// Refreshes the device list and looks for the first CCUIV or CCU41 entry. That entry is
        /// relabelled as CCUIV, selected, set to the 640x480 YUY2 subtype on channel 1, and the
        /// grabber is started. It returns true once StartGrabber has been called, whether or not
        /// capture actually succeeded, and false if no such device is listed.
        /// </summary>
        private bool CCUIV_Arrived()
        {
            int i;
            CheckDevices(false);	// getting a device list

            foreach (sDevice MyDevice in CB_Device_1.Items)
            {
                if (MyDevice.type == eDeviceType.DT_CCUIV || MyDevice.type == eDeviceType.DT_CCU41)
                {
                    MyDevice.type = eDeviceType.DT_CCUIV;
                    LisViewAdd("CCU IV Found");
                    CB_Device_1.SelectedItem = MyDevice;
                    for (i = 0; i < CB_Subtype_1.Items.Count; i++)
                    {
                        if (CB_Subtype_1.Items[i].ToString().Contains("YUY2 640x480 29"))
                        {
                            CB_Subtype_1.SelectedIndex = i;
                            Grabber.setSubtype(1, i);
                            break;
                        }
                    }
                    StartGrabber();
                    return (true);
                }

            }
            return (false);
        }

        /// <summary>
        /// For a CCU device a failed CheckRegKeyCCUIV returns silently: nothing is started and the
        /// window stays open. The mode setters run before Start_Capture so that capture begins with
        /// the menu's PAL and high-resolution choices.
        /// </summary>
        private void StartGrabber()
        {
            if (Grabber.is_currentDevice_CCU())
            {
                if (CheckRegKeyCCUIV() == false)
                    return;
            }

            Grabber.SetFrameRateMaxTo25(false);
            Grabber.setPAL_Mode(MyMenu.PAL_Mode);
            Grabber.setHighRes_Mode_CCU(MyMenu.HighResMode_CCU);

            // A non-zero result is the Direct3D surface that later frames are rendered into. Zero
            // means capture did not start.
            IntPtr result = Grabber.Start_Capture();

            if (result != new IntPtr(0))
            {
                LisViewAdd("StartCapture succeded");
                try
                {
                    // The surface is attached to the D3DImage first, so frames can be displayed
                    // before the menu and LED setup runs.
                    BeginRenderingScene(result, false);
                    MyUSBControlSetLED();
                    MyMenu.ControlDevice_Init();
                    MyMenu.Grabber_Init();
                    if (Grabber.is2PreviewSystem())
                    {
                        // Assigning Kamera to itself is done only to run its setter's side
                        // effects.
                        MyMenu.Kamera = MyMenu.Kamera;  // trigger SetVisibility of views 1 and 2

                        BT_KameraTeilung.Visibility = Visibility.Visible;
                        TbI_KameraTeilung.Visibility = Visibility.Visible;
                    }

                    Read_Line.X1 = 10;
                    Read_Line.Y1 = this.ActualHeight - 200;
                    Read_Line.X2 = this.ActualWidth - 10;
                    Read_Line.Y2 = this.ActualHeight - 200;

                    int hr = Grabber.CreateOverlay();
                    LisViewAdd("Create DShow hr=" + hr.ToString());

                    // Init_Done stops the CCU timeout tick from acting and enables the stall-close
                    // in FPS_Timer_Tick.
                    Init_Done = true;

                    // One-shot due time of 1 s with no period. FPS_Timer_Tick re-arms itself, so
                    // the ticks continue only while it keeps doing so.
                    FPS_Timer.Change(1000, -1);
                    SaveProfil_Timer.Start();

                    // Autofocus initialisation is started only when autofocus is not already on
                    // and the CCTV USB3 path is not in use.
                    if (MyMenu.isAutoFocus() == false && usingCCTV_USB3 == false)
                    {
                        InitAutofocus = true;
                        AutoFocus_Init_Timer.Start();
                    }
                    TellevioMsg = new TellevioMessage(this);
                    TellevioMsg.Connected += new TellevioMessage.OnConnectedEventHandler(OnTellevioMessageConnected);

                    if (Werkstattversion && usingCCTV_USB3 == false)
                    {
                        CamsettingsWindow = new CamSettings(Grabber, MyMenu.Kamera);
                        CamsettingsWindow.Show();
                    }
                    MyUSBControl.KeyPressed += new KeyPressedEventHandler(MyUSBControl_KeyPressed); ;

                    // The overlay is sized to the primary screen in WPF's device-independent
                    // units, rounded to integers.
                    Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));

                }
                catch (Exception ex)
                {
                    LisViewAdd("StartGrabber failed!");
                    LisViewAdd(ex.ToString());
                }
            }
            else
            {
                LisViewAdd("StartCapture failed");
                Close();
                MessageBox.Show("Es konnte kein Bild abgenommen werden!", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }




        /// <summary>
        /// Teardown order: stop the message link, timers and USB control, save the profile, and
        /// only then release the grabber. OnRendering checks for a null Grabber, so nulling it
        /// stops frame pushes even if the rendering handler remains subscribed.
        /// </summary>
        private void Close_Vision6()
        {
            Close_ExpertControl();

            try
            {
                if (TellevioMsg != null)
                {
                    // Sends "off" to the message partner, then pauses briefly before stopping the
                    // connection.
                    TellevioMsg.SendMessage("off");
                    Thread.Sleep(50);
                    TellevioMsg.Stop();
                }
                AutoFocus_Init_Timer.Stop();
                AutoFocus_Timer.Stop();
                MyUSBControl.setLEDStatus(eLED.NoLED);
                MyUSBControl.Dispose();
                if (usingCCTV_USB3)
                    MyCCTV_Control.Stop();
                LisViewAdd("Closing Vision6");
                if (CamsettingsWindow != null)
                    CamsettingsWindow.Close();
                IsClosing = true;
                SaveProfil_Timer.Stop();

                // Releases the device-arrival registration made in InitGrabber with the same
                // handle.
                Device_Message.UnregisterDeviceNotification(deviceNotificationHandle);

                // waitafterclose is true when a CCU is active or the control type is CCU5.
                waitafterclose = Grabber.isCCUaktiv();
                if (Grabber.getControlType() == eDeviceType.DT_CCU5)
                    waitafterclose = true;
                ControlGrid_Leave_Timer.Stop();
                ExpertControl_Leave_Timer.Stop();
                Size_Change_Timer.Stop();
                // The timer is disabled before disposal so that no further FPS ticks are queued.
                FPS_Timer.Change(-1, -1);
                FPS_Timer.Dispose();
                // Profile and power-management failures have their own catch, so the event
                // unsubscription and Grabber.Close below still run.
                try
                {
                    LisViewAdd("Save Profile");
                    SaveProfil(AktProfil);
                    LisViewAdd("Allow the OS to control the display");
                    PowerMngr_Message.SetPowerMngr(false);
                }
                catch (Exception ex)
                {
                    LisViewAdd(ex.ToString());
                }

                SystemEvents.DisplaySettingsChanged -= new EventHandler(OnDisplaySettingsChanged);
                SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                Grabber.Close();
                Grabber = null;


            }
            catch (SystemException ex)
            {
                LisViewAdd("Error while closing Vision6");
                LisViewAdd(ex.ToString());
            }


            // treiber freigeben
            GC.Collect();
            // Collecting again after waiting for finalizers lets objects released by the first
            // round of finalizers be reclaimed as well.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }


        /// <summary>
        /// Needs the window's native handle, so it only works once the window has an HwndSource.
        /// Without one it does nothing at all. It wires the grabber, the hotkeys, device-arrival
        /// notifications, the ZoomText message and the window-message hook to that handle.
        /// </summary>
        public void InitGrabber()
        {
            HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (hwndSource != null)
            {
                Grabber.setHWND(hwndSource.Handle);

                // Hotkeys are stored under Documents\Tellevio\Vision6\Hotkeys.xml.
                MyHotkeys = new Hotkeys(hwndSource.Handle, Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision6" + "\\Hotkeys.xml", TB_Hotkey, LisViewAdd);
                this.DataContext = MyHotkeys;
                // Builds a device-interface filter for the given class GUID and copies it into
                // unmanaged memory for RegisterDeviceNotification. The buffer is freed right after
                // the call. The returned handle is kept for unregistering on close.
                Device_Message.DEV_BROADCAST_DEVICEINTERFACE DeviceNotificationMsg = new Device_Message.DEV_BROADCAST_DEVICEINTERFACE();
                IntPtr DeviceInterfaceFilter = new IntPtr(0);
                int StructureSize;
                try
                {
                    StructureSize = System.Runtime.InteropServices.Marshal.SizeOf(DeviceNotificationMsg);
                    DeviceNotificationMsg.dbcc_size = StructureSize;
                    DeviceNotificationMsg.dbcc_devicetype = Device_Message.DBT_DEVTYP_DEVICEINTERFACE;
                    DeviceNotificationMsg.dbcc_reserved = 0;
                    DeviceNotificationMsg.dbcc_classguid = new Guid("{65E8773D-8F56-11D0-A3B9-00A0C9223196}").ToByteArray();

                    DeviceInterfaceFilter = System.Runtime.InteropServices.Marshal.AllocHGlobal(StructureSize);
                    System.Runtime.InteropServices.Marshal.StructureToPtr(DeviceNotificationMsg, DeviceInterfaceFilter, true);
                    deviceNotificationHandle = Device_Message.RegisterDeviceNotification(hwndSource.Handle, DeviceInterfaceFilter, Device_Message.DEVICE_NOTIFY_WINDOW_HANDLE);
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(DeviceInterfaceFilter);

                    // A result of 0 means the message could not be registered. This is logged and
                    // setup continues.
                    ZoomTextMsg = Device_Message.RegisterWindowMessage(Device_Message.ZTSTATECHANGEMSG);

                    if (ZoomTextMsg == 0)
                        LisViewAdd("Fail to Register ZoomText message");

                    // The hook is added last, after the notifications and message ID it handles
                    // have been set up.
                    hwndSource.AddHook(new HwndSourceHook(hwndSourceHook));
                }
                catch (SystemException ex)
                {
                    LisViewAdd(ex.ToString());
                }
            }
        }


        /// <summary>
        /// After a display change, the grabber rebuilds its DirectX state and returns a new
        /// surface. reinit=true swaps only the back buffer, so OnRendering is not subscribed a
        /// second time. If the reset fails, the window closes.
        /// </summary>
        private void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            IntPtr result = Grabber.ResetDirectX();
            if (result != new IntPtr(0))
            {
                Thread.Sleep(200);
                LisViewAdd("StartCapture succeded");
                BeginRenderingScene(result, true);
            }
            else
            {
                LisViewAdd("StartCapture failed");
                Close();
            }
        }

        private delegate void Delegate_ShowFPS(String s);
        
		/// <summary>
		/// Exceptions are swallowed because FPS_Timer_Tick may reach this while the window is
		/// shutting down.
		/// </summary>
		private void LabelFPS_SetContent(String s)
		{

			try
			{

                LabelFPS.Content = s;

            }
			catch(Exception)
			{
            }

		}

        private delegate void Delegate_AppClose();
        /// <summary>
        /// Runs on the UI thread through Dispatcher.Invoke from FPS_Timer_Tick when the frame
        /// counter has stalled. Close comes before the message box.
        /// </summary>
        private void AppClose()
        {
            try
            {
                    LisViewAdd("fps-Timer failed Close Vision6");
                    Close();
                    MessageBox.Show("Die Verbindung zur Kamera ging verloren!", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception)
            {
            }




        }

        // FPS Timer
        private void FPS_Timer_Tick(Object state)
        {
            // Runs on a thread-pool thread, so the label and AppClose are reached through their
            // dispatchers. When DeviceLost is true the timer is not re-armed, and the ticks stop.
            try
            {
                if (DeviceLost == false)
                {
                    // The label shows the change in getFPS since the previous tick one second
                    // earlier. Example: a reading of 1225 after 1200 shows "fps: 25".
                    int lcFramerate = Grabber.getFPS();

                    if (LabelFPS.Dispatcher.CheckAccess())
                        LabelFPS_SetContent((lcFramerate - Framerate).ToString("fps: ##0"));
                    else
                    {
                        LabelFPS.Dispatcher.Invoke(new Delegate_ShowFPS(LabelFPS_SetContent), System.Windows.Threading.DispatcherPriority.Normal, (lcFramerate - Framerate).ToString("fps: ##0"));
                    }

                    // A reading equal to the previous one counts as a stalled tick. With the
                    // default limit of 2, the count goes 0, 1, 2 across three stalled ticks after
                    // a reset, and the third tick closes the window once init is done. Any change
                    // resets the count to 0.
                    if (Framerate == lcFramerate)
                    {
                        if (Device_NoImageGrabed >= Device_NoImageGrabed_Limit)
                        {
                            if (Init_Done)
                            {
                                this.Dispatcher.Invoke(new Delegate_AppClose(AppClose), System.Windows.Threading.DispatcherPriority.Normal);
                            }
                        }
                        Device_NoImageGrabed++;
                    }
                    else
                        Device_NoImageGrabed = 0;
                    Framerate = lcFramerate;

                    try
                    {
                        FPS_Timer.Change(1000, -1);
                    }
                    catch (Exception ex1)
                    {
                        WriteLine(ex1.ToString());
                    }
                }

            }
            catch (Exception e)
			{
			}
        }


        /// <summary>
        /// Attaches the grabber's surface as the D3DImage back buffer under Lock/Unlock. The
        /// Rendering handler is subscribed only on the first call (reinit false), so later surface
        /// swaps do not add duplicate handlers.
        /// </summary>
        public void BeginRenderingScene(IntPtr p_Surface, bool reinit)
        {
            d3dSurface = p_Surface;

            d3dimg.Lock();
            d3dimg.SetBackBuffer(D3DResourceType.IDirect3DSurface9, d3dSurface, true);
            d3dimg.Unlock();
            if (!reinit)
                CompositionTarget.Rendering += new EventHandler(OnRendering);
        }

        private void StopRenderingScene()
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method.
            CompositionTarget.Rendering -= new EventHandler(OnRendering);
            d3dSurface = new IntPtr(0);
        }

        /// <summary>
        /// Called for each WPF frame. It lets the grabber render into the shared surface while the
        /// D3DImage is locked.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
         	Int32Rect mdirtyRect;
			byte NewFrameAllocated = 0;

			if(d3dSurface != new IntPtr(0)  && Grabber != null)
			{
				d3dimg.Lock();
                NewFrameAllocated =(byte) Grabber.RenderFrame();
				// A RenderFrame result of 1 or 2 means new content, so the whole image is marked
				// dirty. Any other value leaves the displayed frame unchanged.
				if (NewFrameAllocated == 1 || NewFrameAllocated == 2)
				{
					mdirtyRect = new Int32Rect(0, 0, d3dimg.PixelWidth, d3dimg.PixelHeight);
					d3dimg.AddDirtyRect(mdirtyRect);

				}
                // A result of 2 also completes a pending save request. The OCR scan request wins
                // over a plain save, and each flag is cleared once it has been sent.
                if (NewFrameAllocated == 2)
                {
                    if (OfficeHD_SaveImageForOCR)
                    {
                        OfficeHD_SaveImageForOCR = false;


                        // The path has no extension. ".jpg" is added in the message, under
                        // Documents\Tellevio\Vision6\Export.
                        string FileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision6\\Export\\picture";
                        WriteLine("TellevioMessage out: scan " + FileName + ".jpg");
                        TellevioMsg.SendMessage("scan " + FileName+ ".jpg");
                    }
                    else if (OfficeHD_SaveImage)
                    {
                        OfficeHD_SaveImage = false;
                        TellevioMsg.SendMessage("ImageSaved");
                    }
                }
				d3dimg.Unlock();
			}
			else
			{
                // With no surface or no grabber, every render pass writes this log line.
                WriteLine("OnRendering d3dsurface=" + d3dSurface.ToString());
			}
        }


        // Propertie: ApplicationAssembly
        public System.Reflection.Assembly ApplicationAssembly
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly();
            }
        }
        // Propertie: ApplicationIcon
        public System.Drawing.Icon ApplicationIcon
        {
            get
            {
                // The icon comes from the entry assembly's file, which may differ from
                // ApplicationAssembly when the window is hosted by another executable.
                return System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetEntryAssembly().Location);
            }
        }

        // Propertie: ApplicationId
        public byte ApplicationId
        {
            get
            {
                return 1;
            }
        }

        // Propertie: ApplicationName
        public string ApplicationName
        {
            get
            {
                return "Vision6";
            }
        }

        // Propertie: ApplicationUpdatePath
        public string ApplicationUpdatePath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision6\\Update";
            }
        }

        // Propertie: ApplicationClose
        public Tellevio.Update.Delegate_AppClose ApplicationClose
        {
            get 
            {
                // Closing the window through this delegate runs the normal WPF close sequence.
                return new Tellevio.Update.Delegate_AppClose(this.Close);
            }
        }

        // Propertie: IsUpdateAvailable
        public Delegate_IsUpdateAvailable IsUpdateAvailable
        {
            get
            {
                // The returned callback does nothing, so update-available notifications have no
                // effect here.
                return new Delegate_IsUpdateAvailable(UpdateAvailsble);
            }
        }

        private void UpdateAvailsble()
        {
        }

        // Propertie: ApplicationMessageCallback
        public Delegate_MessageCallback ApplicationMessageCallback
        {
            get
            {
                return new Delegate_MessageCallback(Tellevio_Message_Callback);
            }
        }

        // Propertie: ApplicationWPF
        public System.Windows.Window ApplicationWPF
        {
            get
            {
                return this;
            }
        }
        public System.Windows.Forms.Form ApplicationForm
         {
            get
            {
                // Returns null because this application is a WPF window, not a Windows Forms form.
                return null;
            }
         }

         public string TargateApplicationName { get { return "Cooperator"; }}

        // Writes and adds strings to the main listview
        private void LisViewAdd(String s)
        {
            try
            {
                WriteLine(s);
                if (ListView.Dispatcher.CheckAccess())
                    ListView.Items.Insert(0, s);
                else
                    ListView.Dispatcher.Invoke(new Delegate_ShowFPS(ShowListViewMsg), System.Windows.Threading.DispatcherPriority.Normal, s);
            }
            catch (SystemException)
            {

            }
        }
        /// <summary>
        /// UI-thread target for LisViewAdd when it is called from another thread.
        /// </summary>
        private void ShowListViewMsg(String s)
        {
            ListView.Items.Insert(0, s);
        }
       
    }
}
