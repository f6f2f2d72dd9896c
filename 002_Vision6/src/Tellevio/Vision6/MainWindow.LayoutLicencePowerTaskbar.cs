/*
 * Adapts the MainWindow partial class's expert tab control between a large and a compact fixed
 * layout according to the window size. It also derives licence and activation codes from the C:
 * volume serial number, closes the window on suspend or a nearly empty battery, and reports where
 * the Windows taskbar is docked and how thick it is. The licence code and the activation check
 * share one serial step: read the serial through ActivateCam.GetVolumeInformation, shift it right
 * by three bits, then hash it through ActivateCam.getMd5Hash. The power handler and the battery
 * tick share BatteryCharge_Timer: the handler restarts it on low charge and stops it on mains
 * power, and each tick stops it once mains power is back. GetTaskBarLocation feeds getTaskBarSize,
 * which measures the gap between the primary screen and the work area on the matching axis.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging; 
using System.Text;
using System.Timers;
using System.Security.Cryptography;
using System.Security.Principal;

using Tellevio.Update;
using Tellevio.Message;
using Tellevio.Vision6;


namespace Tellevio.Vision6
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, ITellevioUpdateable, ITellevioMessage 
    {                   
           

    /// <summary>
    /// Switches the sized elements on TC_ExpertControl's tabs between two hard-coded layouts, so a
    /// control added to these tabs needs values in both branches or it keeps whichever size was set
    /// last. ShowSliderforCam runs before any size changes. Sizes, margins and fonts are absolute
    /// values, not scaled, so the numbers within a branch are coordinated by hand: a label's value
    /// readout starts where its slider ends, e.g. left margin 10 plus width 510 puts the readout at
    /// 520.
    /// </summary>
    private void ResizeTCExpertControl()
        {
            ShowSliderforCam();

            // The close tab shows only when the window is small in both directions, with
            // ActualWidth at most 500 and ActualHeight at most 450. For example, 480 x 400 shows
            // it, while 480 x 460 or 520 x 400 hides it. Hidden still reserves the tab's layout
            // space, unlike Collapsed.
            if ((ActualWidth <= 500) && (ActualHeight <= 450)) {  TbI_Close.Visibility = Visibility.Visible; }
            else { TbI_Close.Visibility = Visibility.Hidden; }

            // Both comparisons are strict and both must hold: 800 x 700 picks the large layout,
            // while 800 x 650 or 780 x 700 falls to the compact branch.
            if ((ActualHeight > 650) && (ActualWidth > 780))
            {
                // The 770 x 625 control stays just under the 780 x 650 thresholds that select this
                // branch.
                TC_ExpertControl.Width = 770;
                TC_ExpertControl.Height = 625;

                CM_KameraTeilung.FontSize = 25;
                // UpdateLayout forces an immediate measure and arrange pass, so the menu's new
                // font size is applied now rather than on the next queued layout pass.
                CM_KameraTeilung.UpdateLayout();

                CM_SplittScreen.FontSize = 25;
                CM_SplittScreen.UpdateLayout();

                TbI_Picture.Height = 40;
                TbI_Picture.FontSize = 25;
                Sl_Helligkeit.Height = 35;
                Sl_Helligkeit.Width = 510;
                Sl_Helligkeit.Margin = new Thickness(10, 40, 0, 0);
                L_Helligkeit_value.Margin = new Thickness(520, 28, 0, 0);
                // Margins are Thickness(left, top, right, bottom), and each tab stacks its
                // controls by top margin: contrast label at 75, slider at 115, and readout at 103,
                // which places the readout 12 above the slider top.
                L_Kontrast.Margin = new Thickness(10, 75, 0, 0);
                Sl_Kontrast.Height = 35;
                Sl_Kontrast.Width = 510;
                Sl_Kontrast.Margin = new Thickness(10, 115, 0, 0);
                L_Kontrast_value.Margin = new Thickness(520, 103, 0, 0);
                GB_Rotation.Height = 120;
                GB_Rotation.Width = 550;
                GB_Rotation.Margin = new Thickness(0, 150, 0, 0);
                // The GridLength values are absolute widths for the two rotation columns, 220 +
                // 300 = 520 inside the 550-wide group box.
                GB_Rotation_Column1.Width = new System.Windows.GridLength(220);
                GB_Rotation_Column2.Width = new System.Windows.GridLength(300);
                ChB_Grayscale_Available.Margin = new Thickness(10, 280, 0, 0);
                Chb_Grayscale.Margin = new Thickness(25, 315, 0, 0);
                GB_SaveImage.Height = 250;
                GB_SaveImage.Width = 570;
                TB_Save_Image_Filename.Height = 40;
                TB_Save_Image_Filename.Width = 500;
                TB_Save_Image_Filename.Margin = new Thickness(5, 40, 0, 0);
                BT_Save_Image_Filename.Height = 40;
                BT_Save_Image_Filename.Width = 40;
                BT_Save_Image_Filename.Margin = new Thickness(510, 40, 0, 0);
                ChB_CamSound.Margin = new Thickness(10, 85, 0, 0);
                GB_ImageFormat.Height = 85;
                GB_ImageFormat.Width = 400;
                GB_ImageFormat_Grid.Width = 380;
                // Bild - Stab
                TbI_Picture_stabilizer.Height = 40;
                TbI_Picture_stabilizer.FontSize = 25;

                L_Abweichung.Margin = new Thickness(10, 50, 0, 0);
                Sl_Abweichung.Height = 35;
                Sl_Abweichung.Width = 510;
                Sl_Abweichung.Margin = new Thickness(10, 100, 0, 0);
                L_Abweichung_value.Margin = new Thickness(520, 88, 0, 0);

                L_Toleranz.Margin = new Thickness(10, 150, 0, 0);
                Sl_Toleranz.Height = 35;
                Sl_Toleranz.Width = 510;
                Sl_Toleranz.Margin = new Thickness(10, 200, 0, 0);
                L_Toleranz_value.Margin = new Thickness(520, 188, 0, 0);
                // PseudoColor
                TbI_PsuedoColor.Height = 40;
                TbI_PsuedoColor.FontSize = 25;

                // The box starts at top 40 and is 280 high, so its bottom at 320 sits just above
                // the threshold label at 325.
                GB_PseudoColor.Height = 280;
                GB_PseudoColor.Width = 500;
                GB_PseudoColor.Margin = new Thickness(10, 40, 0, 0);

                L_Schwelle.Margin = new Thickness(10, 325, 0, 0);
                Sl_Schwelle.Height = 35;
                Sl_Schwelle.Width = 510;
                Sl_Schwelle.Margin = new Thickness(10, 360, 0, 0);
                L_Schwelle_value.Margin = new Thickness(520, 349, 0, 0);

                L_Breite.Margin = new Thickness(10, 400, 0, 0);
                Sl_Breite.Height = 35;
                Sl_Breite.Width = 510;
                Sl_Breite.Margin = new Thickness(10, 440, 0, 0);
                L_Breite_value.Margin = new Thickness(520, 428, 0, 0);

                ChB_Korrektur.Margin = new Thickness(10, 480, 0, 0);
                // Kamera
                TbI_Camera.Height = 40;
                TbI_Camera.FontSize = 25;

                L_Belichtungszeit.Margin = new Thickness(10, 45, 0, 0);
                Sl_Belichtungszeit.Height = 35;
                Sl_Belichtungszeit.Width = 510;
                Sl_Belichtungszeit.Margin = new Thickness(10, 85, 0, 0);
                L_Belichtungszeit_value.Margin = new Thickness(520, 73, 0, 0);

                L_Schaerfe.Margin = new Thickness(10, 120, 0, 0);
                Sl_Schaerfe.Height = 35;
                Sl_Schaerfe.Width = 510;
                Sl_Schaerfe.Margin = new Thickness(10, 160, 0, 0);
                L_Schaerfe_value.Margin = new Thickness(520, 148, 0, 0);

                L_Saettigung.Margin = new Thickness(10, 190, 0, 0);
                Sl_Saettigung.Height = 35;
                Sl_Saettigung.Width = 510;
                Sl_Saettigung.Margin = new Thickness(10, 230, 0, 0);
                L_Saettigung_value.Margin = new Thickness(520, 218, 0, 0);

                L_Farbverstaerkung.Margin = new Thickness(10, 270, 0, 0);
                Sl_Farbverstaerkung.Height = 35;
                Sl_Farbverstaerkung.Width = 510;
                Sl_Farbverstaerkung.Margin = new Thickness(10, 310, 0, 0);
                L_Farbverstaerkung_value.Margin = new Thickness(520, 298, 0, 0);
                GB_ChangeCam.Height = 120;
                GB_ChangeCam.Width = 400;
                GB_ChangeCam_Grid.Width = 380;
                // These three camera-tab controls are offset by their bottom margin rather than
                // their top, stacking upward from the tab's lower edge: PAL box at 10,
                // high-resolution checkbox at 90 and camera box at 125.
                GB_ChangeCam.Margin = new Thickness(10, 0, 0, 125);

                ChB_HighResMode.Margin = new Thickness(10, 0, 0, 90);

                GB_PAL_Mode.Height = 85;
                GB_PAL_Mode.Width = 400;
                GB_PAL_Mode.Margin = new Thickness(10, 0, 0, 10);

                RB_PAL_Mode_PAL.Margin = new Thickness(10, 5, 10, 5);
                RB_PAL_Mode_NTSC.Margin = new Thickness(10, 5, 10, 5);
                // Options
                TbI_Options.Height = 40;
                TbI_Options.FontSize = 25;

                L_Opacity.Margin = new Thickness(10, 2, 0, 0);
                Sl_Opacity.Height = 35;
                Sl_Opacity.Width = 510;
                Sl_Opacity.Margin = new Thickness(10, 40, 0, 0);
                L_Opacity_value.Margin = new Thickness(520, 28, 0, 0);

                L_Size.Margin = new Thickness(10, 80, 0, 0);
                Sl_Size.Height = 35;
                Sl_Size.Width = 510;
                Sl_Size.Margin = new Thickness(10, 120, 0, 0);
                L_Size_value.Margin = new Thickness(520, 108, 0, 0);

                L_Profiles.Margin = new Thickness(10, 160, 0, 0);
                Sl_Profiles.Height = 35;
                Sl_Profiles.Width = 510;
                Sl_Profiles.Margin = new Thickness(10, 200, 0, 0);
                L_Profiles_value.Margin = new Thickness(520, 188, 0, 0);

                GB_AF_PrimFkt.Height = 90;
                GB_AF_PrimFkt.Width = 548;
                GB_AF_PrimFkt.Margin = new Thickness(10, 240, 0, 0);
                GB_12_PrimFkt.Height = 90;
                GB_12_PrimFkt.Width = 548;
                GB_12_PrimFkt.Margin = new Thickness(10, 340, 0, 0);

                ChB_RightClickZoom.Margin = new Thickness(10, 440, 0, 0);
                ChB_RightClickZoom.FontSize = 25;
                ChB_PowerManagement.Margin = new Thickness(10, 480, 0, 0);

                ChB_TabletModus.Margin = new Thickness(10, 520, 0, 0);
                // Hotkeys
                TbI_Hotkeys.Height = 40;
                TbI_Hotkeys.FontSize = 25;

                DG_Hotkeys.Height = 540;
                DG_Hotkeys.Width = 595;
                DG_Hotkeys.FontSize = 22;

                // The four hotkey column widths add up to 590 and fit inside the 595-wide grid.
                // The compact branch does the same, with 145 + 60 + 50 + 40 = 295 inside 313.
                DGC_Hotkeys_name.Width = 270;
                DGC_Hotkeys_mod.Width = 120;
                DGC_Hotkeys_key.Width = 110;
                DGC_Hotkeys_aktiv.Width = 90;

                BT_SaveHotkeys.Height = 40;
                BT_SaveHotkeys.Width = 140;

                TB_Hotkey.Height = 70;
                TB_Hotkey.Width = 435;
                // CamTeilung
                TbI_KameraTeilung.Height = 40;
                TbI_KameraTeilung.FontSize = 25;

                GB_PIP_Pos.Width = 420;
                GB_PIP_Pos.Height = 120;

                GB_PIP_Size.Width = 420;
                GB_PIP_Size.Height = 150;
                GB_PIP_Size.Margin = new Thickness(10, 140, 0, 0);
                // Service
                TbI_Service.Height = 40;
                TbI_Service.FontSize = 25;
                // Log
                TbI_Log.Height = 40;
                TbI_Log.FontSize = 25;

                ListView.Width = 585;
                ListView.Height = 600;
                ListView.FontSize = 15;
                // Info
                TbI_Info.Height = 40;
                TbI_Info.FontSize = 25;

                I_Logo.Width = 400;
                I_Logo.Height = 120;
                
                I_Vision6.Width = 200;
                I_Vision6.Height = 200;
                I_Vision6.Margin = new Thickness(0, 50, 10, 0);

                L_Vision6.FontSize = 32;
                L_Vision6.Margin = new Thickness(10, 150, 0, 0);

                L_Version.Margin = new Thickness(10, 200, 0, 0);
                L_Version_value.Margin = new Thickness(115, 200, 0, 0);

                L_Web.Margin = new Thickness(10, 255, 0, 0);
                L_Homepage.Margin = new Thickness(135, 255, 0, 0);

                L_Mail.Width = 130;
                L_Mail.Margin = new Thickness(10, 295, 0, 0);

                L_Phone.Width = 130;
                L_Phone.Margin = new Thickness(10, 335, 0, 0);

                L_MailTo.Margin = new Thickness(135, 295, 0, 0);
                L_Phonenummer.Margin = new Thickness(135, 335, 0, 0);

                TB_Copy.Width = 580;
                TB_Copy.Height = 40;
                TB_Copy.Margin = new Thickness(10, 380, 0, 0);
                TB_Copy.FontSize = 23;

                // Like the camera-tab boxes, these buttons are offset by bottom margin, so the
                // activation button at 100 sits above the update button at 50.
                BT_ActivateMK1.Width = 400;
                BT_ActivateMK1.Height = 40;
                BT_ActivateMK1.Margin = new Thickness(10, 0, 10, 100);

                BT_SearchUpdates.Width = 350;
                BT_SearchUpdates.Height = 40;
                BT_SearchUpdates.Margin = new Thickness(10, 0, 0, 50);

                BT_FactoryReset.Width = 350;
                BT_FactoryReset.Height = 40;

                BT_Help.Width = 140;
                BT_Help.Height = 90;

                TbI_Close.Height = 40;
                TbI_Close.FontSize = 25;
            }
            else
            {
                // The compact layout uses roughly half to three fifths of the large values, e.g.
                // slider width 267 against 510 and tab font 15 against 25.
                TC_ExpertControl.Width = 427;
                TC_ExpertControl.Height = 350;
                CM_KameraTeilung.FontSize = 15;
                CM_KameraTeilung.UpdateLayout();

                CM_SplittScreen.FontSize = 15;
                CM_SplittScreen.UpdateLayout();

                TbI_Picture.Height = 25;
                TbI_Picture.FontSize = 15;
                Sl_Helligkeit.Height = 22;
                Sl_Helligkeit.Width = 267;
                Sl_Helligkeit.Margin = new Thickness(10, 25, 0, 0);
                // The readout's left margin of 280 is 10 + 267 + 3, a small gap past the slider's
                // right edge.
                L_Helligkeit_value.Margin = new Thickness(280, 17, 0, 0);
                L_Kontrast.Margin = new Thickness(10, 45, 0, 0);
                Sl_Kontrast.Height = 22;
                Sl_Kontrast.Width = 267;
                Sl_Kontrast.Margin = new Thickness(10, 70, 0, 0);
                L_Kontrast_value.Margin = new Thickness(280, 62, 0, 0);
                GB_Rotation.Height = 74;
                GB_Rotation.Width = 310;
                GB_Rotation.Margin = new Thickness(0, 90, 0, 0);
                // The columns add up to 120 + 180 = 300 inside the 310-wide rotation box.
                GB_Rotation_Column1.Width = new System.Windows.GridLength(120);
                GB_Rotation_Column2.Width = new System.Windows.GridLength(180);
                ChB_Grayscale_Available.Margin = new Thickness(10, 165, 0, 0);
                Chb_Grayscale.Margin = new Thickness(25, 185, 0, 0);
                GB_SaveImage.Height = 135;
                GB_SaveImage.Width = 310;
                TB_Save_Image_Filename.Height = 23;
                TB_Save_Image_Filename.Width = 266;
                TB_Save_Image_Filename.Margin = new Thickness(5, 22, 0, 0);
                BT_Save_Image_Filename.Height = 23;
                BT_Save_Image_Filename.Width = 21;
                BT_Save_Image_Filename.Margin = new Thickness(276, 22, 0, 0);
                ChB_CamSound.Margin = new Thickness(5, 48, 0, 0);
                GB_ImageFormat.Height = 45;
                GB_ImageFormat.Width = 289;
                GB_ImageFormat_Grid.Width = 258;
                // Bild - Stab
                TbI_Picture_stabilizer.Height = 25;
                TbI_Picture_stabilizer.FontSize = 15;

                L_Abweichung.Margin = new Thickness(10, 30, 0, 0);
                Sl_Abweichung.Height = 22;
                Sl_Abweichung.Width = 267;
                Sl_Abweichung.Margin = new Thickness(10, 64, 0, 0);
                L_Abweichung_value.Margin = new Thickness(280, 57, 0, 0);

                L_Toleranz.Margin = new Thickness(10, 90, 0, 0);
                Sl_Toleranz.Height = 22;
                Sl_Toleranz.Width = 267;
                Sl_Toleranz.Margin = new Thickness(10, 124, 0, 0);
                L_Toleranz_value.Margin = new Thickness(280, 120, 0, 0);
                // PseudoColor
                TbI_PsuedoColor.Height = 25;
                TbI_PsuedoColor.FontSize = 15;

                // The box's bottom at 26 + 150 = 176 meets the threshold label's top margin of 176
                // exactly.
                GB_PseudoColor.Height = 150;
                GB_PseudoColor.Width = 288;
                GB_PseudoColor.Margin = new Thickness(10, 26, 0, 0);

                L_Schwelle.Margin = new Thickness(10, 176, 0, 0);
                Sl_Schwelle.Height = 22;
                Sl_Schwelle.Width = 267;
                Sl_Schwelle.Margin = new Thickness(10, 207, 0, 0);
                L_Schwelle_value.Margin = new Thickness(274, 203, 0, 0);

                L_Breite.Margin = new Thickness(10, 234, 0, 0);
                Sl_Breite.Height = 22;
                Sl_Breite.Width = 267;
                Sl_Breite.Margin = new Thickness(10, 260, 0, 0);
                L_Breite_value.Margin = new Thickness(274, 256, 0, 0);

                ChB_Korrektur.Margin = new Thickness(10, 287, 0, 0);
                // Kamera
                TbI_Camera.Height = 25;
                TbI_Camera.FontSize = 15;

                L_Belichtungszeit.Margin = new Thickness(10, 26, 0, 0);
                Sl_Belichtungszeit.Height = 22;
                Sl_Belichtungszeit.Width = 267;
                Sl_Belichtungszeit.Margin = new Thickness(10, 51, 0, 0);
                L_Belichtungszeit_value.Margin = new Thickness(280, 45, 0, 0);

                L_Schaerfe.Margin = new Thickness(10, 68, 0, 0);
                Sl_Schaerfe.Height = 22;
                Sl_Schaerfe.Width = 267;
                Sl_Schaerfe.Margin = new Thickness(10, 94, 0, 0);
                L_Schaerfe_value.Margin = new Thickness(280, 88, 0, 0);

                L_Saettigung.Margin = new Thickness(10, 111, 0, 0);
                Sl_Saettigung.Height = 22;
                Sl_Saettigung.Width = 267;
                Sl_Saettigung.Margin = new Thickness(10, 137, 0, 0);
                L_Saettigung_value.Margin = new Thickness(280, 131, 0, 0);

                L_Farbverstaerkung.Margin = new Thickness(10, 154, 0, 0);
                Sl_Farbverstaerkung.Height = 22;
                Sl_Farbverstaerkung.Width = 267;
                Sl_Farbverstaerkung.Margin = new Thickness(10, 180, 0, 0);
                L_Farbverstaerkung_value.Margin = new Thickness(280, 174, 0, 0);
                GB_ChangeCam.Height = 75;
                GB_ChangeCam.Width = 289;
                GB_ChangeCam_Grid.Width = 258;
                GB_ChangeCam.Margin = new Thickness(10, 0, 0, 65);

                ChB_HighResMode.Margin = new Thickness(10, 0, 0, 45);

                GB_PAL_Mode.Height = 45;
                GB_PAL_Mode.Width = 289;
                GB_PAL_Mode.Margin = new Thickness(10, 0, 0, 3);

                RB_PAL_Mode_PAL.Margin = new Thickness(10, 0, 10, 0);
                RB_PAL_Mode_NTSC.Margin = new Thickness(10, 0, 10, 0);
                // Options
                TbI_Options.Height = 25;
                TbI_Options.FontSize = 15;

                L_Opacity.Margin = new Thickness(10, 2, 0, 0);
                Sl_Opacity.Height = 22;
                // Options sliders are narrower than on the other tabs, 255 instead of 267, and
                // their readouts sit at 10 + 255 = 265.
                Sl_Opacity.Width = 255;
                Sl_Opacity.Margin = new Thickness(10, 25, 0, 0);
                L_Opacity_value.Margin = new Thickness(265, 21, 0, 0);

                L_Size.Margin = new Thickness(10, 45, 0, 0);
                Sl_Size.Height = 22;
                Sl_Size.Width = 255;
                Sl_Size.Margin = new Thickness(10, 70, 0, 0);
                L_Size_value.Margin = new Thickness(265, 66, 0, 0);

                L_Profiles.Margin = new Thickness(10, 92, 0, 0);
                Sl_Profiles.Height = 22;
                Sl_Profiles.Width = 255;
                Sl_Profiles.Margin = new Thickness(10, 123, 0, 0);
                L_Profiles_value.Margin = new Thickness(265, 119, 0, 0);

                GB_AF_PrimFkt.Height = 60;
                GB_AF_PrimFkt.Width = 289;
                GB_AF_PrimFkt.Margin = new Thickness(10, 145, 0, 0);
                GB_12_PrimFkt.Height = 60;
                GB_12_PrimFkt.Width = 289;
                GB_12_PrimFkt.Margin = new Thickness(10, 205, 0, 0);

                ChB_RightClickZoom.Margin = new Thickness(10, 265, 0, 0);
                ChB_RightClickZoom.FontSize = 14;
                ChB_PowerManagement.Margin = new Thickness(10, 290, 0, 0);

                ChB_TabletModus.Margin = new Thickness(10, 315, 0, 0);
                // Hotkeys
                TbI_Hotkeys.Height = 25;
                TbI_Hotkeys.FontSize = 15;

                DG_Hotkeys.Height = 300;
                DG_Hotkeys.Width = 313;
                DG_Hotkeys.FontSize = 12;

                DGC_Hotkeys_name.Width = 145;
                DGC_Hotkeys_mod.Width = 60;
                DGC_Hotkeys_key.Width = 50;
                DGC_Hotkeys_aktiv.Width = 40;

                BT_SaveHotkeys.Height = 26;
                BT_SaveHotkeys.Width = 75;

                TB_Hotkey.Height = 40;
                TB_Hotkey.Width = 220;
                // CamTeilung
                TbI_KameraTeilung.Height = 25;
                TbI_KameraTeilung.FontSize =15;

                GB_PIP_Pos.Width = 289;
                GB_PIP_Pos.Height = 74;

                GB_PIP_Size.Width = 289;
                GB_PIP_Size.Height = 105;
                GB_PIP_Size.Margin = new Thickness(10, 90, 0, 0);
                // Service
                TbI_Service.Height = 25;
                TbI_Service.FontSize = 15;
                // Log
                TbI_Log.Height = 25;
                TbI_Log.FontSize = 15;

                ListView.Width = 300;
                ListView.Height = 330;
                // Info
                TbI_Info.Height = 25;
                TbI_Info.FontSize = 15;

                I_Logo.Width = 180;
                I_Logo.Height = 75;
                
                I_Vision6.Width = 100;
                I_Vision6.Height = 100;
                I_Vision6.Margin = new Thickness(0, 31, 10, 0);

                L_Vision6.FontSize = 18;
                L_Vision6.Margin = new Thickness(10, 75, 0, 0);

                L_Version.Margin = new Thickness(10, 101, 0, 0);
                L_Version_value.Margin = new Thickness(82, 101, 0, 0);

                L_Web.Margin = new Thickness(10, 134, 0, 0);
                L_Homepage.Margin = new Thickness(85, 134, 0, 0);

                L_Mail.Width = 80;
                L_Mail.Margin = new Thickness(10, 161, 0, 0);

                L_Phone.Width = 80;
                L_Phone.Margin = new Thickness(10, 186, 0, 0);

                L_MailTo.Margin = new Thickness(85, 161, 0, 0);
                L_Phonenummer.Margin = new Thickness(85, 186, 0, 0);

                TB_Copy.Width = 290;
                TB_Copy.Height = 42;
                TB_Copy.Margin = new Thickness(10, 212, 0, 0);
                TB_Copy.FontSize = 11.5;

                BT_ActivateMK1.Width = 292;
                BT_ActivateMK1.Height = 26;
                BT_ActivateMK1.Margin = new Thickness(10, 0, 10, 60);

                BT_SearchUpdates.Width = 190;
                BT_SearchUpdates.Height = 26;
                BT_SearchUpdates.Margin = new Thickness(10, 0, 0, 30);

                BT_FactoryReset.Width = 190;
                BT_FactoryReset.Height = 26;

                BT_Help.Width = 75;
                BT_Help.Height = 55;

                TbI_Close.Height = 25;
                TbI_Close.FontSize = 15;
            }

            
           

           
            }


        /// <summary>
        /// Builds a licence string from three inputs: the shifted C: volume serial, the current
        /// local time to the minute, and the salt string held in MD5. It runs three rounds of
        /// interleaving followed by a hash, then keeps every other character of the result. Because
        /// the time is an input, calls in different minutes on the same machine give different
        /// strings. The result is only returned, not stored here.
        /// </summary>
        String createLizence()
        {
            String HardwareKey;
            uint sn; //Volumeseriennummer
            uint mcl; //Maximale Dateinamenlänge
            uint fsf; //Dateisystemflags
            StringBuilder VolumeName = new StringBuilder(256);
            StringBuilder FileSystemName = new StringBuilder(256);


            // Only the serial written to sn is used afterward. The maximum filename length and the
            // file-system flags are read and then ignored.
            ActivateCam.GetVolumeInformation("C:\\", VolumeName, (uint)VolumeName.Capacity - 1, out sn, out mcl, out fsf, FileSystemName, (uint)FileSystemName.Capacity - 1);
            // Dropping the low three bits maps each run of eight serials to one value, e.g. 1000
            // through 1007 all become 125.
            sn >>= 3;

            // After the shift the serial is at most 536870911, so this decimal string has 1 to 9
            // characters.
            HardwareKey = sn.ToString();

            // The string joins day, abbreviated month name, year, hour and minute with
            // underscores. The month name comes from the current culture, so the string's letters
            // and length depend on it.
            String Date = DateTime.Now.ToString("dd_MMM_yyyy_HH_mm");

            String MD5 = "LICENSE_SALT_PLACEHOLDER_0000000";

            String Key1 = "";

            // KeyLengh is the shorter of the hardware-key and date lengths and bounds both
            // interleave loops. For example, a 9-digit key and a longer date give 9.
            Int32 KeyLengh = HardwareKey.Length;
            if (KeyLengh > Date.Length) { KeyLengh = Date.Length; }

            // The first round reads from the front, taking the key from index 0, the date from
            // index 1 and the salt from index 2. It adds three characters per step, so a 9-digit
            // key yields 27 characters before hashing.
            for (int i = 0; i < KeyLengh; ++i)
            {
                Key1 += HardwareKey[i].ToString();
                Key1 += Date[i + 1].ToString();
                Key1 += MD5[i + 2].ToString();
            }

            Key1 = ActivateCam.getMd5Hash(Key1);

            String Key2 = "";

            // The second round mirrors the first from the back: i = 1 takes the key's last
            // character, the date's second-to-last and the salt's third-to-last.
            for (int i = 1; i <= KeyLengh; ++i)
            {
                Key2 += HardwareKey[HardwareKey.Length - i].ToString();
                Key2 += Date[Date.Length - (i + 1)].ToString();
                Key2 += MD5[MD5.Length - (i + 2)].ToString();
            }

            Key2 = ActivateCam.getMd5Hash(Key2);

            String Key3 = "";

            // The third round interleaves the two hashes with the salt from index 0. It runs over
            // Key1's length and reads Key2 at the same index.
            for (int i = 0; i < Key1.Length; ++i)
            {
                Key3 += Key1[i].ToString();
                Key3 += Key2[i].ToString();
                Key3 += MD5[i].ToString();
            }

            Key3 = ActivateCam.getMd5Hash(Key3);


            String Lizence = "";


            // Keeping only the even indexes halves the hash, so a 32-character hash would give a
            // 16-character licence.
            for (int i = 0; i < Key3.Length; i += 2)
            {
                Lizence += Key3[i];
            }

            return Lizence;

        }



        /// <summary>
        /// Returns the first eight characters of the uppercased hash of the shifted volume serial.
        /// Unlike createLizence, no time goes in, so the value stays the same across calls on one
        /// volume. CheckCode hashes this value again when it builds the expected activation code.
        /// </summary>
        string getHardwareKey()
        {
            uint sn; //Volumeseriennummer
            uint mcl; //Maximale Dateinamenlänge
            uint fsf; //Dateisystemflags
            StringBuilder VolumeName = new StringBuilder(256);
            StringBuilder FileSystemName = new StringBuilder(256);
            

            ActivateCam.GetVolumeInformation("C:\\", VolumeName, (uint)VolumeName.Capacity - 1, out sn, out mcl, out fsf, FileSystemName, (uint)FileSystemName.Capacity - 1);
            // This is the same three-bit shift as in createLizence, so both derive from the same
            // reduced serial.
            sn >>= 3;

            String HardwareKey = ActivateCam.getMd5Hash(sn.ToString());

            HardwareKey = HardwareKey.ToUpper();

            // Substring(0, 8) requires the hash to have at least eight characters.
            return HardwareKey.Substring(0, 8);
        }



        /// <summary>
        /// Returns true only when Code, ignoring letter case, equals the first twelve characters of
        /// a hash of the fixed prefix "MiniCam_MK1" joined with the hash of getHardwareKey(). A
        /// null Code returns false without any hashing.
        /// </summary>
        bool CheckCode(string Code)
        {

            if (Code != null)
            {
                Code = Code.ToUpper();

                string Key1 = "MiniCam_MK1";
                // The hardware key is hashed once more before it is appended, so the expected code
                // depends on the volume serial through three hash steps.
                Key1 += ActivateCam.getMd5Hash(getHardwareKey());

                Key1 = ActivateCam.getMd5Hash(Key1);

                // Only these first twelve characters are kept, so the user's code has to be
                // exactly those twelve characters to match.
                Key1 = Key1.Substring(0, 12);

                Key1 = Key1.ToUpper();


                if (Code.CompareTo(Key1) == 0)
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Re-derives the expected code on every call, so the result follows the current volume
        /// serial and whatever MyMenu.MK1_Key holds at call time.
        /// </summary>
        bool isMiniCam_Activated()
        {
            return (CheckCode(MyMenu.MK1_Key));
        }

        /// <summary>
        /// Handles a power-mode change: it logs the change, closes the window when the system
        /// suspends, restarts the battery timer on low charge and stops it on mains power. Close()
        /// does not end this method, so the battery checks below still run after a suspend has
        /// closed the window.
        /// </summary>
        void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            LisViewAdd("PowerModeChanged");

            if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
            {
                LisViewAdd("System is going to Standby so Shuttdown Vison6");
                Close();
            }

            // Charge status comes from WinForms SystemInformation, not from the event arguments,
            // so every power-mode change re-checks it whatever the mode.
            System.Windows.Forms.BatteryChargeStatus chargeStatus = System.Windows.Forms.SystemInformation.PowerStatus.BatteryChargeStatus;

            if (chargeStatus == System.Windows.Forms.BatteryChargeStatus.Low)
            {
                LisViewAdd("BatteryChargeStatus.Low");

                // Stop followed by Start restarts the timer, so the first tick comes a full
                // interval after the latest low-charge event.
                BatteryCharge_Timer.Stop();
                BatteryCharge_Timer.Start();
            }

            // This check runs after the low-charge one, so when both hold the timer is started and
            // then stopped at once.
            if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online)
            {
                LisViewAdd("Netzteil eingesteckt");
                BatteryCharge_Timer.Stop();
            }
        }

        /// <summary>
        /// While the machine runs on battery, each tick logs the remaining charge and closes the
        /// window at 7 % or less. Any line status other than Offline stops the timer, so ticks
        /// continue only while unplugged.
        /// </summary>
        void BatteryCharge_Tick(object sender, EventArgs e)
        {
            LisViewAdd("BatteryCharge_Tick");
            if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Offline)
            {
                // BatteryLifePercent is a fraction from 0 to 1, and the cast truncates. So 0.075
                // gives 7 and triggers the close, while 0.09 gives 9 and does not.
                int percent = (int)(System.Windows.Forms.SystemInformation.PowerStatus.BatteryLifePercent * 100);

                // Quoting the percent sign makes it a literal, so the value is not scaled by 100
                // again: 42 prints as "BatteryLifePercent: 42 %".
                LisViewAdd(percent.ToString("BatteryLifePercent: ##0 '%'"));

                if (percent <= 7)
                {
                    LisViewAdd("BatteryLifePercent < 7% Vision 6 will Close now");
                    Close();
                    // The message box appears after Close() has returned. Its German text tells
                    // the user that Vision was ended because the battery level was too low.
                    System.Windows.MessageBox.Show("Die Vision wurde auf grund des zu gerinnen Akkustands beendet!", "Vision6", MessageBoxButton.OK, MessageBoxImage.Stop);
                }
            }
            else
            {
                LisViewAdd("Netzteil eingesteckt");
                BatteryCharge_Timer.Stop();
            }
        }


        #region TaskBar check
        /// <summary>
        /// UNKNOWN is 0 and the other values follow as 1 to 4. GetTaskBarLocation never returns
        /// UNKNOWN, and getTaskBarSize maps it to a size of 0.
        /// </summary>
        public enum TaskBarLocation
        {
            UNKNOWN = 0,
            BOTTOM,
            TOP,
            LEFT,
            RIGHT
        };

        /// <summary>
        /// Infers the taskbar edge on the primary screen from SystemParameters.WorkArea. When no
        /// taskbar reduces the work area, it fills the screen and the method falls through to
        /// BOTTOM.
        /// </summary>
        private MainWindow.TaskBarLocation GetTaskBarLocation()
        {
            // Check if the taskbar is docked on the left
            // Done by checking if the left of the workingArea is more than 0. If so, taskbar is there
            if (SystemParameters.WorkArea.Left > 0)
                return TaskBarLocation.LEFT;

            // Check if the taskbar is docked to the top
            // Done by checkgin if the top of the workingArea is more than 0... If so, then taskbar is there
            if (SystemParameters.WorkArea.Top > 0)
                return TaskBarLocation.TOP;

            // Right or bottom placement cannot be told from the working area's position,
            // so the working area's width is compared with the primary screen width.
            // If they match, the taskbar isn't docked on the right.
            if ((SystemParameters.WorkArea.Left == 0) &&
                (SystemParameters.WorkArea.Width < SystemParameters.PrimaryScreenWidth))
            {
                // For example, a 1920-wide screen whose work area has Left 0 and Width 1880 gives
                // RIGHT.
                return TaskBarLocation.RIGHT;
            }
            else
            {
                return TaskBarLocation.BOTTOM;
            }
        }

        /// <summary>
        /// Returns the taskbar thickness as the screen size minus the work-area size, on the axis
        /// that the location implies, in WPF device-independent units. For example, a 1080-high
        /// screen with a 1040-high work area gives 40 for TOP or BOTTOM. Math.Abs keeps the result
        /// non-negative.
        /// </summary>
        private double getTaskBarSize(TaskBarLocation tbl)
        {
            switch (tbl)
            {
                case TaskBarLocation.BOTTOM:
                case TaskBarLocation.TOP:
                    return (Math.Abs(SystemParameters.PrimaryScreenHeight - SystemParameters.WorkArea.Height));
                case TaskBarLocation.RIGHT:
                case TaskBarLocation.LEFT:
                    return (Math.Abs(SystemParameters.PrimaryScreenWidth - SystemParameters.WorkArea.Width));
                default:
                    return (0);
            }
        }
#endregion
    }
}
