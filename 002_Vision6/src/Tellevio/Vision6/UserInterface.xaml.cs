/*
 * Connects the settings tabs of the main window to the shared MyMenu settings object and to the
 * camera Grabber. Each tab's IsVisibleChanged handler copies the stored values into its controls,
 * and the Checked, Unchecked and ValueChanged handlers write the user's changes back. Most
 * write-back handlers do nothing until Init_Done is set, so control events raised before then
 * leave MyMenu unchanged. Size and tablet-mode changes rescale the floating control grids from
 * MyMenu.Size. Camera choices go from the device combo boxes into Grabber slots 1 and 2 before
 * StartGrabber runs, and other buttons open dialogs for the image folder, activation key, updates,
 * help file and factory reset.
 */
using Tellevio.Message;
using Tellevio.Update;
using Tellevio.Vision6Grabber;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Navigation;

namespace Tellevio.Vision6
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, ITellevioUpdateable, ITellevioMessage
    {
        /// <summary>
        /// Runs each time the options tab turns visible or hidden and loads its controls from
        /// MyMenu. Opacity is stored as a fraction but shown in percent, so 0.8 appears as 80 on
        /// the slider. Setting these controls raises their own ValueChanged and Checked handlers,
        /// which write the same values back into MyMenu once Init_Done is true.
        /// </summary>
        private void TbI_Options_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Sl_Opacity.Value = MyMenu.Opacity * 100;
            Sl_Size.Value = MyMenu.Size;
            Sl_Profiles.Value = MyMenu.Max_Profiles;
            ChB_CamSound.IsChecked = MyMenu.CamSound;
            ChB_PowerManagement.IsChecked = MyMenu.PowerManagement;
            ChB_TabletModus.IsChecked = MyMenu.TabletModus;
            ChB_RightClickZoom.IsChecked = MyMenu.RightClickZoom;
            // Three radio buttons stand for two flags, and Auto takes precedence: if
            // AutoFocus_Auto_Funktion is false, then Prim true selects On/Off and Prim false
            // selects One Push. RB_AutoFocus_PrimFkt_Checked performs the reverse mapping.
            if (MyMenu.AutoFocus_Auto_Funktion)
            {
                RB_AF_auto.IsChecked = true;
                RB_AF_On_Off.IsChecked = false;
                RB_AF_One_Push.IsChecked = false;
            }
            else if (MyMenu.AutoFocus_Prim_Funktion)
            {
                RB_AF_On_Off.IsChecked = true;
                RB_AF_One_Push.IsChecked = false;
                RB_AF_auto.IsChecked = false;
            }
            else
            {
                RB_AF_On_Off.IsChecked = false;
                RB_AF_One_Push.IsChecked = true;
                RB_AF_auto.IsChecked = false;
            }
            // OneTwo_Prim_Funktion true selects the profile button and false selects the
            // camera-switch button. RB_12_PrimFkt_Checked reads them back the same way.
            if (MyMenu.OneTwo_Prim_Funktion)
            {
                RB_12_Profile.IsChecked = true;
                RB_12_Camswitch.IsChecked = false;
            }
            else
            {
                RB_12_Profile.IsChecked = false;
                RB_12_Camswitch.IsChecked = true;
            }
        }

        /// <summary>
        /// Converts the percent slider to a fraction, so 50 becomes 0.5. The two leave-timer tick
        /// handlers are then called directly, so they run at once instead of waiting for their
        /// timers.
        /// </summary>
        private void Sl_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                MyMenu.Opacity = Sl_Opacity.Value / 100;
                ControlGrid_Leave_Timer_Tick(sender, new EventArgs());
                ExpertControl_Leave_Timer_Tick(sender, new EventArgs());
            }
        }

        private void Sl_Size_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                // The byte cast drops any fraction of the slider value, so 3.7 is stored as 3.
                // Every size below is MyMenu.Size times a fixed factor, so at Size 10 the
                // ControlGrid becomes 300 wide and 286 high.
                MyMenu.Size = (byte)Sl_Size.Value;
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
                // With OfficeHD_available the expert grid uses 23.2 units per size step instead of
                // 15.3. At Size 10 that gives 232 instead of 153.
                if (OfficeHD_available) { ExpertControlGrid.Width = 23.2 * MyMenu.Size; }
                else { ExpertControlGrid.Width = 15.3 * MyMenu.Size; }
                ExpertControlGrid.Height = 10 * MyMenu.Size;
                BT_ExpertControl.Width = 7.4 * MyMenu.Size;
                BT_ExpertControl.Height = 10 * MyMenu.Size;
                BT_SaveImage.Width = 7.4 * MyMenu.Size;
                BT_SaveImage.Height = 10 * MyMenu.Size;
                BT_OfficeHD.Width = 7.4 * MyMenu.Size;
                BT_OfficeHD.Height = 10 * MyMenu.Size;
                PictureModeGrid.Width = 15.3 * MyMenu.Size;
                PictureModeGrid.Height = 10 * MyMenu.Size;
                BT_SplitScreen.Width = 7.4 * MyMenu.Size;
                BT_SplitScreen.Height = 10 * MyMenu.Size;
                BT_KameraTeilung.Width = 7.4 * MyMenu.Size;
                BT_KameraTeilung.Height = 10 * MyMenu.Size;
                BT_Close.Height = 5 * MyMenu.Size;
                BT_Close.Width = 7 * MyMenu.Size;
                // Stopping and then starting each leave timer makes its interval count from this
                // change rather than from an earlier start.
                ControlGrid_Leave_Timer.Stop();
                ControlGrid_Leave_Timer.Start();
                ExpertControl_Leave_Timer.Stop();
                ExpertControl_Leave_Timer.Start();
            }
        }

        /// <summary>
        /// Applies the same sizing factors as Sl_Size_ValueChanged, using the current MyMenu.Size,
        /// but leaves the two leave timers alone. If a factor changes in one handler, it has to
        /// change in the other as well for the layout to stay consistent.
        /// </summary>
        private void ChB_TabletModus_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                MyMenu.TabletModus = ChB_TabletModus.IsChecked.Value;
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
                if (OfficeHD_available) { ExpertControlGrid.Width = 23.2 * MyMenu.Size; }
                else { ExpertControlGrid.Width = 15.3 * MyMenu.Size; }
                ExpertControlGrid.Height = 10 * MyMenu.Size;
                BT_ExpertControl.Width = 7.4 * MyMenu.Size;
                BT_ExpertControl.Height = 10 * MyMenu.Size;
                BT_SaveImage.Width = 7.4 * MyMenu.Size;
                BT_SaveImage.Height = 10 * MyMenu.Size;
                BT_OfficeHD.Width = 7.4 * MyMenu.Size;
                BT_OfficeHD.Height = 10 * MyMenu.Size;
                PictureModeGrid.Width = 15.3 * MyMenu.Size;
                PictureModeGrid.Height = 10 * MyMenu.Size;
                BT_SplitScreen.Width = 7.4 * MyMenu.Size;
                BT_SplitScreen.Height = 10 * MyMenu.Size;
                BT_KameraTeilung.Width = 7.4 * MyMenu.Size;
                BT_KameraTeilung.Height = 10 * MyMenu.Size;
                BT_Close.Height = 5 * MyMenu.Size;
                BT_Close.Width = 7 * MyMenu.Size;
            }
        }

        /// <summary>
        /// Shared by the autofocus radio buttons and reads all of them, not just the sender.
        /// Choosing Auto sets only the Auto flag and keeps the previous Prim value. Any other
        /// choice clears Auto and sets Prim from the On/Off button, so One Push is stored as Prim
        /// false.
        /// </summary>
        private void RB_AutoFocus_PrimFkt_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                if (RB_AF_auto.IsChecked == true)
                {
                    MyMenu.AutoFocus_Auto_Funktion = true;
                }
                else
                {
                    MyMenu.AutoFocus_Auto_Funktion = false;
                    MyMenu.AutoFocus_Prim_Funktion = RB_AF_On_Off.IsChecked.Value;
                }
            }
        }

        /// <summary>
        /// Stores true when the profile button is checked and false when the camera-switch button
        /// is checked.
        /// </summary>
        private void RB_12_PrimFkt_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                MyMenu.OneTwo_Prim_Funktion = RB_12_Profile.IsChecked.Value;
            }
        }


        /// <summary>
        /// Takes the box's current state rather than a fixed false, the same as the Checked handler
        /// does.
        /// </summary>
        private void ChB_TabletModus_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                MyMenu.TabletModus = ChB_TabletModus.IsChecked.Value;
            }
        }

        private void ChB_RightClickZoom_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                MyMenu.RightClickZoom = ChB_RightClickZoom.IsChecked.Value;
            }
        }

        private void ChB_RightClickZoom_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                MyMenu.RightClickZoom = ChB_RightClickZoom.IsChecked.Value;
            }
        }

        private void Sl_Profiles_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                // Like the size slider, the byte cast drops any fraction of the slider value
                // before it is stored as the profile limit.
                MyMenu.Max_Profiles = (byte)Sl_Profiles.Value;
            }
        }

        /// <summary>
        /// Enter commits the typed folder only if it exists on disk. Otherwise an error box appears
        /// and the text stays as typed for correction, while MyMenu keeps the previous folder.
        /// </summary>
        private void TB_Save_Image_Filename_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!Directory.Exists(TB_Save_Image_Filename.Text))
                {
                    string strMsgText = "Das angebene Verzeichniss existiert nicht!";
                    string strMsgTitle = "Vision6";
                    MessageBoxButton msgButton = MessageBoxButton.OK;
                    MessageBoxImage msgIcon = MessageBoxImage.Hand;
                    MessageBox.Show(strMsgText, strMsgTitle, msgButton, msgIcon);
                    return;
                }
                MyMenu.Save_Image_Folder = TB_Save_Image_Filename.Text;
            }
        }
        /// <summary>
        /// Leaving the box checks the folder again. On failure the text goes back to the stored
        /// Save_Image_Folder, so the box and MyMenu stay in step. After Enter on a bad path, the
        /// error can therefore appear a second time when focus leaves.
        /// </summary>
        private void TB_Save_Image_Filename_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!Directory.Exists(TB_Save_Image_Filename.Text))
            {
                string strMsgText = "Das angebene Verzeichniss existiert nicht!";
                string strMsgTitle = "Vision6";
                MessageBoxButton msgButton = MessageBoxButton.OK;
                MessageBoxImage msgIcon = MessageBoxImage.Hand;
                MessageBox.Show(strMsgText, strMsgTitle, msgButton, msgIcon);
                TB_Save_Image_Filename.Text = MyMenu.Save_Image_Folder;
                return;
            }
            MyMenu.Save_Image_Folder = TB_Save_Image_Filename.Text;
        }

        /// <summary>
        /// Uses the Windows Forms folder picker. Only an OK result updates both the text box and
        /// MyMenu, and any other result leaves both unchanged.
        /// </summary>
        private void BT_Save_Image_Filename_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog FolderDlg = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult FolderResult = FolderDlg.ShowDialog();
            if (FolderResult == System.Windows.Forms.DialogResult.OK)
            {
                TB_Save_Image_Filename.Text = FolderDlg.SelectedPath;
                MyMenu.Save_Image_Folder = FolderDlg.SelectedPath;
            }
        }

        /// <summary>
        /// Shared by the three format buttons and tested in order BMP, JPG, PNG. If more than one
        /// were checked, the later format would overwrite the earlier one.
        /// </summary>
        private void RB_IF_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                if (RB_IF_BMP.IsChecked == true)
                {
                    MyMenu.Save_Image_Format = Tellevio.Vision6Grabber.Grabber.ImageFormat.IF_BMP;
                }
                if (RB_IF_JPG.IsChecked == true)
                {
                    MyMenu.Save_Image_Format = Tellevio.Vision6Grabber.Grabber.ImageFormat.IF_JPG;
                }
                if (RB_IF_PNG.IsChecked == true)
                {
                    MyMenu.Save_Image_Format = Tellevio.Vision6Grabber.Grabber.ImageFormat.IF_PNG;
                }
            }
        }
        /// <summary>
        /// Unlike the other option handlers, the CamSound handlers have no Init_Done check, so they
        /// also write MyMenu when the box changes during setup or when the options tab loads it.
        /// </summary>
        private void ChB_CamSound_Checked(object sender, RoutedEventArgs e)
        {
            MyMenu.CamSound = true;
        }

        private void ChB_CamSound_Unchecked(object sender, RoutedEventArgs e)
        {
            MyMenu.CamSound = false;
        }

        private void ChB_PowerManagement_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                MyMenu.PowerManagement = ChB_PowerManagement.IsChecked.Value;
            }
        }

        private void ChB_PowerManagement_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                MyMenu.PowerManagement = ChB_PowerManagement.IsChecked.Value;
            }
        }

        /// <summary>
        /// Saves the hotkey table and hides the expert tab control, then shows the expert and
        /// save-image buttons again. Finally it runs the expert leave-timer tick handler directly.
        /// </summary>
        private void BT_SaveHotkeys_Click(object sender, RoutedEventArgs e)
        {
            MyHotkeys.SaveHotkeys();
            TC_ExpertControl.Visibility = Visibility.Hidden;
            BT_ExpertControl.Visibility = Visibility.Visible;
            BT_SaveImage.Visibility = Visibility.Visible;
            ExpertControl_Leave_Timer_Tick(sender, new EventArgs());
        }

        /// <summary>
        /// Starting an edit in any column other than display index 3 calls
        /// MyHotkeys.PropertyChanged with the row's data item and a new PropertyChangedEventArgs.
        /// Edits in column 3 skip this call.
        /// </summary>
        private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if (e.Column.DisplayIndex != 3)
            {
                MyHotkeys.PropertyChanged(e.Row.DataContext, new PropertyChangedEventArgs(""));
            }
        }

        /// <summary>
        /// Loads the picture-in-picture tab from MyMenu. A position matching none of the four cases
        /// leaves the position buttons as they were. For the size, 1 and 2 select medium and large,
        /// while 0 or any other value falls to default and selects small.
        /// </summary>
        private void TbI_KameraTeilung_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            switch (MyMenu.PiP_Position)
            {
                case eKT_PIP.PIP_Left_Top:
                    RB_PIP_TopLeft.IsChecked = true;
                    break;
                case eKT_PIP.PIP_Left_Bottom:
                    RB_PIP_BottomLeft.IsChecked = true;
                    break;
                case eKT_PIP.PIP_Right_Top:
                    RB_PIP_TopRight.IsChecked = true;
                    break;
                case eKT_PIP.PIP_Right_Bottom:
                    RB_PIP_BottomRight.IsChecked = true;
                    break;
            }
            switch (MyMenu.PiP_Size) 
            {
                default:
                    RB_PIP_Small.IsChecked = true;
                    break;
                case 1:
                    RB_PIP_Medium.IsChecked = true;
                    break;
                case 2:
                    RB_PIP_Large.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// Shared by the four position buttons. The corners are tested in a fixed order, and the
        /// last checked one is stored.
        /// </summary>
        private void RB_PIP_Position_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                if (RB_PIP_TopLeft.IsChecked == true) { MyMenu.PiP_Position = eKT_PIP.PIP_Left_Top; }
                if (RB_PIP_TopRight.IsChecked == true) { MyMenu.PiP_Position = eKT_PIP.PIP_Right_Top; }
                if (RB_PIP_BottomRight.IsChecked == true) { MyMenu.PiP_Position = eKT_PIP.PIP_Right_Bottom; }
                if (RB_PIP_BottomLeft.IsChecked == true) { MyMenu.PiP_Position = eKT_PIP.PIP_Left_Bottom; }
            }
        }
        /// <summary>
        /// Stores 0, 1 or 2 for small, medium or large, the same codes that
        /// TbI_KameraTeilung_IsVisibleChanged reads.
        /// </summary>
        private void RB_PIP_Size_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                if (RB_PIP_Small.IsChecked == true)     { MyMenu.PiP_Size = 0; }
                if (RB_PIP_Medium.IsChecked == true)    { MyMenu.PiP_Size = 1; }
                if (RB_PIP_Large.IsChecked == true)     { MyMenu.PiP_Size = 2; }
            }
        }

        /// <summary>
        /// Assigns the chosen device to Grabber slot 1 straight away and refills the subtype list
        /// from Grabber for that slot. Clearing the list removes any earlier subtype choice, so
        /// CB_Subtype_1.SelectedIndex is -1 until a new one is picked. A null selection changes
        /// nothing.
        /// </summary>
        private void CB_Device_1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CB_Device_1.SelectedItem != null)
            {
                sDevice SetDev = (sDevice)CB_Device_1.SelectedItem;
                Grabber.setDevice(1, SetDev);
                CB_Subtype_1.Items.Clear();
                List<string> Subtypes = Grabber.getSubtypes(1);
                foreach (string subtype in Subtypes) { CB_Subtype_1.Items.Add(subtype); }
            }
        }

        /// <summary>
        /// Same as the slot 1 handler, but for slot 2 and its subtype list.
        /// </summary>
        private void CB_Device_2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CB_Device_2.SelectedItem != null)
            {
                sDevice SetDev = (sDevice)CB_Device_2.SelectedItem;
                Grabber.setDevice(2, SetDev);
                CB_Subtype_2.Items.Clear();
                List<string> Subtypes = Grabber.getSubtypes(2);
                foreach (string subtype in Subtypes) { CB_Subtype_2.Items.Add(subtype); }
            }
        }

        /// <summary>
        /// Slot 1 must always hold a camera. If the first combo box is empty, the device and
        /// subtype from the second box go into slot 1. If neither box has a selection, the method
        /// returns without starting the grabber. Slot 2 is then filled from the second box whenever
        /// it has a selection, so with only the second box chosen, both slots get the same device.
        /// A subtype is sent only when one is selected.
        /// </summary>
        private void BT_Start_Click(object sender, RoutedEventArgs e)
        {
            // Kamera 1 eintragen
            if (CB_Device_1.SelectedIndex != -1)
            {
                Grabber.setDevice(1, (sDevice)CB_Device_1.SelectedItem);
                if (CB_Subtype_1.SelectedIndex != -1)
                {
                    Grabber.setSubtype(1, CB_Subtype_1.SelectedIndex);
                }
            }
            else if (CB_Device_2.SelectedIndex != -1)
            {
                Grabber.setDevice(1, (sDevice)CB_Device_2.SelectedItem);
                if (CB_Subtype_2.SelectedIndex != -1)
                {
                    Grabber.setSubtype(1, CB_Subtype_2.SelectedIndex);
                }
            }
            else
            {
                return;
            }

            //Kamera 2 eintragen
            if (CB_Device_2.SelectedIndex != -1)
            {
                Grabber.setDevice(2, (sDevice)CB_Device_2.SelectedItem);
                if (CB_Subtype_2.SelectedIndex != -1)
                {
                    Grabber.setSubtype(2, CB_Subtype_2.SelectedIndex);
                }
            }
            StartGrabber();
        }

        /// <summary>
        /// Opens the control device chosen in CB_ControlDev, identified by its Type. Only a
        /// successful open runs MyMenu.ControlDevice_Init. Having no selection is logged the same
        /// way as a failed open.
        /// </summary>
        private void BT_Com_Devices_Click(object sender, RoutedEventArgs e)
        {
            if (CB_ControlDev.SelectedIndex >= 0)
            {
                if (Grabber.OpenContolDevice(((sControlDevice)CB_ControlDev.SelectedItem).Type))
                {
                    MyMenu.ControlDevice_Init();
                    LisViewAdd("Control_Device Open succeded");
                }
                else
                {
                    LisViewAdd("Control_Device Open Failed");
                }
            }
            else
            {
                LisViewAdd("Control_Device Open Failed");
            }
        }

        private void BT_FactoryReset_Click(object sender, RoutedEventArgs e)
        {
            // The question box defaults to No, so pressing Enter on it does not reset the
            // settings.
            if (MessageBoxResult.Yes == MessageBox.Show("Wollen sie alle Einstellungen auf Standardwerte zurücksetzten?", "Hinweis", MessageBoxButton.YesNo, MessageBoxImage.Question,MessageBoxResult.No))
            {
                MyMenu.FactoryReset();
            }
        }

        private void BT_SearchUpdates_Click(object sender, RoutedEventArgs e)
        {
            // A new updater is made on each click, with this window passed as the
            // ITellevioUpdateable.
            TellevioUpdater Updater = new TellevioUpdater(this);
            Updater.DoUpdate();
        }

        /// <summary>
        /// The local variable named MessageBox hides System.Windows.MessageBox inside this method.
        /// ShowDialog blocks until the dialog closes. If FreichaltKey equals the empty string, the
        /// stored MK1_Key is left as it was.
        /// </summary>
        private void BT_ActivateMK1_Click(object sender, RoutedEventArgs e)
        {
            ActivateMK1 MessageBox = new ActivateMK1();
            MessageBox.ShowDialog();
            if (MessageBox.FreichaltKey != "")
            {
                MyMenu.MK1_Key = MessageBox.FreichaltKey;
            }
        }

        /// <summary>
        /// Starts the link's URI as a process, which opens it in the handler registered for it.
        /// Setting Handled keeps other handlers from processing the same navigation again.
        /// </summary>
        private void HelpLink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Hyperlink hyperlink = (Hyperlink)sender;
            string navigateUri = hyperlink.NavigateUri.ToString();
            Process.Start(new ProcessStartInfo(navigateUri));
            e.Handled = true;
        }

        /// <summary>
        /// Builds the path to Hilfe.pdf in the folder of the application's resource assembly and
        /// opens it with the program associated with the file type. A SystemException, such as the
        /// Win32Exception raised for a missing file or a missing file association, is shown in an
        /// error box instead of ending the application.
        /// </summary>
        private void BT_Help_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string InstallLocation = System.IO.Path.GetDirectoryName(Application.ResourceAssembly.Location);
                InstallLocation += "\\Hilfe.pdf";
                Process.Start(InstallLocation);
            }
            catch (SystemException ex)
            {
                MessageBox.Show(ex.Message, "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
