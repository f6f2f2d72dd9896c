/*
 * A WPF window that shows one camera's settings from the grabber in its controls and sends each
 * change the user makes back as a single command. When the window loads, it reads the whole
 * settings record and copies it into the controls while noChange is set. The control handlers then
 * update labels and slider enabling but send nothing. After that, each checkbox, radio button and
 * slider handler passes its value to SendCamCommand. The camera buttons switch the active camera
 * and read the settings again. Profiles are XML files: loading one replays it through the same
 * handlers so it reaches the camera, and saving one rebuilds it from the controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Tellevio.Vision6
{
    /// <summary>
    /// Interaction logic for CamSettings.xaml
    /// </summary>
    public partial class CamSettings : Window
    {

        /// <summary>
        /// Stays false until Window_Loaded. The control handlers check it first, though the profile
        /// and flash buttons do not. Checked and ValueChanged events raised while the XAML is
        /// built, or while the constructor preselects a camera button, therefore do nothing, not
        /// even label updates.
        /// </summary>
        bool initDone;

        /// <summary>
        /// True only while Refresh_Click copies a freshly read settings record into the controls.
        /// During that time the handlers still refresh labels and enable or disable sliders, but
        /// they skip SendCamCommand and WriteCamID, so showing the camera's values does not echo
        /// them back as commands. It is false at every other time, including while a profile is
        /// being loaded.
        /// </summary>
        bool noChange;

        /// <summary>
        /// Every read, camera switch, command and ID write in this window goes through this grabber
        /// instance given by the caller.
        /// </summary>
        Tellevio.Vision6Grabber.Grabber MyGrabber;

        /// <summary>
        /// Holds the record last read by Refresh_Click, or one overwritten field by field by a
        /// profile load. ShowCamSettings displays only this record.
        /// </summary>
        Tellevio.Vision6Grabber.sCamSettings MyCamSettings;

        /// <summary>
        /// Created empty in the constructor so a save works before any load. A load replaces it and
        /// a save writes into it, so any field a save does not assign keeps its earlier value.
        /// </summary>
        Tellevio_CamProfil CamProfil;

        /// <summary>
        /// Camera types offered in CB_CamID. When a type is written, its numeric value is cast
        /// straight to the grabber's camera type, and TB_CamID shows it as four hex digits. These
        /// values must therefore match what the grabber expects. Neu is never written: selecting it
        /// switches the window to entering an ID by hand.
        /// </summary>
        enum WE_CamType : int
        {
            TK1 = 0x1050,
            TK2 = 0x2050,
            TK3 = 0x3050,
            TK4 = 0x4050,
            TK4plus = 0x4550,
            TK4HD = 0x4650,
            TK4HDplus = 0x4700,
            TK6SD = 0x4800,
            TK6HD = 0x4900,
            SC5 = 0x5050,
            HK2 = 0x6050,
            HK3 = 0x7050,
            HK4 = 0x8050,
            HK4plus = 0x8550,
            HK5 = 0x9050,
            HK5Poket = 0x9550,
            Neu = 0x0000,
        }

        /// <summary>
        /// EinstellungsFenster für die Tellevio Videobrücke
        /// </summary>
        /// <param name="myGrabber">Grabber Instanz der Videobrücke</param>
        /// <param name="Cam">Zu konfigurierende Kamera</param>
        public CamSettings(Tellevio.Vision6Grabber.Grabber myGrabber, byte Cam)
        {
            // The controls must exist before anything below touches them. Any handler they raise
            // in here returns at once because initDone is still false.
            InitializeComponent();

            MyGrabber = myGrabber;
            CB_CamID.Items.Clear();
            // The items come from the enum itself, so SelectedItem and SelectedValue are boxed
            // WE_CamType values. The handlers and the save code cast these back.
            CB_CamID.ItemsSource = Enum.GetValues(typeof(WE_CamType));

            CamProfil = new Tellevio_CamProfil();

            // The camera group is shown only when the grabber reports more than one camera. The
            // third button is shown only when it reports exactly three, so with two cameras only
            // buttons 1 and 2 are visible.
            int AnzCam = MyGrabber.getCamAnz();
            if (AnzCam > 1)
            {
                GB_Cam.Visibility = System.Windows.Visibility.Visible;
                if (AnzCam == 3)
                {
                    RB_Cam3.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    RB_Cam3.Visibility = System.Windows.Visibility.Collapsed;
                }

            }
            else 
            { 
                GB_Cam.Visibility = System.Windows.Visibility.Collapsed; 
            }


            // Preselects the camera the caller passed in; any value other than 1, 2 or 3 leaves no
            // button checked. A Checked handler raised by this does not call ChangeCam, because
            // initDone is still false at this point.
            if (Cam == 1){RB_Cam1.IsChecked = true;}
            else if (Cam == 2){RB_Cam2.IsChecked = true;}
            else if (Cam == 3) { RB_Cam3.IsChecked = true; }

        }

        /// <summary>
        /// initDone must be set before the refresh. The handlers fired by ShowCamSettings then
        /// update the labels and slider enabling, while the noChange flag set inside Refresh_Click
        /// still keeps them from sending.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            initDone = true;

            Refresh_Click(sender, e);

            
        }

        /// <summary>
        /// Reads the complete settings from the grabber and shows them. It runs on load, from the
        /// refresh button, after a camera switch and after the GetCamFlash command. Setting
        /// noChange around ShowCamSettings means the many control events that the display causes
        /// send nothing back to the camera.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            noChange = true;

            MyCamSettings = MyGrabber.GetCamSettings();

            ShowCamSettings();

            noChange = false;

        }

        /// <summary>
        /// Copies every field of MyCamSettings into its control. Each control change raises that
        /// control's handler, so the caller decides whether commands go out. Refresh_Click sets
        /// noChange, and nothing is sent. A profile load leaves noChange false, so each control
        /// that changes sends its command. Controls already at the new value raise no event and
        /// send nothing.
        /// </summary>
        private void ShowCamSettings()
        {
            // Setting the selection runs CB_CamID_SelectionChanged. That handler puts the same
            // value into TB_CamID as four hex digits and, outside a refresh, writes the ID back
            // through the grabber.
            CB_CamID.SelectedItem = (WE_CamType)MyCamSettings.CamID;

            // ROM version and model type are only displayed, as four upper-case hex digits; for
            // example, 291 shows as 0123.
            L_ROMVerison.Content = MyCamSettings.ROMVersion.ToString("X4");
            L_ModelTyp.Content = MyCamSettings.ModellTyp.ToString("X4");

            // The digital zoom box is set before the zoom slider. When digital zoom is on, its
            // Checked handler has already raised the slider's Maximum to 31424 by the time a
            // stored position above 16384 is assigned.
            cB_DigitalZoom.IsChecked = MyCamSettings.DigitalZoom;
            Sl_Zoom.Value = MyCamSettings.ZoomPosition;
            // true means combined digital zoom and false means separate, the same mapping
            // RB_DZ_Mode_Checked sends as 1 and 0.
            if (MyCamSettings.DigitalZoomMode == true)
            {
                RB_DZ_Combine.IsChecked = true;
                RB_DZ_Seprate.IsChecked = false;
            }
            else
            {
                RB_DZ_Combine.IsChecked = false;
                RB_DZ_Seprate.IsChecked = true;
            }

            

            cB_AutoFocus.IsChecked = MyCamSettings.AutoFocus;
            Sl_Focus.Value = MyCamSettings.FocusPosition;
            Sl_FocusNearLimit.Value = MyCamSettings.FocusNearLimit;
            // true means normal auto-focus sensitivity and false means low, matching the 1 and 0
            // sent by RB_AFS_Checked.
            if (MyCamSettings.AutoFocusSensitivity == true)
            {
                RB_AFS_Normal.IsChecked = true;
                RB_AFS_Low.IsChecked = false;
            }
            else
            {
                RB_AFS_Normal.IsChecked = false;
                RB_AFS_Low.IsChecked = true;
            }
            
            // Every button in a group is cleared before one is set. A mode code missing from the
            // switch therefore leaves the whole group unchecked rather than keeping the previous
            // choice.
            RB_AF_Normal.IsChecked = false;
            RB_AF_Interval.IsChecked = false;
            RB_AF_ZoomTrigger.IsChecked = false;
            switch (MyCamSettings.AutoFocusMode)
            {
                case 0: RB_AF_Normal.IsChecked = true; break;
                case 1: RB_AF_Interval.IsChecked = true; break;
                case 2: RB_AF_ZoomTrigger.IsChecked = true; break;
            }

            RB_AE_FullAuto.IsChecked = false;
            RB_AE_Manual.IsChecked = false;
            RB_AE_Shutter.IsChecked = false;
            RB_AE_Iris.IsChecked = false;
            RB_AE_Bright.IsChecked = false;
            // The codes match those RB_AE_Mode_Checked sends: 0, 3, 10, 11 and 13. Code 12 has no
            // button, so it leaves the group empty. Because no Checked event follows, the shutter,
            // iris, bright and gain sliders keep whatever enabled state they already had.
            switch (MyCamSettings.ExposureMode)
            {
                case 0: RB_AE_FullAuto.IsChecked = true; break;
                case 3: RB_AE_Manual.IsChecked = true; break;
                case 10: RB_AE_Shutter.IsChecked = true; break;
                case 11: RB_AE_Iris.IsChecked = true; break;
                case 12: // irgendeine Gain Option AE disable
                    break;
                case 13: RB_AE_Bright.IsChecked = true; break;
            }

            // Each assignment runs that slider's ValueChanged handler, which turns the raw value
            // into its label text; for example, a shutter value of 6 shows 1/60 s.
            Sl_Shutter.Value = MyCamSettings.ShutterPosition;
            Sl_Iris.Value = MyCamSettings.IrisPosition;
            Sl_Gain.Value = MyCamSettings.GainPosition;
            Sl_Bright.Value = MyCamSettings.BrightPosition;

            // Checking or unchecking this box also enables or disables Sl_ExpComp, through its own
            // handlers.
            cB_ExpComp.IsChecked = MyCamSettings.ExposureComp;
            Sl_ExpComp.Value = MyCamSettings.ExposureCompPosition;

            RB_WB_Auto.IsChecked = false;
            RB_WB_Indoor.IsChecked = false;
            RB_WB_Outdoor.IsChecked = false;
            RB_WB_One_Push.IsChecked = false;
            RB_WB_ATW.IsChecked = false;
            RB_WB_Manual.IsChecked = false;
            RB_WB_Outdoor_Auto.IsChecked = false;
            RB_WB_SodiumLamp_Auto.IsChecked = false;
            RB_WB_SodiumLamp.IsChecked = false;
            // Codes 0 to 8 map one to one onto the nine buttons, in the order RB_WB_Mode_Checked
            // sends them. Only Manual, code 5, leaves the blue and red gain sliders enabled.
            switch (MyCamSettings.WhiteBalanceMode)
            {
                case 0: RB_WB_Auto.IsChecked = true; break;
                case 1: RB_WB_Indoor.IsChecked = true; break;
                case 2: RB_WB_Outdoor.IsChecked = true; break;
                case 3: RB_WB_One_Push.IsChecked = true; break;
                case 4: RB_WB_ATW.IsChecked = true; break;
                case 5: RB_WB_Manual.IsChecked = true; break;
                case 6: RB_WB_Outdoor_Auto.IsChecked = true; break;
                case 7: RB_WB_SodiumLamp_Auto.IsChecked = true; break;
                case 8: RB_WB_SodiumLamp.IsChecked = true; break;
            }
            Sl_BGain.Value = MyCamSettings.BGainPosition;
            Sl_RGain.Value = MyCamSettings.RGainPosition;

            // These boxes run their Checked or Unchecked handler only when their state changes.
            // Those handlers send 1 or 0 and change nothing else in the window.
            cB_SlowShutter.IsChecked = MyCamSettings.SlowShutter;
            cB_SpotAE.IsChecked = MyCamSettings.SpotAE;
            cB_BackLight.IsChecked = MyCamSettings.Backlight;
            cB_Spiegeln.IsChecked = MyCamSettings.Spiegeln;
            cB_Kopfstellen.IsChecked = MyCamSettings.Kopfstellen;
            cB_Freeze.IsChecked = MyCamSettings.FreezeMode;

            // Like brightness and the red and blue gains, these sliders label their raw value as
            // two hex digits; for example, 10 shows as 0A.
            Sl_Aperture.Value = MyCamSettings.AperturePosition;
            Sl_ColorGain.Value = MyCamSettings.ColorGain;
            Sl_ColorHue.Value = MyCamSettings.ColorHue;

            // Picture effect codes are 0, 2 and 4. Any other code leaves all three buttons
            // unchecked, and the default branch simply ends the method.
            RB_PE_Off.IsChecked = false;
            RB_PE_Neg_Art.IsChecked = false;
            RB_PE_BW.IsChecked = false;

            switch (MyCamSettings.PictureEffect)
            {
                case 0: RB_PE_Off.IsChecked = true; break;
                case 2: RB_PE_Neg_Art.IsChecked = true; break;
                case 4: RB_PE_BW.IsChecked = true; break;
                default: return;
            }
        }

        /// <summary>
        /// Handles a camera button being checked after load. The camera count is read again, and
        /// buttons 2 and 3 switch only if the count allows that number. Button 1 switches without a
        /// check. The settings are then read again whether or not a switch happened, so the window
        /// shows the active camera.
        /// </summary>
        private void RB_Cam_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                int AnzCam = MyGrabber.getCamAnz();

                if (RB_Cam1.IsChecked == true)
                { MyGrabber.ChangeCam(1); }

                if (RB_Cam2.IsChecked == true && AnzCam > 1)
                {
                    MyGrabber.ChangeCam(2);
                }


                if (RB_Cam3.IsChecked == true && AnzCam > 2)
                {
                    MyGrabber.ChangeCam(3);
                }

                Refresh_Click(sender, e);
            }
        }

        /// <summary>
        /// Raises the zoom slider's range to 31424 when digital zoom is turned on, then restores
        /// the position read before the change. The range change also happens during a refresh;
        /// noChange holds back only the command.
        /// </summary>
        private void cB_DigitalZoom_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                Int32 zoom = Convert.ToInt32(Sl_Zoom.Value);
                Sl_Zoom.Maximum = 31424;
                Sl_Zoom.Value = zoom;

                if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_DigitalZoom, 1); }
            }
        }

        /// <summary>
        /// Turning digital zoom off brings the range back to 16384 and clamps the position to it.
        /// For example, a position of 20000 becomes 16384, and the zoom label shows 4000. Outside a
        /// refresh, Sl_Zoom_ValueChanged sends 16384 as the zoom position before the digital zoom
        /// off command below is sent.
        /// </summary>
        private void cB_DigitalZoom_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                Sl_Zoom.Maximum = 16384;

                Int32 zoom = Convert.ToInt32(Sl_Zoom.Value);
                if (zoom > 16384)
                {
                    zoom = 16384;
                }
                Sl_Zoom.Value = zoom;

                if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_DigitalZoom, 0); }
            }
        }

        /// <summary>
        /// Both mode buttons share this handler. It sends the mode of whichever one is checked: 1
        /// for combined, 0 for separate.
        /// </summary>
        private void RB_DZ_Mode_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                if (RB_DZ_Combine.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_DigiZoomMode, 1); }
                }
                else
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_DigiZoomMode, 0); }
                }
            }
        }

        /// <summary>
        /// Each change of the slider updates the hex label and, outside a refresh, sends the
        /// rounded position as an int. Dragging the slider therefore sends one command per value
        /// change. A position of 16384 shows as 4000.
        /// </summary>
        private void Sl_Zoom_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                L_Zoom.Content = Convert.ToInt32(Sl_Zoom.Value).ToString("X4");

                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Zoom_Position, Convert.ToInt32(Sl_Zoom.Value));
                }
            }
        }

        /// <summary>
        /// With auto focus on, the manual focus slider is disabled. The enabled state is set even
        /// during a refresh, so it always matches the box shown.
        /// </summary>
        private void cB_AutoFocus_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                Sl_Focus.IsEnabled = false;
                if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus, 1); }
            }
        }

        /// <summary>
        /// Turning auto focus off makes the manual focus slider usable again before the off command
        /// goes out.
        /// </summary>
        private void cB_AutoFocus_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                Sl_Focus.IsEnabled = true;
                if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus, 0); }
            }
        }

        /// <summary>
        /// Focus position, like the near limit below, is sent as a rounded int and shown as four
        /// hex digits, in the same way as the zoom position.
        /// </summary>
        private void Sl_Focus_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                L_Focus.Content = Convert.ToInt32(Sl_Focus.Value).ToString("X4");

                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_FocusPosition, Convert.ToInt32(Sl_Focus.Value));
                }
            }
        }

        private void Sl_FocusNearLimit_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                L_FocusNearLimit.Content = Convert.ToInt32(Sl_FocusNearLimit.Value).ToString("X4");

                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_FocusNearLimit, Convert.ToInt32(Sl_FocusNearLimit.Value));
                }
            }
        }

        /// <summary>
        /// The three auto-focus mode buttons share this handler. It sends the code of each checked
        /// button: 0 for normal, 1 for interval, 2 for zoom trigger.
        /// </summary>
        private void RB_AF_Mode_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                if (RB_AF_Normal.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocusMode, 0); }
                }
                if (RB_AF_Interval.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocusMode, 1); }
                }
                if (RB_AF_ZoomTrigger.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocusMode, 2); }
                }
            }
        }

        /// <summary>
        /// Normal sends 1 and low sends 0, matching how ShowCamSettings reads the sensitivity flag.
        /// </summary>
        private void RB_AFS_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                if (RB_AFS_Normal.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocusSensitivity, 1); }
                }
                if (RB_AFS_Low.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocusSensitivity, 0); }
                }
            }

        }

        /// <summary>
        /// All four exposure sliders are disabled first, and then only the ones the chosen mode
        /// uses are enabled. Full auto enables none, manual enables all four, and shutter, iris and
        /// bright priority enable one each. The codes sent, 0, 3, 0x0a, 0x0b and 0x0d, are the same
        /// ones ShowCamSettings maps back to buttons.
        /// </summary>
        private void RB_AE_Mode_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                Sl_Shutter.IsEnabled = false;
                Sl_Iris.IsEnabled = false;
                Sl_Bright.IsEnabled = false;
                Sl_Gain.IsEnabled = false;
                if (RB_AE_FullAuto.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_ExposureMode, 0); }
                }

                if (RB_AE_Manual.IsChecked == true)
                {
                    Sl_Shutter.IsEnabled = true;
                    Sl_Iris.IsEnabled = true;
                    Sl_Bright.IsEnabled = true;
                    Sl_Gain.IsEnabled = true;
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_ExposureMode, 3); }
                }

                if (RB_AE_Shutter.IsChecked == true)
                {
                    Sl_Shutter.IsEnabled = true;
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_ExposureMode, 0x0a); }
                }

                if (RB_AE_Iris.IsChecked == true)
                {
                    Sl_Iris.IsEnabled = true;
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_ExposureMode, 0x0b); }
                }

                if (RB_AE_Bright.IsChecked == true)
                {
                    Sl_Bright.IsEnabled = true;
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_ExposureMode, 0x0d); }
                }
            }
        }

        /// <summary>
        /// Convert.ToByte rounds the slider value to the nearest whole number, and that byte is
        /// sent first. It is then looked up in a table of shutter times: 0 shows 1/1 s, 6 shows
        /// 1/60 s, and 0x15 shows 1/10000 s. A value outside 0 to 0x15 is still sent but leaves the
        /// label unchanged.
        /// </summary>
        private void Sl_Shutter_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Convert.ToByte(Sl_Shutter.Value));
                }
                switch (Convert.ToByte(Sl_Shutter.Value))
                {
                    case 0x00: L_Shutter.Content = "1/1 s"; break;
                    case 0x01: L_Shutter.Content = "1/2 s"; break;
                    case 0x02: L_Shutter.Content = "1/4 s"; break;
                    case 0x03: L_Shutter.Content = "1/8 s"; break;
                    case 0x04: L_Shutter.Content = "1/15 s"; break;
                    case 0x05: L_Shutter.Content = "1/30 s"; break;
                    case 0x06: L_Shutter.Content = "1/60 s"; break;
                    case 0x07: L_Shutter.Content = "1/90 s"; break;
                    case 0x08: L_Shutter.Content = "1/100 s"; break;
                    case 0x09: L_Shutter.Content = "1/125 s"; break;
                    case 0x0a: L_Shutter.Content = "1/180 s"; break;
                    case 0x0b: L_Shutter.Content = "1/250 s"; break;
                    case 0x0c: L_Shutter.Content = "1/350 s"; break;
                    case 0x0d: L_Shutter.Content = "1/500 s"; break;
                    case 0x0e: L_Shutter.Content = "1/725 s"; break;
                    case 0x0f: L_Shutter.Content = "1/1000 s"; break;
                    case 0x10: L_Shutter.Content = "1/1500 s"; break;
                    case 0x11: L_Shutter.Content = "1/2000 s"; break;
                    case 0x12: L_Shutter.Content = "1/3000 s"; break;
                    case 0x13: L_Shutter.Content = "1/4000 s"; break;
                    case 0x14: L_Shutter.Content = "1/6000 s"; break;
                    case 0x15: L_Shutter.Content = "1/10000 s"; break;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as the shutter. 0 shows CLOSE, and each higher step shows a
        /// wider aperture, from F28 at 1 to F1.8 at 0x11. Any other value keeps the old label.
        /// </summary>
        private void Sl_Iris_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_IrisPosition, Convert.ToByte(Sl_Iris.Value));
                }
                switch (Convert.ToByte(Sl_Iris.Value))
                {
                    case 0x00: L_Iris.Content = "CLOSE"; break;
                    case 0x01: L_Iris.Content = "F28"; break;
                    case 0x02: L_Iris.Content = "F22"; break;
                    case 0x03: L_Iris.Content = "F19"; break;
                    case 0x04: L_Iris.Content = "F16"; break;
                    case 0x05: L_Iris.Content = "F14"; break;
                    case 0x06: L_Iris.Content = "F11"; break;
                    case 0x07: L_Iris.Content = "F9.6"; break;
                    case 0x08: L_Iris.Content = "F8.0"; break;
                    case 0x09: L_Iris.Content = "F6.8"; break;
                    case 0x0a: L_Iris.Content = "F5.6"; break;
                    case 0x0b: L_Iris.Content = "F4.8"; break;
                    case 0x0c: L_Iris.Content = "F4.0"; break;
                    case 0x0d: L_Iris.Content = "F3.4"; break;
                    case 0x0e: L_Iris.Content = "F2.8"; break;
                    case 0x0f: L_Iris.Content = "F2.4"; break;
                    case 0x10: L_Iris.Content = "F2.0"; break;
                    case 0x11: L_Iris.Content = "F1.8"; break;

                }
            }
        }

        /// <summary>
        /// Brightness has no table; its label is the sent byte in two hex digits, so 31 shows as
        /// 1F.
        /// </summary>
        private void Sl_Bright_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_BrightPosition, Convert.ToByte(Sl_Bright.Value));
                }
                L_Bright.Content = Convert.ToByte(Sl_Bright.Value).ToString("X2");
            }
        }

        /// <summary>
        /// In the gain table, 0 is -3 dB and 1 is 0 dB, and each further step adds 2 dB. A value n
        /// from 1 to 0x0F therefore shows 2(n-1) dB; for example, 0x0F shows +28 dB. Values above
        /// 0x0F keep the old label.
        /// </summary>
        private void Sl_Gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {

                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_GainPosition, Convert.ToByte(Sl_Gain.Value));
                }
                switch (Convert.ToByte(Sl_Gain.Value))
                {
                    case 0x00: L_Gain.Content = "-3 dB"; break;
                    case 0x01: L_Gain.Content = "0 dB"; break;
                    case 0x02: L_Gain.Content = "+2 dB"; break;
                    case 0x03: L_Gain.Content = "+4 dB"; break;
                    case 0x04: L_Gain.Content = "+6 dB"; break;
                    case 0x05: L_Gain.Content = "+8 dB"; break;
                    case 0x06: L_Gain.Content = "+10 dB"; break;
                    case 0x07: L_Gain.Content = "+12 dB"; break;
                    case 0x08: L_Gain.Content = "+14 dB"; break;
                    case 0x09: L_Gain.Content = "+16 dB"; break;
                    case 0x0a: L_Gain.Content = "+18 dB"; break;
                    case 0x0b: L_Gain.Content = "+20 dB"; break;
                    case 0x0c: L_Gain.Content = "+22 dB"; break;
                    case 0x0d: L_Gain.Content = "+24 dB"; break;
                    case 0x0e: L_Gain.Content = "+26 dB"; break;
                    case 0x0f: L_Gain.Content = "+28 dB"; break;
                }
            }
        }

        /// <summary>
        /// The flag is sent first, then the compensation slider is enabled. The slider is enabled
        /// even during a refresh, so it tracks the box shown.
        /// </summary>
        private void cB_ExpComp_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_ExposureComp, 1);
                }

                Sl_ExpComp.IsEnabled = true;
            }
        }

        private void cB_ExpComp_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_ExposureComp, 0);
                }
                Sl_ExpComp.IsEnabled = false;
            }
        }

        /// <summary>
        /// A value n from 0 to 0x0E is labelled (n - 7) x 1.5 dB. So 7 shows 0 dB, 0 shows -10.5 dB
        /// and 0x0E shows 10.5 dB; other values keep the old label.
        /// </summary>
        private void Sl_ExpComp_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_ExposureCompPosition, Convert.ToByte(Sl_ExpComp.Value));
                }
                switch (Convert.ToByte(Sl_ExpComp.Value))
                {
                    case 0x00: L_ExpComp.Content = "-10.5 dB"; break;
                    case 0x01: L_ExpComp.Content = "-9 dB"; break;
                    case 0x02: L_ExpComp.Content = "-7.5 dB"; break;
                    case 0x03: L_ExpComp.Content = "-6 dB"; break;
                    case 0x04: L_ExpComp.Content = "-4.5 dB"; break;
                    case 0x05: L_ExpComp.Content = "-3 dB"; break;
                    case 0x06: L_ExpComp.Content = "-1.5 dB"; break;
                    case 0x07: L_ExpComp.Content = "0 dB"; break;
                    case 0x08: L_ExpComp.Content = "1.5 dB"; break;
                    case 0x09: L_ExpComp.Content = "3 dB"; break;
                    case 0x0a: L_ExpComp.Content = "4.5 dB"; break;
                    case 0x0b: L_ExpComp.Content = "6 dB"; break;
                    case 0x0c: L_ExpComp.Content = "7.5 dB"; break;
                    case 0x0d: L_ExpComp.Content = "9 dB"; break;
                    case 0x0e: L_ExpComp.Content = "10.5 dB"; break;
                }
            }
        }

        /// <summary>
        /// All nine white-balance buttons share this handler. It disables the blue and red gain
        /// sliders, then sends the code of each checked button, 0 to 8. Only Manual, code 5,
        /// enables the two sliders again.
        /// </summary>
        private void RB_WB_Mode_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                Sl_BGain.IsEnabled = false;
                Sl_RGain.IsEnabled = false;
                if (RB_WB_Auto.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_WhiteBalanceMode, 0); }
                }
                if (RB_WB_Indoor.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_WhiteBalanceMode, 1); }
                }
                if (RB_WB_Outdoor.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_WhiteBalanceMode, 2); }
                }
                if (RB_WB_One_Push.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_WhiteBalanceMode, 3); }
                }
                if (RB_WB_ATW.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_WhiteBalanceMode, 4); }
                }
                if (RB_WB_Manual.IsChecked == true)
                {
                    Sl_BGain.IsEnabled = true;
                    Sl_RGain.IsEnabled = true;
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_WhiteBalanceMode, 5); }
                }
                if (RB_WB_Outdoor_Auto.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_WhiteBalanceMode, 6); }
                }
                if (RB_WB_SodiumLamp_Auto.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_WhiteBalanceMode, 7); }
                }
                if (RB_WB_SodiumLamp.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_WhiteBalanceMode, 8); }
                }

            }
        }

        /// <summary>
        /// Red gain is sent as a rounded byte and shown as two hex digits; blue gain below works
        /// the same way.
        /// </summary>
        private void Sl_RGain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_RGainPosition, Convert.ToByte(Sl_RGain.Value));
                }
                L_RGain.Content = Convert.ToByte(Sl_RGain.Value).ToString("X2");
            }
        }

        private void Sl_BGain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_BGainPosition, Convert.ToByte(Sl_BGain.Value));
                }
                L_BGain.Content = Convert.ToByte(Sl_BGain.Value).ToString("X2");
            }
        }

        /// <summary>
        /// The on/off options from here to the picture effect handler send 1 when checked and 0
        /// when unchecked. They act only after load and outside a refresh, and change nothing else
        /// in the window.
        /// </summary>
        private void cB_SlowShutter_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_SlowShutter, 1);
            }
        }

        private void cB_SlowShutter_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_SlowShutter, 0);
            }
        }

                private void cB_BackLight_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Backlight, 1);
            }
        }

        private void cB_BackLight_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Backlight, 0);
            }
        }

        private void cB_SpotAE_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_SpotAE, 1);
            }
        }

        private void cB_SpotAE_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_SpotAE, 0);
            }
        }

        private void cB_Spiegeln_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Spiegeln, 1);
            }
        }

        private void cB_Spiegeln_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Spiegeln, 0);
            }
        }

        private void cB_Kopfstellen_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Kopfstellen, 1);
            }
        }

        private void cB_Kopfstellen_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Kopfstellen, 0);
            }
        }

        private void cB_Freeze_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_FreezeMode, 1);
            }
        }

        private void cB_Freeze_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true && noChange == false)
            {
                MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_FreezeMode, 0);
            }
        }

        /// <summary>
        /// Sends picture effect 0, 2 or 4 for each checked button. ShowCamSettings reads the same
        /// codes back, and they are the codes stored in profiles.
        /// </summary>
        private void RB_PE_Checked(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                if (RB_PE_Off.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_PictureEffect, 0); }
                }
                if (RB_PE_Neg_Art.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_PictureEffect, 2); }
                }
                if (RB_PE_BW.IsChecked == true)
                {
                    if (noChange == false) { MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_PictureEffect, 4); }
                }
            }
        }

        /// <summary>
        /// The aperture slider sends CC_Schaerfe, and the color gain and hue sliders send
        /// CC_Farbverstaerkung and CC_Saettigung. Each label shows the sent byte as two hex digits.
        /// </summary>
        private void Sl_Aperture_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Convert.ToByte(Sl_Aperture.Value));
                }
                L_Aperture.Content = Convert.ToByte(Sl_Aperture.Value).ToString("X2");
            }

        }

        private void Sl_ColorGain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Convert.ToByte(Sl_ColorGain.Value));
                }
                L_ColorGain.Content = Convert.ToByte(Sl_ColorGain.Value).ToString("X2");
            }
        }

        private void Sl_ColorHue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.initDone == true)
            {
                if (noChange == false)
                {
                    MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Convert.ToByte(Sl_ColorHue.Value));
                }
                L_ColorHue.Content = Convert.ToByte(Sl_ColorHue.Value).ToString("X2");
            }
        }

        /// <summary>
        /// Does nothing before load or when nothing is selected. Choosing Neu unlocks manual entry.
        /// Choosing any other type locks manual entry and, unless a refresh is showing it, writes
        /// the type through the grabber, cast by number. In both cases the text box then shows the
        /// selected value as four hex digits, so Neu shows 0000.
        /// </summary>
        private void CB_CamID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.initDone == true && CB_CamID.SelectedValue != null)
            {
                if ((WE_CamType)CB_CamID.SelectedValue == WE_CamType.Neu)
                {
                    TB_CamID.IsEnabled = true;
                    BT_CamID.IsEnabled = true;
                }
                else
                {
                    if (noChange == false)
                    {
                        MyGrabber.WriteCamID((Tellevio.Vision6Grabber.eCamType)CB_CamID.SelectedValue);
                        
                    }
                    TB_CamID.IsEnabled= false;
                    BT_CamID.IsEnabled = false;
                }

                TB_CamID.Text = ((int)CB_CamID.SelectedValue).ToString("X4");

            }
        }

        private void BT_CamID_Click(object sender, RoutedEventArgs e)
        {
            if (this.initDone == true)
            {
                UInt16 wert = 0;
                // The ID is read as hex, as the box shows it. Text that is not a hex number from 0
                // to FFFF writes nothing and shows no message.
                if (UInt16.TryParse(TB_CamID.Text, System.Globalization.NumberStyles.HexNumber, null, out wert))
                {
                    // The typed number is written as it is, so an ID that has no entry in the list
                    // can still be set.
                    MyGrabber.WriteCamID(wert);
                }
            }
        }

        /// <summary>
        /// Asks for a .cp6 file and reads it as XML into a new profile object. The fields are
        /// copied into MyCamSettings only after the file has been read. A file that fails to open
        /// or parse therefore leaves the shown settings as they were and only shows the exception.
        /// </summary>
        private void BT_loadProfil_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog openProfilDialog = new Microsoft.Win32.OpenFileDialog();

                openProfilDialog.DefaultExt = ".cp6";
                openProfilDialog.Filter = "Vision6 Kameraprofil (.cp6)|*.cp6";
                openProfilDialog.InitialDirectory = @"\\profiles.example\Service\Kameraprofile\Vision6";

                Nullable<bool> result = openProfilDialog.ShowDialog();

                // ShowDialog returns true only when the user confirms a file; a cancelled dialog
                // does nothing.
                if (result == true)
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Tellevio_CamProfil));

                    using System.IO.Stream stream = new System.IO.FileStream(openProfilDialog.FileName, System.IO.FileMode.Open);

                    CamProfil = (Tellevio_CamProfil)serializer.Deserialize(stream);
                    stream.Close();

                    // Each profile field is copied into the settings record; the profile's
                    // DigiZoomMode goes into DigitalZoomMode. ROM version and model type are not
                    // in this copy, so their labels keep the values last read from the camera.
                    MyCamSettings.AperturePosition = CamProfil.AperturePosition;
                    MyCamSettings.AutoFocus = CamProfil.AutoFocus;
                    MyCamSettings.AutoFocusMode = CamProfil.AutoFocusMode;
                    MyCamSettings.AutoFocusSensitivity = CamProfil.AutoFocusSensitivity;
                    MyCamSettings.Backlight = CamProfil.Backlight;
                    MyCamSettings.BGainPosition = CamProfil.BGainPosition;
                    MyCamSettings.BrightPosition = CamProfil.BrightPosition;
                    MyCamSettings.CamID = CamProfil.CamID;
                    MyCamSettings.ColorGain = CamProfil.ColorGain;
                    MyCamSettings.ColorHue = CamProfil.ColorHue;
                    MyCamSettings.DigitalZoom = CamProfil.DigitalZoom;
                    MyCamSettings.DigitalZoomMode = CamProfil.DigiZoomMode;
                    MyCamSettings.ExposureComp = CamProfil.ExposureComp;
                    MyCamSettings.ExposureCompPosition = CamProfil.ExposureCompPosition;
                    MyCamSettings.ExposureMode = CamProfil.ExposureMode;
                    MyCamSettings.FocusNearLimit = CamProfil.FocusNearLimit;
                    MyCamSettings.FocusPosition = CamProfil.FocusPosition;
                    MyCamSettings.FreezeMode = CamProfil.FreezeMode;
                    MyCamSettings.GainPosition = CamProfil.GainPosition;
                    MyCamSettings.IrisPosition = CamProfil.IrisPosition;
                    MyCamSettings.Kopfstellen = CamProfil.Kopfstellen;
                    MyCamSettings.PictureEffect = CamProfil.PictureEffect;
                    MyCamSettings.RGainPosition = CamProfil.RGainPosition;
                    MyCamSettings.ShutterPosition = CamProfil.ShutterPosition;
                    MyCamSettings.SlowShutter = CamProfil.SlowShutter;
                    MyCamSettings.Spiegeln = CamProfil.Spiegeln;
                    MyCamSettings.SpotAE = CamProfil.SpotAE;
                    MyCamSettings.WhiteBalanceMode = CamProfil.WhiteBalanceMode;
                    MyCamSettings.ZoomPosition = CamProfil.ZoomPosition;

                    // noChange is false here, so showing the profile also applies it to the
                    // camera. Each control that changes runs its handler and sends its command,
                    // and a changed camera type writes the ID. Controls already at the profile's
                    // value send nothing, and MyCamSettings is not read again afterwards.
                    ShowCamSettings();
                }
            }
            catch (Exception ex)
            {
                // ex.ToString includes the exception type, message and stack trace.
                MessageBox.Show(ex.ToString(), "Kamera Profil konnte nicht gladen werden", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Builds the profile from the controls as they are now, not from MyCamSettings, and writes
        /// it as XML to the chosen file. Any exception is shown in a message box, and nothing else
        /// happens.
        /// </summary>
        private void BT_saveProfil_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog saveProfilDialog = new Microsoft.Win32.SaveFileDialog();

                saveProfilDialog.DefaultExt = ".cp6";
                saveProfilDialog.Filter = "Vision6 Kameraprofil (.cp6)|*.cp6";
                saveProfilDialog.InitialDirectory = @"\\profiles.example\Service\Kameraprofile\Vision6";

                Nullable<bool> result = saveProfilDialog.ShowDialog();

                if (result == true)
                {
                    // Slider values pass through Convert.ToByte or Convert.ToUInt16, which round
                    // them to the nearest whole number before storing.
                    CamProfil.AperturePosition = Convert.ToByte(Sl_Aperture.Value);
                    CamProfil.AutoFocus = cB_AutoFocus.IsChecked.Value;
                    UInt16 typedCamID = 0;
                    // Each mode group is stored as the code of its checked button, the same codes
                    // the handlers send. If no button in a group is checked, the field keeps the
                    // value the profile object already held.
                    if (RB_AF_Normal.IsChecked.Value == true) { CamProfil.AutoFocusMode = 0; }
                    if (RB_AF_Interval.IsChecked.Value == true) { CamProfil.AutoFocusMode = 1; }
                    if (RB_AF_ZoomTrigger.IsChecked.Value == true) { CamProfil.AutoFocusMode = 2; }
                    // Stored as a flag: true when Normal is checked, which is how ShowCamSettings
                    // reads it back.
                    CamProfil.AutoFocusSensitivity = RB_AFS_Normal.IsChecked.Value;
                    CamProfil.Backlight = cB_BackLight.IsChecked.Value;
                    CamProfil.BGainPosition = Convert.ToByte(Sl_BGain.Value);
                    CamProfil.BrightPosition = Convert.ToByte(Sl_Bright.Value);

                    // For Neu the typed ID is saved. If it does not parse as hex, the earlier
                    // CamID stays in the profile.
                    if ((WE_CamType)CB_CamID.SelectedValue == WE_CamType.Neu)
                    {
                        if (UInt16.TryParse(TB_CamID.Text, System.Globalization.NumberStyles.HexNumber, null, out typedCamID))
                        {
                            CamProfil.CamID = typedCamID;
                        }
                    }
                    else
                    {
                        // Convert.ToUInt16 takes the numeric value of the boxed enum item.
                        CamProfil.CamID = Convert.ToUInt16(CB_CamID.SelectedValue);
                    }

                    CamProfil.ColorGain = Convert.ToByte(Sl_ColorGain.Value);
                    CamProfil.ColorHue = Convert.ToByte(Sl_ColorHue.Value);
                    CamProfil.DigitalZoom = cB_DigitalZoom.IsChecked.Value;
                    // true when Combined is checked, matching the 1 RB_DZ_Mode_Checked sends for
                    // that mode.
                    CamProfil.DigiZoomMode = RB_DZ_Combine.IsChecked.Value;
                    CamProfil.ExposureComp = cB_ExpComp.IsChecked.Value;
                    CamProfil.ExposureCompPosition = Convert.ToByte(Sl_ExpComp.Value);
                    // The exposure codes match those of RB_AE_Mode_Checked. A profile loaded with
                    // code 12 shows no exposure button, so saving it writes 12 again from the
                    // loaded profile object.
                    if (RB_AE_FullAuto.IsChecked.Value == true) { CamProfil.ExposureMode = 0; }
                    if (RB_AE_Manual.IsChecked.Value == true) { CamProfil.ExposureMode = 3; }
                    if (RB_AE_Shutter.IsChecked.Value == true) { CamProfil.ExposureMode = 10; }
                    if (RB_AE_Iris.IsChecked.Value == true) { CamProfil.ExposureMode = 11; }
                    if (RB_AE_Bright.IsChecked.Value == true) { CamProfil.ExposureMode = 13; }
                    CamProfil.FocusNearLimit = Convert.ToUInt16(Sl_FocusNearLimit.Value);
                    CamProfil.FocusPosition = Convert.ToUInt16(Sl_Focus.Value);
                    CamProfil.FreezeMode = cB_Freeze.IsChecked.Value;
                    CamProfil.GainPosition = Convert.ToByte(Sl_Gain.Value);
                    CamProfil.IrisPosition = Convert.ToByte(Sl_Iris.Value);
                    CamProfil.Kopfstellen = cB_Kopfstellen.IsChecked.Value;
                    if (RB_PE_Off.IsChecked.Value == true) { CamProfil.PictureEffect = 0; }
                    if (RB_PE_Neg_Art.IsChecked.Value == true) { CamProfil.PictureEffect = 2; }
                    if (RB_PE_BW.IsChecked.Value == true) { CamProfil.PictureEffect = 4; }
                    CamProfil.RGainPosition = Convert.ToByte(Sl_RGain.Value);
                    CamProfil.ShutterPosition = Convert.ToByte(Sl_Shutter.Value);
                    CamProfil.SlowShutter = cB_SlowShutter.IsChecked.Value;
                    CamProfil.Spiegeln = cB_Spiegeln.IsChecked.Value;
                    CamProfil.SpotAE = cB_SpotAE.IsChecked.Value;
                    if (RB_WB_Auto.IsChecked.Value == true) { CamProfil.WhiteBalanceMode = 0; }
                    if (RB_WB_Indoor.IsChecked.Value == true) { CamProfil.WhiteBalanceMode = 1; }
                    if (RB_WB_Outdoor.IsChecked.Value == true) { CamProfil.WhiteBalanceMode = 2; }
                    if (RB_WB_One_Push.IsChecked.Value == true) { CamProfil.WhiteBalanceMode = 3; }
                    if (RB_WB_ATW.IsChecked.Value == true) { CamProfil.WhiteBalanceMode = 4; }
                    if (RB_WB_Manual.IsChecked.Value == true) { CamProfil.WhiteBalanceMode = 5; }
                    if (RB_WB_Outdoor_Auto.IsChecked.Value == true) { CamProfil.WhiteBalanceMode = 6; }
                    if (RB_WB_SodiumLamp_Auto.IsChecked.Value == true) { CamProfil.WhiteBalanceMode = 7; }
                    if (RB_WB_SodiumLamp.IsChecked.Value == true) { CamProfil.WhiteBalanceMode = 8; }
                    // Stored as ushort; with digital zoom on, the position can reach 31424, which
                    // still fits.
                    CamProfil.ZoomPosition = Convert.ToUInt16(Sl_Zoom.Value);


                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Tellevio_CamProfil));

                    // This StreamWriter creates the file, or overwrites an existing file with the
                    // same name.
                    System.IO.TextWriter writer = new System.IO.StreamWriter(saveProfilDialog.FileName);

                    serializer.Serialize(writer, CamProfil);
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Kamera Profil konnte nicht gladen werden", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Sends CC_SetCamFlash with parameter 0. Unlike the control handlers, it checks neither
        /// initDone nor noChange.
        /// </summary>
        private void BT_SetCamFlash_Click(object sender, RoutedEventArgs e)
        {
            MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_SetCamFlash, 0);
        }

        /// <summary>
        /// Sends CC_GetCamFlash with parameter 0, then reads the settings again so the window shows
        /// what the grabber reports after that command.
        /// </summary>
        private void BT_GetCamFlash_Click(object sender, RoutedEventArgs e)
        {
            MyGrabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_GetCamFlash, 0);
            Refresh_Click(sender, e);
        }

    }
}
