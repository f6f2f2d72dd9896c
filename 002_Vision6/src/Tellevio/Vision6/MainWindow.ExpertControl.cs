/*
 * Runs the main window's expert-control panel: the OfficeHD button, the settings-file check behind
 * it, the panel's hover and timer sizing, and the tab pages that show and edit the settings held
 * by MyMenu. CheckForOfficeHD sets OfficeHD_available and OfficeHD_file. The click handler and the
 * sizing code then read those fields. Choosing a tab calls that page's *_IsVisibleChanged loader,
 * which copies current values from MyMenu and Grabber into the controls. The controls' Checked,
 * Unchecked and ValueChanged handlers write edits back to MyMenu, mostly only when Init_Done is
 * true. Opacity_Null_Expert is shared by the leave timer, MouseEnter and the OfficeHD click, and
 * lets a tap on a faded panel wake it without acting.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Diagnostics;
using System.Drawing;
using System.Xml;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Tellevio.Vision6Grabber;
using Tellevio.Update;
using Tellevio.Message;

using System.Runtime.Versioning;

namespace Tellevio.Vision6
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, ITellevioUpdateable, ITellevioMessage
    {

        /* Office HD Button Events      | Vision6
         */
        private void BT_OfficeHD_Click(object sender, RoutedEventArgs e)
        {
            // The leave-timer tick sets this flag when the panel has faded to 0.45 or below in
            // tablet mode. The first click on such a panel only clears the flag and returns, so no
            // export or launch runs on that tap.
            if (Opacity_Null_Expert)
            {
                Opacity_Null_Expert = false;
                return;
            }

            // Clicks are acted on only while the on-screen menu reports position None.
            if (MyMenu.getMenuPos() == OSDMenu.e_Menupos.None)
            {
                // The export folder sits under the user's Documents folder
                // (SpecialFolder.Personal). The trailing backslash lets "picture" be appended as a
                // file name. CheckForOfficeHD creates the folder only when the OfficeHD path
                // exists, and Directory.GetFiles in CleanVerz throws if the folder is missing.
                string pathString_load = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\Tellevio\Vision6\Export\";

                // Empties the export folder on every accepted click, in both branches, so only the
                // newest snapshot is left there.
                CleanVerz(pathString_load);
                // When OfficeHD_on is true, the live image is saved as a JPG and focus moves to
                // another window. Otherwise the program at OfficeHD_file is started.
                if (OfficeHD_on)
                {
                    pathString_load += "picture";
                    // The OCR flag is set and the plain-save flag cleared before SaveImage starts,
                    // so the two are already set when the save runs.
                    OfficeHD_SaveImageForOCR = true;
                    OfficeHD_SaveImage = false;
                    Grabber.SaveImage(pathString_load, Vision6Grabber.Grabber.ImageFormat.IF_JPG, false);
                    WriteLine("OfficeHD_BT_Click Saveimage");
                    BT_OfficeHD.IsEnabled = false;

                    // Passing null as the class name makes FindWindow match on the window title
                    // alone. If no window has that title it returns IntPtr.Zero, and
                    // SetForegroundWindow then has no window to raise.
                    IntPtr winhandle = FindWindow(null, "Tellevio Cooperator");
                    SetForegroundWindow(winhandle);
                }
                else
                {
                    // This branch sets the OCR flag too. Process.Start opens the path that
                    // CheckForOfficeHD read from the settings file.
                    OfficeHD_SaveImageForOCR = true;
                    Process.Start(OfficeHD_file);
                }


                // In tablet mode the leave timer is started after the click, so its tick applies
                // the menu opacity the way it would after MouseLeave.
                if (MyMenu.TabletModus)
                {
                    ExpertControl_Leave_Timer.Start();
                }
            }
        }

        /// <summary>
        /// Deletes each file directly inside Directory; subfolders and their contents are left
        /// alone. A failed delete is logged to the list view and the loop moves on. GetFiles itself
        /// is outside the try, so a missing folder throws to the caller.
        /// </summary>
        private void CleanVerz(string Directory)
        {
            String[] files = System.IO.Directory.GetFiles(Directory);
            if (files.Length == 0)
                return;

            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    System.IO.File.Delete(files[i]);
                }
                catch (Exception ex)
                {
                    LisViewAdd(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Copies the settings XML into Documents\Tellevio if it is not there yet, then reads it in
        /// one forward-only pass. The pass notes whether the stored Vision6 path differs from this
        /// executable and whether the OfficeHD entry names an existing file. The Vision6 entry is
        /// rewritten only after the reader is closed, because XmlDocument has to reopen the same
        /// file to save it.
        /// </summary>
        private void CheckForOfficeHD()
        {
            bool reset_Pfad = false;
            string settingsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\Tellevio\Tellevio.xml";
            if (!System.IO.File.Exists(settingsPath))
            {
                // File.Copy does not create the Tellevio folder under Documents, so it must
                // already exist. This call sits outside the try block below.
                System.IO.File.Copy(System.AppDomain.CurrentDomain.BaseDirectory + @"\Tellevio.xml", settingsPath);
            }
            XmlReader reader = null;
            try
            {
                reader = XmlReader.Create(settingsPath);

                //read the xml
                while (reader.Read())
                {
                    // After ReadElementContentAsString the reader sits on the node that follows
                    // the element's end tag. The OfficeHD test below therefore runs against that
                    // node in the same loop pass.
                    if (reader.Name == "Vision6")
                    {
                        string Pfad = reader.ReadElementContentAsString();
                        // BaseDirectory normally ends in a backslash, so for example C:\Apps\V\
                        // plus Vision6.exe gives C:\Apps\V\Vision6.exe. The comparison is ordinal
                        // and case-sensitive, so a stored path that differs only in letter case
                        // also triggers the rewrite.
                        if (Pfad != System.AppDomain.CurrentDomain.BaseDirectory + @"Vision6.exe")
                            reset_Pfad = true;
                    }
                    if (reader.Name == "OfficeHD")
                    {

                        string Pfad = reader.ReadElementContentAsString();
                        // File.Exists returns false for an empty or invalid path, so a blank
                        // OfficeHD element leaves the feature unavailable. The export folder is
                        // created only when the file is found.
                        if (System.IO.File.Exists(Pfad))
                        {
                            OfficeHD_available = true;
                            OfficeHD_file = Pfad;

                            // CreateDirectory also creates any missing parent folders, such as
                            // Tellevio\Vision6, on the way to Export.
                            if (!System.IO.Directory.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\Tellevio\Vision6\Export"))
                                System.IO.Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\Tellevio\Vision6\Export");
                        }
                        else
                        {
                            OfficeHD_available = false;
                        }

                    }

                }

            }
            catch (SystemException ex)
            {
                // SystemException covers XmlException and I/O errors. After logging, the method
                // still goes on to the rewrite step, using whatever flags the pass had set before
                // the failure.
                LisViewAdd(ex.ToString());
            }
            finally
            {
                // Closing the reader releases the file handle that XmlReader.Create opened, so
                // that doc.Load and doc.Save below can open the file.
                if (reader != null)
                    reader.Close();
            }
            if (reset_Pfad)
            {
                XmlDocument doc = new XmlDocument();
                // With a null resolver, no external DTDs or entities are fetched while the
                // settings file loads.
                doc.XmlResolver = null;
                try
                {
                    doc.Load(settingsPath);
                    XmlNodeList Pfad_Vision6_List = doc.GetElementsByTagName("Vision6");

                    // Every Vision6 element in the document gets the current path, not only the
                    // first one found.
                    foreach (XmlNode node in Pfad_Vision6_List)
                    {
                        node.InnerText = System.AppDomain.CurrentDomain.BaseDirectory + @"Vision6.exe"; //Pfad zur Vision6
                    }
                    // Save overwrites the settings file in place. A load or save error is logged
                    // and the file is left as it was.
                    doc.Save(settingsPath);
                }
                catch (SystemException ex)
                {
                    LisViewAdd(ex.ToString());
                }
            }


        }

        /// <summary>
        /// The tick is one-shot: it stops the timer before doing anything else. Unless split-screen
        /// zoom is active, the panel takes the menu's opacity. Outside tablet mode it also shrinks
        /// the panel, using Sl_Size.Minimum in place of the MyMenu.Size that MouseEnter uses.
        /// </summary>
        private void ExpertControl_Leave_Timer_Tick(object sender, EventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            if (!isZoomTextSplittScreen)
            {
                ExpertControlGrid.Opacity = MyMenu.Opacity;
                PictureModeGrid.Opacity = MyMenu.Opacity;
                BT_Close.Opacity = MyMenu.Opacity;
                // Because the bound is 0.45 or below, an opacity of exactly 0.45 also counts as
                // faded and arms the swallow-first-tap flag in OfficeHD's click handler.
                if (MyMenu.Opacity <= 0.45 && MyMenu.TabletModus)
                    Opacity_Null_Expert = true;
            }
            // In tablet mode the sizes are left as MouseEnter set them, so only the opacity
            // changes.
            if (!MyMenu.TabletModus)
            {
                if (OfficeHD_available)
                {
                    // Uses the same width factors as MouseEnter. With Minimum = 4 the grid becomes
                    // 92.8 wide with OfficeHD and 61.2 without, and 40 high.
                    ExpertControlGrid.Width = Sl_Size.Minimum *23.2;
                }
                else
                {
                    ExpertControlGrid.Width =  Sl_Size.Minimum *15.3;
                }
                ExpertControlGrid.Height = Sl_Size.Minimum * 10;

                //Hauptmenu:
                BT_ExpertControl.Width = Sl_Size.Minimum * 7.4;
                BT_ExpertControl.Height = Sl_Size.Minimum * 10;

                BT_SaveImage.Width = Sl_Size.Minimum * 7.4;
                BT_SaveImage.Height = Sl_Size.Minimum * 10;

                BT_OfficeHD.Width = Sl_Size.Minimum * 7.4;
                BT_OfficeHD.Height = Sl_Size.Minimum * 10;

                //Expertmode:
                PictureModeGrid.Width = Sl_Size.Minimum * 15.3;
                PictureModeGrid.Height = Sl_Size.Minimum * 10;

                BT_SplitScreen.Width = Sl_Size.Minimum * 7.4;
                BT_SplitScreen.Height = Sl_Size.Minimum * 10;

                BT_KameraTeilung.Width = Sl_Size.Minimum * 7.4;
                BT_KameraTeilung.Height = Sl_Size.Minimum * 10;

                // The close button is sized 7 by 5 units, unlike the 7.4 by 10 used for the other
                // buttons.
                BT_Close.Height = Sl_Size.Minimum * 5;
                BT_Close.Width = Sl_Size.Minimum * 7;
            }
        }

        /// <summary>
        /// Stops any pending leave tick, so a recent MouseLeave cannot shrink the panel after the
        /// pointer comes back. Only the grid and the three main-menu buttons are enlarged here.
        /// PictureModeGrid, its buttons and BT_Close keep the sizes the tick gave them.
        /// </summary>
        private void ExpertControlGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            ExpertControlGrid.Opacity = 1;
            if (OfficeHD_available)
            {
                // With MyMenu.Size = 5 the grid becomes 116 wide with OfficeHD and 76.5 without,
                // and 50 high. Each button becomes 37 by 50.
                ExpertControlGrid.Width = 23.2 * MyMenu.Size;
            }
            else
            {
                ExpertControlGrid.Width = 15.3 * MyMenu.Size;
            }
            ExpertControlGrid.Height = 10 * MyMenu.Size;

            //Hauptmenu:
            BT_ExpertControl.Width = 7.4 * MyMenu.Size;
            BT_ExpertControl.Height = 10 * MyMenu.Size;

            BT_SaveImage.Width = 7.4 * MyMenu.Size;
            BT_SaveImage.Height = 10 * MyMenu.Size;

            BT_OfficeHD.Width = 7.4 * MyMenu.Size;
            BT_OfficeHD.Height = 10 * MyMenu.Size;

            // A null StylusDevice means plain mouse input. Only then is the swallow flag cleared,
            // so a pen or touch tap on a faded panel is still swallowed by the OfficeHD click
            // handler.
            if (e.StylusDevice == null) //Keine Berührung durch Stift
                Opacity_Null_Expert = false;
        }

        /// <summary>
        /// Stop followed by Start restarts the interval, so the tick fires one full interval after
        /// the most recent MouseLeave.
        /// </summary>
        private void ExpertControlGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            ExpertControl_Leave_Timer.Start();
        }
        /*
         * END
         */

        /* Expert Button Events         | Vision6
         */
        private void TC_ExpertControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each page's loader is called directly with an empty
            // DependencyPropertyChangedEventArgs; the loaders never read e. Selecting the close
            // tab closes the panel instead of loading a page.
            if (TC_ExpertControl.SelectedItem == TbI_Picture)
            {
                TbI_Picture_IsVisibleChanged(sender, new DependencyPropertyChangedEventArgs());
                return;
            }
            if (TC_ExpertControl.SelectedItem == TbI_Picture_stabilizer)
            {
                TbI_Picture_stabilizer_IsVisibleChanged(sender, new DependencyPropertyChangedEventArgs());
                return;
            }
            if (TC_ExpertControl.SelectedItem == TbI_PsuedoColor)
            {
                TbI_PsuedoColor_IsVisibleChanged(sender, new DependencyPropertyChangedEventArgs());
                return;
            }
            if (TC_ExpertControl.SelectedItem == TbI_Camera)
            {
                TbI_Camera_IsVisibleChanged(sender, new DependencyPropertyChangedEventArgs());
                return;
            }
            if (TC_ExpertControl.SelectedItem == TbI_Options)
            {
                TbI_Options_IsVisibleChanged(sender, new DependencyPropertyChangedEventArgs());
                return;
            }
            if (TC_ExpertControl.SelectedItem == TbI_KameraTeilung)
            {
                TbI_KameraTeilung_IsVisibleChanged(sender, new DependencyPropertyChangedEventArgs());
                return;
            }
            if (TC_ExpertControl.SelectedItem == TbI_Close)
            {
                Close_ExpertControl();
                return;
            }
        }
        /// <summary>
        /// Copies brightness, contrast, rotation, grayscale state, save folder and save format from
        /// MyMenu into the picture page. Enum values not listed in a switch leave the matching
        /// radio buttons as they were.
        /// </summary>
        private void TbI_Picture_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Sl_Helligkeit.Value = MyMenu.GetValue(OSDMenu.e_Menupos.Helligkeit);
            Sl_Kontrast.Value = MyMenu.GetValue(OSDMenu.e_Menupos.Kontrast);
            switch (MyMenu.GetRotation())
            {
                case OSDMenu.e_Rotate.None:
                    RB_Rotate_None.IsChecked = true;
                    break;
                case OSDMenu.e_Rotate.Spiegeln:
                    RB_Rotate_Mirror.IsChecked = true;
                    break;
                case OSDMenu.e_Rotate.Kopfstellen:
                    RB_Rotate_Flip.IsChecked = true;
                    break;
                case OSDMenu.e_Rotate.Spiegeln_Kopfstellen:
                    RB_Rotate_MirrorFlip.IsChecked = true;
                    break;
                default:
                    break;
            }

            // Setting IsChecked raises Checked or Unchecked only when the value actually changes.
            // When Init_Done is true, those handlers write the same state back to MyMenu.
            ChB_Grayscale_Available.IsChecked = MyMenu.Graustufen_verfuegbar;
            switch (MyMenu.GetModus())
            {
                case OSDMenu.e_Modus.Graustufen:
                    Chb_Grayscale.IsChecked=true;
                    break;
                case OSDMenu.e_Modus.Echtfarbe:
                case OSDMenu.e_Modus.Falschfarbe:
                    Chb_Grayscale.IsChecked = false;
                    break;
            }

            TB_Save_Image_Filename.Text = MyMenu.Save_Image_Folder;
            switch (MyMenu.Save_Image_Format)
            {
                case Vision6Grabber.Grabber.ImageFormat.IF_BMP:
                    RB_IF_BMP.IsChecked = true;
                    break;
                case Vision6Grabber.Grabber.ImageFormat.IF_JPG:
                    RB_IF_JPG.IsChecked = true;
                    break;
                case Vision6Grabber.Grabber.ImageFormat.IF_PNG:
                    RB_IF_PNG.IsChecked = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The int cast drops the fraction, so a slider value of 37.8 is sent as 37. UpdateOSD
        /// follows each setter so the on-screen menu shows the new value.
        /// </summary>
        private void Sl_Helligkeit_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if(Init_Done)
            {
                MyMenu.SetHelligkeit((int)Sl_Helligkeit.Value);
                MyMenu.UpdateOSD();
            }
        }
        private void Sl_Kontrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                MyMenu.SetKontrast((int)Sl_Kontrast.Value);
                MyMenu.UpdateOSD();
            }
        }
        /// <summary>
        /// All four rotation radios share this handler. It checks every button instead of sender;
        /// in one group only one button is checked, so exactly one Rotate call is made.
        /// </summary>
        private void RB_Rotate_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                if (RB_Rotate_None.IsChecked == true) MyMenu.Rotate(OSDMenu.e_Rotate.None);
                if (RB_Rotate_Mirror.IsChecked == true) MyMenu.Rotate(OSDMenu.e_Rotate.Spiegeln);
                if (RB_Rotate_Flip.IsChecked == true) MyMenu.Rotate(OSDMenu.e_Rotate.Kopfstellen);
                if (RB_Rotate_MirrorFlip.IsChecked == true) MyMenu.Rotate(OSDMenu.e_Rotate.Spiegeln_Kopfstellen);
            }
        }
        private void ChB_Grayscale_Available_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                MyMenu.Graustufen_verfuegbar = true;
            }
        }
        /// <summary>
        /// Clearing the grayscale checkbox runs ChB_Grayscale_Unchecked, which leaves Graustufen
        /// mode. The page is then reloaded so every control matches MyMenu.
        /// </summary>
        private void ChB_Grayscale_Available_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                MyMenu.Graustufen_verfuegbar = false;
                Chb_Grayscale.IsChecked = false;
                TbI_Picture_IsVisibleChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }
        private void ChB_Grayscale_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                MyMenu.ChangeModus(OSDMenu.e_Modus.Graustufen);
                TbI_Picture_IsVisibleChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }
        /// <summary>
        /// Only Graustufen mode is switched to Echtfarbe; if the mode is Falschfarbe, unchecking
        /// changes nothing in MyMenu.
        /// </summary>
        private void ChB_Grayscale_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                if(MyMenu.GetModus()==OSDMenu.e_Modus.Graustufen)
                    MyMenu.ChangeModus(OSDMenu.e_Modus.Echtfarbe);
                TbI_Picture_IsVisibleChanged(this, new DependencyPropertyChangedEventArgs());
            }
        }
        /// <summary>
        /// The stabilizer checkbox handlers have no Init_Done check. Setting IsChecked here
        /// therefore calls SetBildstabilisator whenever the loaded state differs from the checkbox.
        /// </summary>
        private void TbI_Picture_stabilizer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (MyMenu.isBildstabilistaor())
                ChB_Picture_stabilizer.IsChecked = true;
            else
                ChB_Picture_stabilizer.IsChecked = false;

            Sl_Abweichung.Value = MyMenu.GetValue(OSDMenu.e_Menupos.Abweichung);
            Sl_Toleranz.Value = MyMenu.GetValue(OSDMenu.e_Menupos.Toleranz);
        }
        private void ChB_Picture_stabilizer_Checked(object sender, RoutedEventArgs e)
        {
            MyMenu.SetBildstabilisator(true);
        }
        private void ChB_Picture_stabilizer_Unchecked(object sender, RoutedEventArgs e)
        {
            MyMenu.SetBildstabilisator(false);
        }
        private void Sl_Abweichung_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                // The byte cast drops the fraction, e.g. 12.9 becomes 12, and it expects the
                // slider range to stay within 0 to 255.
                MyMenu.SetAbweichung((byte)Sl_Abweichung.Value);
                MyMenu.UpdateOSD();
            }
        }
        private void Sl_Toleranz_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                MyMenu.SetToleranz((byte)Sl_Toleranz.Value);
                MyMenu.UpdateOSD();
            }
        }
        /// <summary>
        /// Loads the pseudo-color page. Color indexes 0 to 10 map to RB_FF_0 to RB_FF_10, and any
        /// other index leaves the radios unchanged. The Schwelle value is converted for the slider,
        /// and Sl_Schwelle_ValueChanged applies the reverse conversion.
        /// </summary>
        private void TbI_PsuedoColor_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            switch (MyMenu.GetModus())
            {
                case OSDMenu.e_Modus.Falschfarbe:
                    ChB_PseudoColor.IsChecked = true;
                    break;
                case OSDMenu.e_Modus.Echtfarbe:
                case OSDMenu.e_Modus.Graustufen:
                    ChB_PseudoColor.IsChecked = false;
                    break;
            }

            switch (MyMenu.getPseudoColor())
            {
                case 0:
                    RB_FF_0.IsChecked = true;
                    break;
                case 1:
                    RB_FF_1.IsChecked = true;
                    break;
                case 2:
                    RB_FF_2.IsChecked = true;
                    break;
                case 3:
                    RB_FF_3.IsChecked = true;
                    break;
                case 4:
                    RB_FF_4.IsChecked = true;
                    break;
                case 5:
                    RB_FF_5.IsChecked = true;
                    break;
                case 6:
                    RB_FF_6.IsChecked = true;
                    break;
                case 7:
                    RB_FF_7.IsChecked = true;
                    break;
                case 8:
                    RB_FF_8.IsChecked = true;
                    break;
                case 9:
                    RB_FF_9.IsChecked = true;
                    break;
                case 10:
                    RB_FF_10.IsChecked = true;
                    break;
                default:
                    break;
            }

            Sl_Schwelle.Value = MyMenu.ConvertSchwelleToSlider(MyMenu.GetValue(OSDMenu.e_Menupos.Schwelle));
            Sl_Breite.Value = MyMenu.GetValue(OSDMenu.e_Menupos.Steilheit);

            // The correction checkbox is shown only for the CCUIV and CCU41 device types. Hidden,
            // unlike Collapsed, keeps its layout space, so the other controls do not move.
            if (Grabber != null && (Grabber.getControlType() == eDeviceType.DT_CCUIV || Grabber.getControlType() == eDeviceType.DT_CCU41))
            {
                ChB_Korrektur.Visibility = Visibility.Visible;
            }
            else
            {
                ChB_Korrektur.Visibility = Visibility.Hidden;
            }
            ChB_Korrektur.IsChecked = MyMenu.Korrektur;
        }
        private void ChB_PseudoColor_Checked(object sender, RoutedEventArgs e)
        {
            MyMenu.ChangeModus(OSDMenu.e_Modus.Falschfarbe);
        }
        /// <summary>
        /// Only Falschfarbe is reverted to Echtfarbe, so unchecking never leaves Graustufen mode.
        /// </summary>
        private void ChB_PseudoColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (MyMenu.GetModus() == OSDMenu.e_Modus.Falschfarbe)
            {
                MyMenu.ChangeModus(OSDMenu.e_Modus.Echtfarbe);
            }
        }
        /// <summary>
        /// All eleven color radios share this handler. Like the rotation handler, it reads every
        /// button's state instead of sender.
        /// </summary>
        private void RB_FF_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                if (RB_FF_0.IsChecked == true) MyMenu.SetColor(0);
                if (RB_FF_1.IsChecked == true) MyMenu.SetColor(1);
                if (RB_FF_2.IsChecked == true) MyMenu.SetColor(2);
                if (RB_FF_3.IsChecked == true) MyMenu.SetColor(3);
                if (RB_FF_4.IsChecked == true) MyMenu.SetColor(4);
                if (RB_FF_5.IsChecked == true) MyMenu.SetColor(5);
                if (RB_FF_6.IsChecked == true) MyMenu.SetColor(6);
                if (RB_FF_6.IsChecked == true) MyMenu.SetColor(6);
                if (RB_FF_7.IsChecked == true) MyMenu.SetColor(7);
                if (RB_FF_8.IsChecked == true) MyMenu.SetColor(8);
                if (RB_FF_9.IsChecked == true) MyMenu.SetColor(9);
                if (RB_FF_10.IsChecked == true) MyMenu.SetColor(10);
            }
        }
        private void Sl_Schwelle_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                // ConvertSliderToSchwelle reverses the ConvertSchwelleToSlider mapping used by the
                // loader, so a value loaded and written back without change stays the same.
                MyMenu.SetSchwelle(MyMenu.ConvertSliderToSchwelle(Sl_Schwelle.Value));
                MyMenu.UpdateOSD();
            }
        }
        private void Sl_Breite_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                MyMenu.SetSteilheit((byte)Sl_Breite.Value);
                MyMenu.UpdateOSD();
            }
        }
        private void ChB_Korrektur_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
                MyMenu.Korrektur = true;
        }
        private void ChB_Korrektur_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
                MyMenu.Korrektur = false;
        }
        /// <summary>
        /// Does nothing without a Grabber. The camera group appears only for two or more cameras,
        /// and the third radio only when the count is exactly 3. ShowSliderforCam runs before the
        /// slider values are loaded, so the device-type enable states are already set when those
        /// values arrive.
        /// </summary>
        private void TbI_Camera_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Grabber != null)
            {
                int cam = Grabber.getCamAnz();
                if (cam > 1)
                {
                    GB_ChangeCam.Visibility = Visibility.Visible;
                    if (cam == 3)
                    {
                        RB_ChangeCam_3.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        RB_ChangeCam_3.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    GB_ChangeCam.Visibility = Visibility.Collapsed;
                }

                // A Kamera value outside 1 to 3 leaves all three radios as they were.
                if (MyMenu.Kamera == 1)
                {
                    RB_ChangeCam_1.IsChecked = true;
                }
                else if (MyMenu.Kamera == 2)
                {
                    RB_ChangeCam_2.IsChecked = true;
                }
                else if (MyMenu.Kamera == 3)
                {
                    RB_ChangeCam_3.IsChecked = true;
                }
                ShowSliderforCam();

                ChB_AutoFocus.IsChecked = MyMenu.isAutoFocus();
                Sl_Belichtungszeit.Value = MyMenu.GetValue(OSDMenu.e_Menupos.Belichtungszeit);
                Sl_Schaerfe.Value = MyMenu.GetValue(OSDMenu.e_Menupos.Schaerfe);
                Sl_Saettigung.Value = MyMenu.GetValue(OSDMenu.e_Menupos.Saettigung);
                Sl_Farbverstaerkung.Value = MyMenu.GetValue(OSDMenu.e_Menupos.Farbverstaerkung);
                // Both PAL and NTSC radios are set explicitly, so the pair matches PAL_Mode no
                // matter which one was checked before.
                RB_PAL_Mode_PAL.IsChecked = MyMenu.PAL_Mode;
                RB_PAL_Mode_NTSC.IsChecked = !MyMenu.PAL_Mode;
            }
        }
        /// <summary>
        /// Device types are grouped as in ShowSliderforCam: the WDMv2, deicam and TCPIP types store
        /// the MKI flag, the WDMv1, CCUIV and CCU41 types store the CCU flag, and others are
        /// ignored. Grabber has to be non-null whenever Init_Done is true, because it is used here
        /// without a check.
        /// </summary>
        private void ChB_HighResMode_Checked(object sender, RoutedEventArgs e)
        {
            if(Init_Done)
                switch (Grabber.getControlType())
                {
                    case eDeviceType.DT_WDMv2: //MKI
                    case eDeviceType.DT_deicam:
                    case eDeviceType.DT_TCPIP:
                        MyMenu.HighResMode_MKI = true;
                        break;
                    case eDeviceType.DT_WDMv1: //CCU -> geht sowohl mit WDMv1 als auch CCU funktioniert
                    case eDeviceType.DT_CCUIV:
                    case eDeviceType.DT_CCU41:
                        MyMenu.HighResMode_CCU = true;
                        break;
                    default:
                        break;
                }
        }
        private void ChB_HighResMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
                switch (Grabber.getControlType())
                {
                    case eDeviceType.DT_WDMv2: //MKI
                    case eDeviceType.DT_deicam:
                    case eDeviceType.DT_TCPIP:
                        MyMenu.HighResMode_MKI = false;
                        break;
                    case eDeviceType.DT_WDMv1: //CCU -> geht sowohl mit WDMv1 als auch CCU funktioniert
                    case eDeviceType.DT_CCUIV:
                    case eDeviceType.DT_CCU41:
                        MyMenu.HighResMode_CCU = false;
                        break;
                    default:
                        break;
                }
        }
        private void RB_PAL_Mode_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                    // Both radios share this handler and read only the PAL button. The cast to
                    // bool expects the radio not to be in the indeterminate (null) state.
                    MyMenu.PAL_Mode = (bool)RB_PAL_Mode_PAL.IsChecked;
            }
        }        
        /// <summary>
        /// Sets, per device type, whether the high-resolution checkbox and PAL group are visible
        /// and which of the four camera sliders are enabled. An unlisted type leaves every control
        /// as it was. Setting ChB_HighResMode.IsChecked can raise its Checked or Unchecked handler,
        /// which stores the same flag back.
        /// </summary>
        private void ShowSliderforCam()
        {
            if(Grabber != null)
            switch (Grabber.getControlType())
                    {
                        case eDeviceType.DT_CCUIV:
                        case eDeviceType.DT_CCU41:
                        case eDeviceType.DT_WDMv1:
                            // For the CCU group, the high-resolution and PAL options are shown
                            // only when isWindwos8_1 is true. Exposure and sharpness stay enabled
                            // either way.
                            if (isWindwos8_1)
                            {
                                ChB_HighResMode.Visibility = Visibility.Visible;
                                GB_PAL_Mode.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                ChB_HighResMode.Visibility = Visibility.Hidden;
                                GB_PAL_Mode.Visibility = Visibility.Hidden;
                            }

                            Sl_Belichtungszeit.IsEnabled = true;
                            Sl_Schaerfe.IsEnabled = true;
                            Sl_Saettigung.IsEnabled = false;
                            Sl_Farbverstaerkung.IsEnabled = false;

                            ChB_HighResMode.IsChecked = MyMenu.HighResMode_CCU;
                            break;
                        case eDeviceType.DT_KLV_Victor:
                            ChB_HighResMode.Visibility = Visibility.Hidden;
                            GB_PAL_Mode.Visibility = Visibility.Hidden;

                            Sl_Belichtungszeit.IsEnabled = true;
                            Sl_Schaerfe.IsEnabled = true;
                            Sl_Saettigung.IsEnabled = false;
                            Sl_Farbverstaerkung.IsEnabled = false;
                            break;
                        // This group is the only one with all four sliders enabled and no
                        // high-resolution or PAL option.
                        case eDeviceType.DT_onvif:
                        case eDeviceType.DT_Kyocera:
                            ChB_HighResMode.Visibility = Visibility.Hidden;
                            GB_PAL_Mode.Visibility = Visibility.Hidden;

                            Sl_Belichtungszeit.IsEnabled = true;
                            Sl_Schaerfe.IsEnabled = true;
                            Sl_Saettigung.IsEnabled = true;
                            Sl_Farbverstaerkung.IsEnabled = true;
                            break;
                        // These types show the high-resolution checkbox but disable all four
                        // sliders.
                        case eDeviceType.DT_WDMv2:
                        case eDeviceType.DT_deicam:
                        case eDeviceType.DT_TCPIP:
                            ChB_HighResMode.Visibility = Visibility.Visible;
                            GB_PAL_Mode.Visibility = Visibility.Hidden;

                            Sl_Belichtungszeit.IsEnabled = false;
                            Sl_Schaerfe.IsEnabled = false;
                            Sl_Saettigung.IsEnabled = false;
                            Sl_Farbverstaerkung.IsEnabled = false;

                            ChB_HighResMode.IsChecked = MyMenu.HighResMode_MKI;
                            break;
                        default:
                            break;
                    }
        }
        /// <summary>
        /// Switches autofocus on, then replaces BT_AutoFocus's content with a new Image from the
        /// af_on.png pack resource. Stretch.Fill makes the image fill the button.
        /// </summary>
        private void ChB_AutoFocus_Checked(object sender, RoutedEventArgs e)
        {
            if(Init_Done)
            {
                System.Windows.Media.ImageSource imgSoure = (System.Windows.Media.ImageSource)new System.Windows.Media.ImageSourceConverter().ConvertFromString("pack://application:,,,/Images/af_off.png");
                MyMenu.ChangeAutoFocus(true);
                imgSoure = (System.Windows.Media.ImageSource)new System.Windows.Media.ImageSourceConverter().ConvertFromString("pack://application:,,,/Images/af_on.png");
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                image.Stretch = System.Windows.Media.Stretch.Fill;
                image.Source = imgSoure;
                this.BT_AutoFocus.Content = image;
            }
        }
        /// <summary>
        /// Mirrors the checked handler, showing af_off.png after switching autofocus off.
        /// </summary>
        private void ChB_AutoFocus_Unchecked(object sender, RoutedEventArgs e)
        {
            if(Init_Done)
            {
                System.Windows.Media.ImageSource imgSoure = (System.Windows.Media.ImageSource)new System.Windows.Media.ImageSourceConverter().ConvertFromString("pack://application:,,,/Images/af_off.png");
                MyMenu.ChangeAutoFocus(false);

                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                image.Stretch = System.Windows.Media.Stretch.Fill;
                image.Source = imgSoure;
                this.BT_AutoFocus.Content = image;

            }
        }
        private void Sl_Belichtungszeit_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                // Same byte-cast rule as the other sliders: the fraction is dropped and the range
                // has to fit 0 to 255.
                MyMenu.SetBelichtungszeit((byte)Sl_Belichtungszeit.Value);
                MyMenu.UpdateOSD();
            }
        }
        private void Sl_Schaerfe_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                MyMenu.SetSchaerfe((byte)Sl_Schaerfe.Value);
                MyMenu.UpdateOSD();
            }
        }
        private void Sl_Saettigung_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                MyMenu.SetSaettigung((byte)Sl_Saettigung.Value);
                MyMenu.UpdateOSD();
            }
        }
        private void Sl_Farbverstaerkung_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Init_Done)
            {
                MyMenu.SetFarbverstaerkung((byte)Sl_Farbverstaerkung.Value);
                MyMenu.UpdateOSD();
            }
        }
        /// <summary>
        /// All three camera radios share this handler. After MyMenu.Kamera is set, ShowSliderforCam
        /// reapplies the device-type layout for the camera now selected.
        /// </summary>
        private void RB_ChangeCam_Checked(object sender, RoutedEventArgs e)
        {
            if (Init_Done)
            {
                if (RB_ChangeCam_1.IsChecked == true)
                    MyMenu.Kamera = 1;
                if (RB_ChangeCam_2.IsChecked == true)
                    MyMenu.Kamera = 2;
                if (RB_ChangeCam_3.IsChecked == true)
                    MyMenu.Kamera = 3;

                ShowSliderforCam();
            }
        }
        /*
         * END
         */
    }
}
