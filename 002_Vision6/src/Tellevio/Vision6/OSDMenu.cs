/*
 * Drives an on-screen menu that adjusts image and camera parameters for up to two preview
 * channels, sends each change to the Grabber at once, and keeps profiles in an XML settings file
 * under the user's Personal folder. The constructor sets defaults, loads the settings file, and
 * repairs it with CheckMyOptions and then CheckProfilData. After that, next() selects an item,
 * Plus()/Minus() change its value, and a 2.5 second timer hides the menu. Two parallel field sets
 * hold the primary and the Cam2_ values. Most members choose between them through p_DeviceID and
 * Grabber.is2PreviewSystem(), while the Camid overloads choose by argument.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Shapes;
using System.Xml;
using System.Xml.Serialization;

namespace Tellevio.Vision6
{
    /// <summary>
    /// Holds the whole adjustable state twice, once in the plain fields and once in the Cam2_
    /// fields, and forwards every change to the Grabber as it happens. Stored and shown values
    /// differ for brightness and contrast. The fields hold signed driver values, while the progress
    /// bar and the profile use a 0..50 index that GetValue and SaveProfil compute and Load_Profile
    /// and the Set methods reverse. Threshold uses yet another scale, translated by the two
    /// conversion methods in the FARBSCHWELLE region.
    /// </summary>
    public class OSDMenu
    {
        #region Consts

        /// <summary>
        /// Brightness moves in steps of 10, giving 51 positions that are shown and stored as 0..50,
        /// with 25 meaning 0.
        /// </summary>
        private const int Helligkeit_min = -250;
        /// <summary>
        /// Plus and Minus step only while the value is below the maximum or above the minimum. From
        /// 0, brightness reaches exactly 250 after 25 presses and then stays there, still resent on
        /// each press.
        /// </summary>
        private const int Helligkeit_step = 10;
        private const int Helligkeit_max = 250;

        /// <summary>
        /// Contrast uses the same 0..50 index scheme as brightness, but in steps of 5: index =
        /// (Kontrast + 125) / 5. So 0 maps to 25, -40 maps to 17 and 125 maps to 50.
        /// </summary>
        private const int Kontrast_min = -125;
        private const int Kontrast_step = 5;
        private const int Kontrast_max = 125;

        /// <summary>
        /// Threshold is held as a raw byte 0..255. The OSD bar runs 0..117, and
        /// ConvertSchwelleToSlider and ConvertSliderToSchwelle translate between the two with a
        /// piecewise scale that is finest in the middle band.
        /// </summary>
        private const int Schwelle_min = 0;
        private const int Schwelle_max = 255;
        private const int Schwelle_OSD_max = 117;                                            // max Wert der Schwelle im OSD

        /// <summary>
        /// Steepness, sharpness, exposure, saturation and colour gain are plain counters stepped by
        /// one. These min and max values serve both as the Plus/Minus limits and as the bar range
        /// that GetValue sets.
        /// </summary>
        private const int Steilheit_min = 0;
        private const int Steilheit_max = 35;

        private const int Schaerfe_min = 0;
        private const int Schaerfe_max = 15;

        /// <summary>
        /// Exposure 0 has a special meaning throughout the class. It selects full automatic
        /// exposure on the camera, and GetValue_ToString shows Auto instead of a number.
        /// </summary>
        private const int Belichtungszeit_min = 0;
        private const int Belichtungszeit_max = 21;

        private const int Saettigung_min = 0;
        private const int Saettigung_max = 14;

        private const int Farbverstaerkung_min = 0;
        private const int Farbverstaerkung_max = 14;

        /// <summary>
        /// Deviation and tolerance are only reachable in the menu while the active camera's image
        /// stabiliser is on; see the end-of-list rule in next().
        /// </summary>
        private const int Abweichung_min = 0;
        private const int Abweichung_max = 40;

        private const int Toleranz_min = 0;
        private const int Toleranz_max = 50;

        #endregion

        /// <summary>
        /// Menu items. None means the OSD is closed. next() walks a subset of these depending on
        /// the active mode and the control device type, and ToString() supplies each label.
        /// </summary>
        public enum e_Menupos { None, Kontrast, Helligkeit, Saettigung, Farbverstaerkung, Line, Sprache, Korrektur, Farbe, Schwelle, Steilheit, Belichtungszeit, Schaerfe, Abweichung, Toleranz };
        /// <summary>
        /// The numeric values are written to the profile as bytes (Picture.Modus) and cast back on
        /// load. Reordering these members would change what stored profiles mean.
        /// </summary>
        public enum e_Modus { Echtfarbe, Graustufen, Falschfarbe };
        /// <summary>
        /// Stored like e_Modus, as a byte in Picture.Rotation. Rotate() cycles the members in
        /// declaration order, and the last member sets both the mirror flag and the upside-down
        /// flag.
        /// </summary>
        public enum e_Rotate { None, Spiegeln, Kopfstellen, Spiegeln_Kopfstellen };

        public delegate void OnChangeModusEventHandler();
        /// <summary>
        /// Raised at the end of every ChangeModus overload that takes a mode, including the calls
        /// from Grabber_Init and Load_Profile, so handlers also run during initialisation and
        /// profile loads.
        /// </summary>
        public event OnChangeModusEventHandler ChangeModusEvent;

        /// <summary>
        /// Auto-hide timer. Each user action restarts it with Stop then Start, and its tick closes
        /// the menu.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer ShowTimer;
        /// <summary>
        /// Receives every camera and video command. Two overload families are used: a form without
        /// a channel id for the device-selected paths, and a form with an explicit 1 or 2 for the
        /// per-channel paths.
        /// </summary>
        private Tellevio.Vision6Grabber.Grabber Grabber;
        private System.Windows.Controls.Label OSDLabel;
        private System.Windows.Controls.ProgressBar PB_OSD;
        /// <summary>
        /// Read line overlay. Its thickness follows Size, its visibility follows Read_Line_On_Off,
        /// and its colour is black except in false-colour mode, where it takes the active
        /// foreground colour.
        /// </summary>
        private System.Windows.Shapes.Line Read_Line;

        /// <summary>
        /// Deserialised settings document. The constructor ends with CheckProfilData, which creates
        /// a fresh document when loading failed. Later code dereferences it and its Einstellungen
        /// node without checks.
        /// </summary>
        private Tellevio_Vision6 MyOptions;
        /// <summary>
        /// Invoked by Load_Profile with the loaded profile after all of the profile's values have
        /// been applied.
        /// </summary>
        private del_WindowChange WindowChange;
        private Tellevio.Vision6Grabber.TellevioLogWirteLine WriteLine;

        /// <summary>
        /// Full path of einstellungen.xml in the user's Personal folder. It is read by the
        /// constructor and FactoryReset, and rewritten by SaveProfil, FactoryReset and the MK1_Key
        /// setter.
        /// </summary>
        private string MyOptionsPath;

        private string p_Save_Image_Folder;
        private Tellevio.Vision6Grabber.Grabber.ImageFormat p_Save_Image_Format;

        /// <summary>
        /// Camera number chosen through the Kamera property; ChangeCam cycles it through 1..3.
        /// ControlDevice_Init passes it to Grabber.ChangeCam.
        /// </summary>
        private byte p_Kamera;
        /// <summary>
        /// Either 1 or 2. On a two-preview system, a value above 1 makes the device-selected
        /// members read and write the Cam2_ fields; otherwise they use the plain fields. Only the
        /// Kamera setter changes it.
        /// </summary>
        private byte p_DeviceID;

        private Tellevio.Vision6Grabber.eKameraTeilung p_Kamerateilung;
        private Tellevio.Vision6Grabber.eKT_PIP p_PiP_Position;
        private byte p_PiP_Size;
        /// <summary>
        /// Saved as Einstellungen.Transparenz. This class keeps the number for saving and sets no
        /// control opacity itself.
        /// </summary>
        private double p_Opacity;
        private byte p_Size;
        private bool p_TabletModus;
        /// <summary>
        /// FactoryReset keeps this value and p_MK1_Key across a reset.
        /// </summary>
        private UInt32 p_Protokoll;
        private string p_MK1_Key;
        private bool p_CamSound;
        private bool p_AutoFocus_Auto_Funktion;
        private bool p_AutoFocus_Prim_Funktion;
        private bool p_12_Prim_Funktion;
        private bool p_RightClickZoom;
        /// <summary>
        /// The CCU offset property setters send the offsets to the Grabber. Load_Profile writes
        /// these backing fields directly, so loaded offsets reach the hardware only on the next
        /// Grabber_Init.
        /// </summary>
        private UInt32 p_CCU_Offset_Top;
        private UInt32 p_CCU_Offset_Left;
        private bool p_PAL_Mode;
        private bool p_HighResMode_CCU;
        private bool p_HighResMode_MKI;
        /// <summary>
        /// Re-entrancy flag for Load_Profile. While it is true, a further Load_Profile call returns
        /// false without doing anything.
        /// </summary>
        private bool Loading_Profile;
        #region OSDMenu
        /// <summary>
        /// The OSD item currently shown; None while the menu is hidden.
        /// </summary>
        e_Menupos Menupos;

        /// <summary>
        /// Number of profiles offered, saved as Einstellungen.Profiles. This class only stores it.
        /// </summary>
        byte p_Max_Profiels;
        bool p_PowerManagement;
        /// <summary>
        /// Pseudo-colour combination index 0..10. ChangeColor(byte) maps it to a
        /// foreground/background pair.
        /// </summary>
        byte Farbpos;
        e_Modus Modus;
        /// <summary>
        /// When false, ChangeModus replaces a grayscale request with false colour, and the mode
        /// cycle skips grayscale.
        /// </summary>
        bool p_Graustufen_verfuegbar;
        bool AutoFocus;
        e_Rotate RotateType;
        /// <summary>
        /// Brightness and contrast are kept separately for each of the three modes. The active
        /// camera's mode decides which pair Plus, Minus, GetValue and the Set methods touch. Values
        /// are signed driver values, e.g. Helligkeit in -250..250 and Kontrast in -125..125.
        /// </summary>
        int Helligkeit;
        int Kontrast;
        int Pseudo_Helligkeit;
        int Pseudo_Kontrast;
        int Graustufen_Helligkeit;
        int Graustufen_Kontrast;
        byte Schaerfe;
        /// <summary>
        /// Raw threshold 0..255. The OSD shows it through ConvertSchwelleToSlider.
        /// </summary>
        byte Schwelle;
        byte Steilheit;
        /// <summary>
        /// 0 means automatic exposure; any other value is a manual shutter value. See
        /// ControlDevice_Init and the exposure cases of Plus and Minus.
        /// </summary>
        byte Belichtungszeit;
        byte Saettigung;
        byte Farbverstaerkung;
        byte Abweichung;
        byte Toleranz;
        /// <summary>
        /// Image stabiliser. When it is on, next() appends Abweichung and Toleranz after the last
        /// regular menu item.
        /// </summary>
        bool Bildstabilistator;
        bool p_Read_Line_On_Off;
        int p_Read_Line_Pos;
        Color ForeGroundColor;
        Color BackGroundColor;
        /// <summary>
        /// Correction flag of the plain field set. The Korrektur property reads and writes either
        /// this flag or p_Cam2_Korrektur, depending on the active device.
        /// </summary>
        bool p_Korrektur;
        #endregion
        #region Cam2_Profile
        /// <summary>
        /// Mirror of the plain image fields for the second preview channel. It is used when
        /// p_DeviceID is above 1 on a two-preview system, and by every Camid == 2 overload.
        /// </summary>
        byte Cam2_Farbpos;
        e_Modus Cam2_Modus;
        bool Cam2_AutoFocus;
        e_Rotate Cam2_RotateType;
        int Cam2_Helligkeit;
        int Cam2_Kontrast;
        int Cam2_Pseudo_Helligkeit;
        int Cam2_Pseudo_Kontrast;
        int Cam2_Graustufen_Helligkeit;
        int Cam2_Graustufen_Kontrast;
        byte Cam2_Schaerfe;
        byte Cam2_Schwelle;
        byte Cam2_Steilheit;
        byte Cam2_Belichtungszeit;
        byte Cam2_Saettigung;
        byte Cam2_Farbverstaerkung;
        byte Cam2_Abweichung;
        byte Cam2_Toleranz;
        bool Cam2_Bildstabilistator;
        Color Cam2_ForeGroundColor;
        Color Cam2_BackGroundColor;
        bool p_Cam2_Korrektur;
        #endregion
        /// <summary>
        /// The order of steps matters. The UI references and the Grabber are stored first, because
        /// later steps send commands: setColor calls and the CCU offset setters. Then defaults are
        /// set, the image folder is created, and the settings file is loaded or seeded from
        /// default.xml. The file is repaired twice, and the timer is prepared last. No profile is
        /// applied here; callers use Load_Profile or Kamera for that.
        /// </summary>
        public OSDMenu(Tellevio.Vision6Grabber.Grabber p_Grabber, System.Windows.Controls.Label p_OSDLabel, System.Windows.Controls.ProgressBar p_PB_OSD, System.Windows.Shapes.Line p_Read_Line, del_WindowChange p_Delegate, Tellevio.Vision6Grabber.TellevioLogWirteLine pWriteLine)
        {
            WriteLine = pWriteLine;

            Grabber = p_Grabber;
            OSDLabel = p_OSDLabel;
            PB_OSD = p_PB_OSD;
            Read_Line = p_Read_Line;
            WindowChange = p_Delegate;

            #region Einstellungen

            // The menu starts closed, so the first next() opens it on Kontrast.
            Menupos = e_Menupos.None;

            // Load_Profile replaces this with Einstellungen.Profiles.
            p_Max_Profiels = 3;

            Farbpos = 0;
            p_Graustufen_verfuegbar = false;
            Modus = e_Modus.Echtfarbe;
            p_Kamera = 1;
            p_DeviceID = 1;
            AutoFocus = false;
            p_Korrektur = false;
            RotateType = e_Rotate.None;
            Helligkeit = 0;
            Kontrast = 0;
            Pseudo_Helligkeit = 0;
            Pseudo_Kontrast = 0;
            Graustufen_Helligkeit = 0;
            Graustufen_Kontrast = 0;
            // Start-up values for the primary camera, used until Load_Profile overwrites them.
            // Exposure 8 is a manual shutter value, not automatic exposure.
            Schaerfe = 10;
            Schwelle = 120;
            Steilheit = 20;
            Belichtungszeit = 8;
            Saettigung = 8;
            Farbverstaerkung = 8;
            Bildstabilistator = false;
            Abweichung = 20;
            Toleranz = 25;
            ForeGroundColor = Color.Black;
            BackGroundColor = Color.Yellow;
            // Sends the default black-on-yellow pair for channel 1 to the Grabber straight away.
            // Channel 2 receives a pair further down.
            Grabber.setColor(1, ForeGroundColor, BackGroundColor);

            // The backing field is set directly rather than through Read_Line_On_Off, so the
            // line's visibility stays as the control was created.
            p_Read_Line_On_Off = false;
            p_Read_Line_Pos = 5;

            p_Opacity = .25;
            p_Size = 10;
            p_TabletModus = false;
            p_Protokoll = 0;
            p_MK1_Key = "";
            p_CamSound = false;
            // These three are plain properties, so assigning them only sets their backing fields.
            AutoFocus_Auto_Funktion = true;
            AutoFocus_Prim_Funktion = true;
            OneTwo_Prim_Funktion = true;
            p_Kamerateilung = Tellevio.Vision6Grabber.eKameraTeilung.KT_None;
            p_PiP_Position = Tellevio.Vision6Grabber.eKT_PIP.PIP_Right_Top;
            p_PiP_Size = 0;
            // The CCU offsets go through their properties, whose setters send VC_CCUOffsetLeft and
            // VC_CCUOffsetTop. The Grabber therefore receives both commands during construction.
            CCU_Offset_Left = 5;
            CCU_Offset_Top = 10;
            PAL_Mode = true;
            HighResMode_CCU = true;
            HighResMode_MKI = true;
            RightClickZoom = true;

            #endregion

            #region Cam2_Profile

            Cam2_Farbpos = 0;
            Cam2_Modus = e_Modus.Echtfarbe;
            Cam2_AutoFocus = false;
            Cam2_RotateType = e_Rotate.None;
            Cam2_Helligkeit = 0;
            Cam2_Kontrast = 0;
            Cam2_Pseudo_Helligkeit = 0;
            Cam2_Pseudo_Kontrast = 0;
            Cam2_Graustufen_Helligkeit = 0;
            Cam2_Graustufen_Kontrast = 0;
            Cam2_Schaerfe = 10;
            Cam2_Schwelle = 120;
            Cam2_Steilheit = 20;
            Cam2_Belichtungszeit = 8;
            Cam2_Saettigung = 8;
            Cam2_Farbverstaerkung = 8;
            Cam2_Bildstabilistator = false;
            Cam2_Abweichung = 20;
            Cam2_Toleranz = 25;
            Cam2_ForeGroundColor = Color.Black;
            Cam2_BackGroundColor = Color.Yellow;
            // Channel 2 is given the plain ForeGroundColor/BackGroundColor pair. At this point it
            // holds the same defaults as the Cam2 pair.
            Grabber.setColor(2, ForeGroundColor, BackGroundColor);
            p_Cam2_Korrektur = false;

            #endregion

            // Cleared before anything can call Load_Profile, so the first profile load is
            // accepted.
            Loading_Profile = false;

            #region MyOptions laden
            // Creating the Bilder folder also creates its parent folder, which the settings copy
            // below needs as its target directory. A failure is only logged, and the computed path
            // is kept.
            try
            {
                // Bilder Folder
                p_Save_Image_Folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Tellevio\Vision7\Bilder";
                if (Directory.Exists(p_Save_Image_Folder) == false) { Directory.CreateDirectory(p_Save_Image_Folder); }
            }
            catch (SystemException ex)
            {
                WriteLine(ex.ToString());
            }
            // Images start as BMP. Load_Profile replaces the format with the one saved in the
            // settings.
            p_Save_Image_Format = Tellevio.Vision6Grabber.Grabber.ImageFormat.IF_BMP;

            #region Options Laden
            // The settings file lives in the same folder as the image folder's parent.
            MyOptionsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Tellevio\Vision7\einstellungen.xml";
            // On first start, default.xml from the program folder is copied in. This copy sits
            // outside the try block, so an exception it raises leaves the constructor.
            if (File.Exists(MyOptionsPath) == false)
            {
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + "default.xml", MyOptionsPath);
            }
 
            WriteLine("Load settings...");
            try
            {
                // Deserialises the whole document. XmlResolver = null stops the reader from
                // resolving external resources such as DTDs. On any exception MyOptions stays
                // null, the error is logged, and CheckProfilData below builds a fresh document.
                XmlSerializer serializer = new XmlSerializer(typeof(Tellevio_Vision6));
                using Stream reader = new FileStream(MyOptionsPath, FileMode.Open);
                MyOptions = (Tellevio_Vision6)serializer.Deserialize(XmlReader.Create(reader, new XmlReaderSettings { XmlResolver = null }));
                reader.Close();

                // Runs before CheckProfilData, so for a node missing in the file, the defaults
                // written here are the ones that stay.
                CheckMyOptions();
                WriteLine("Load settings done");
            }
            catch (Exception ex)
            {
                WriteLine("Load settings failed");
                WriteLine(ex.ToString());
            }
            #endregion
            // Runs even when loading failed. It guarantees a document, a profile array and an
            // Einstellungen node, which later members dereference without checks.
            CheckProfilData();
            #endregion

            // Interval of 2.5 seconds; the TimeSpan arguments are days, hours, minutes, seconds
            // and milliseconds. The timer is started only by user actions and by ShowText_OSD.
            ShowTimer = new DispatcherTimer();
            ShowTimer.Tick += new EventHandler(ShowTimer_Tick);
            ShowTimer.Interval = new TimeSpan(0, 0, 0, 2, 500);
        }
        /// <summary>
        /// Second repair pass. It creates the document and a seven-slot profile array only when
        /// they are missing. For indices 0..6 it then creates each null profile, giving it the
        /// index as id, and each null sub-node, filled with defaults. Existing nodes keep their
        /// values. Unlike CheckMyOptions, it checks the RealColor, Grayscale and PseudoColor nodes
        /// even when Picture already exists, and it fills the read line defaults.
        /// </summary>
        public void CheckProfilData()
        {
            if (MyOptions == null) { MyOptions = new Tellevio_Vision6(); }
            #region Profil

            // Seven slots with ids 0..6. Profile 0 can be loaded, but SaveProfil never writes it.
            if (MyOptions.Profil == null) { MyOptions.Profil = new Tellevio_Vision6Profil[7]; }

            for (byte i = 0; i < 7; i++)
            {
                #region Profil
                if (MyOptions.Profil[i] == null)
                {
                    MyOptions.Profil[i] = new Tellevio_Vision6Profil();
                    // Only newly created profiles get an id here. Load_Profile and SaveProfil find
                    // profiles by this id, not by array position.
                    MyOptions.Profil[i].id = i;
                }
                #endregion
                #region Profil.Fenster
                if (MyOptions.Profil[i].Window == null)
                {
                    MyOptions.Profil[i].Window = new Tellevio_Vision6ProfilWindow();
                    MyOptions.Profil[i].Window.Top = 0;
                    MyOptions.Profil[i].Window.Left = 0;
                    MyOptions.Profil[i].Window.Width = 640;
                    MyOptions.Profil[i].Window.Height = 480;
                    // Window enums are stored as bytes and cast back by the code that applies the
                    // profile.
                    MyOptions.Profil[i].Window.WindowState = (byte)System.Windows.WindowState.Normal;
                    MyOptions.Profil[i].Window.SplitScreen_Position = (byte)MainWindow.e_Splitscreen_Position.Ss_Off;
                    MyOptions.Profil[i].Window.Read_Line = false;
                    MyOptions.Profil[i].Window.Read_Line_Pos = 5;
                }
                #endregion
                #region Profil.Camera
                if (MyOptions.Profil[i].Camera == null)
                {
                    MyOptions.Profil[i].Camera = new Tellevio_Vision6ProfilCamera();
                    // Adture carries the sharpness value: Load_Profile passes it to SetSchaerfe,
                    // and SaveProfil fills it from Schaerfe.
                    MyOptions.Profil[i].Camera.Adture = 10;
                    MyOptions.Profil[i].Camera.AutoFocus = true;
                    MyOptions.Profil[i].Camera.Camera = 1;
                    // Following the mapping in Load_Profile and SaveProfil, ColorGain holds the
                    // colour gain (Farbverstaerkung) and ColorHue holds the saturation
                    // (Saettigung).
                    MyOptions.Profil[i].Camera.ColorGain = 8;
                    MyOptions.Profil[i].Camera.ColorHue = 8;
                    MyOptions.Profil[i].Camera.Shutter = 8;
                }
                #endregion
                #region Profil.Picture
                if (MyOptions.Profil[i].Picture == null)
                {
                    MyOptions.Profil[i].Picture = new Tellevio_Vision6ProfilPicture();
                    MyOptions.Profil[i].Picture.Rotation = 0;                                        //<Rotation>0</Rotation>
                    MyOptions.Profil[i].Picture.Modus = (byte)e_Modus.Echtfarbe;                                                  //<Modus>0</Modus>                            
                    MyOptions.Profil[i].Picture.Stabilisator = false;
                    MyOptions.Profil[i].Picture.Abweichung = 25;
                    MyOptions.Profil[i].Picture.Toleranz = 15;
                }
                #endregion
                #region Profil.Picture.RealColor
                if (MyOptions.Profil[i].Picture.RealColor == null)
                {
                    MyOptions.Profil[i].Picture.RealColor = new Tellevio_Vision6ProfilPictureRealColor();
                    // 25 is the middle of the 0..50 index. It becomes driver value 0 when
                    // Load_Profile computes (25 - 25) * step.
                    MyOptions.Profil[i].Picture.RealColor.Brightnes = 25;                            //<Helligkeit>25</Helligkeit>
                    MyOptions.Profil[i].Picture.RealColor.Contrast = 25;                             //<Kontrast>25</Kontrast>
                }
                #endregion
                #region Profil.Picture.Grayscale
                if (MyOptions.Profil[i].Picture.Grayscale == null)
                {
                    MyOptions.Profil[i].Picture.Grayscale = new Tellevio_Vision6ProfilPictureGrayscale();
                    MyOptions.Profil[i].Picture.Grayscale.Brightnes = 25;                            //<Helligkeit>25</Helligkeit>
                    MyOptions.Profil[i].Picture.Grayscale.Contrast = 25;                             //<Kontrast>25</Kontrast>
                }
                #endregion
                #region Profil.Picture.PseudoColor
                if (MyOptions.Profil[i].Picture.PseudoColor == null)
                {
                    MyOptions.Profil[i].Picture.PseudoColor = new Tellevio_Vision6ProfilPicturePseudoColor();
                    MyOptions.Profil[i].Picture.PseudoColor.Brightnes = 25;                          //<Helligkeit>25</Helligkeit>
                    MyOptions.Profil[i].Picture.PseudoColor.Contrast = 25;                           //<Kontrast>25</Kontrast>
                }
                #endregion
                #region Profil.PseudoColor_Options
                if (MyOptions.Profil[i].PseudoColor_Options == null)
                {
                    MyOptions.Profil[i].PseudoColor_Options = new Tellevio_Vision6ProfilPseudoColor_Options();
                    MyOptions.Profil[i].PseudoColor_Options.ColorCombination = 0;                    //<ColorCombination>0</ColorCombination>
                    // 127 is a raw threshold. ConvertSchwelleToSlider shows it as 58, computed as
                    // (127 - 105) + 36.
                    MyOptions.Profil[i].PseudoColor_Options.Threshold = 127;
                    MyOptions.Profil[i].PseudoColor_Options.Steepness = 20;
                    MyOptions.Profil[i].PseudoColor_Options.Correction = false;                      //<Korrektur>false</Korrektur>
                }
                #endregion
                #region Profil.KameraTeilung
                if (MyOptions.Profil[i].KameraTeilung == null)
                {
                    MyOptions.Profil[i].KameraTeilung = new Tellevio_Vision6ProfilKameraTeilung();
                    // Zero values are cast to eKameraTeilung and eKT_PIP on load.
                    MyOptions.Profil[i].KameraTeilung.KameraTeilung = 0;
                    MyOptions.Profil[i].KameraTeilung.PIP_Pos = 0;
                    MyOptions.Profil[i].KameraTeilung.PIP_Size = 0;
                }
                #endregion
                #region Profil.Cam2_Camera
                if (MyOptions.Profil[i].Cam2_Camera == null)
                {
                    // Same defaults as the first camera node, except that no camera number is set
                    // here.
                    MyOptions.Profil[i].Cam2_Camera = new Tellevio_Vision6ProfilCam2_Camera();
                    MyOptions.Profil[i].Cam2_Camera.Adture = 10;
                    MyOptions.Profil[i].Cam2_Camera.AutoFocus = true;
                    MyOptions.Profil[i].Cam2_Camera.ColorGain = 8;
                    MyOptions.Profil[i].Cam2_Camera.ColorHue = 8;
                    MyOptions.Profil[i].Cam2_Camera.Shutter = 8;
                }
                #endregion
                #region Profil.Cam2_Picture
                if (MyOptions.Profil[i].Cam2_Picture == null)
                {
                    MyOptions.Profil[i].Cam2_Picture = new Tellevio_Vision6ProfilCam2_Picture();
                    MyOptions.Profil[i].Cam2_Picture.Rotation = 0;                                        //<Rotation>0</Rotation>
                    MyOptions.Profil[i].Cam2_Picture.Modus = (byte)e_Modus.Echtfarbe;                                                  //<Modus>0</Modus>
                    MyOptions.Profil[i].Cam2_Picture.Stabilisator = false;
                    MyOptions.Profil[i].Cam2_Picture.Abweichung = 25;
                    MyOptions.Profil[i].Cam2_Picture.Toleranz = 15;
                }
                #endregion
                #region Profil.Cam2_Picture.RealColor
                if (MyOptions.Profil[i].Cam2_Picture.RealColor == null)
                {
                    MyOptions.Profil[i].Cam2_Picture.RealColor = new Tellevio_Vision6ProfilCam2_PictureRealColor();
                    MyOptions.Profil[i].Cam2_Picture.RealColor.Brightnes = 25;                            //<Helligkeit>25</Helligkeit>
                    MyOptions.Profil[i].Cam2_Picture.RealColor.Contrast = 25;                             //<Kontrast>25</Kontrast>
                }
                #endregion
                #region Profil.Cam2_Picture.Grayscale
                if (MyOptions.Profil[i].Cam2_Picture.Grayscale == null)
                {
                    MyOptions.Profil[i].Cam2_Picture.Grayscale = new Tellevio_Vision6ProfilCam2_PictureGrayscale();
                    MyOptions.Profil[i].Cam2_Picture.Grayscale.Brightnes = 25;                            //<Helligkeit>25</Helligkeit>
                    MyOptions.Profil[i].Cam2_Picture.Grayscale.Contrast = 25;                             //<Kontrast>25</Kontrast>
                }
                #endregion
                #region Profil.Cam2_Picture.PseudoColor
                if (MyOptions.Profil[i].Cam2_Picture.PseudoColor == null)
                {
                    MyOptions.Profil[i].Cam2_Picture.PseudoColor = new Tellevio_Vision6ProfilCam2_PicturePseudoColor();
                    MyOptions.Profil[i].Cam2_Picture.PseudoColor.Brightnes = 25;                          //<Helligkeit>25</Helligkeit>
                    MyOptions.Profil[i].Cam2_Picture.PseudoColor.Contrast = 25;                           //<Kontrast>25</Kontrast>
                }
                #endregion
                #region Profil.Cam2_PseudoColor_Options
                if (MyOptions.Profil[i].Cam2_PseudoColor_Options == null)
                {
                    MyOptions.Profil[i].Cam2_PseudoColor_Options = new Tellevio_Vision6ProfilCam2_PseudoColor_Options();
                    MyOptions.Profil[i].Cam2_PseudoColor_Options.ColorCombination = 0;                    //<ColorCombination>0</ColorCombination>
                    MyOptions.Profil[i].Cam2_PseudoColor_Options.Threshold = 127;
                    MyOptions.Profil[i].Cam2_PseudoColor_Options.Steepness = 20;
                    MyOptions.Profil[i].Cam2_PseudoColor_Options.Correction = false;                      //<Korrektur>false</Korrektur>
                }
                #endregion
            }
            #endregion
            #region Einstellungen

            // Only takes effect when CheckMyOptions did not create the node first, e.g. after a
            // failed load, or when CheckMyOptions stopped early on an exception.
            if (MyOptions.Einstellungen == null)
            {
                MyOptions.Einstellungen = new Tellevio_Vision6Einstellungen();
                MyOptions.Einstellungen.AutoFocus_PrimFkt = true;
                MyOptions.Einstellungen.CamSound = true;
                MyOptions.Einstellungen.Grayscale_available = false;
                MyOptions.Einstellungen.MK1_Key = "";
                MyOptions.Einstellungen.PowerManagement = true;
                MyOptions.Einstellungen.Profiles = 2;
                MyOptions.Einstellungen.Protocol = 0;
                // Uses the default image folder computed in the constructor.
                MyOptions.Einstellungen.SaveImageFolder = p_Save_Image_Folder;
                MyOptions.Einstellungen.SaveImageFormat = 0;
                MyOptions.Einstellungen.Size = 10;
                MyOptions.Einstellungen.TabletModus = false;
                MyOptions.Einstellungen.Transparenz = .75;
                MyOptions.Einstellungen.Display_Dark_Time = 0;
                MyOptions.Einstellungen.Display_Power_Time = 0;
                MyOptions.Einstellungen.Power_Off_Time = 0;
                MyOptions.Einstellungen.WireLessCam = false;
                MyOptions.Einstellungen.WireLessCam_AutoConnect = true;
                MyOptions.Einstellungen.WireLessCam_DisconnectedScannIntervall = 5;
                MyOptions.Einstellungen.WireLessCam_ConnectedScannIntervall = 0;
                MyOptions.Einstellungen.WireLessCam_Key = "";
                MyOptions.Einstellungen.CCU_Offset_Top = 10;
                MyOptions.Einstellungen.CCU_Offset_Left = 5;
                MyOptions.Einstellungen.PAL_Mode = true;
                MyOptions.Einstellungen.HighResMode_CCU = true;
                MyOptions.Einstellungen.HighResMode_MKI = false;
                MyOptions.Einstellungen.RightClickZoom = true;
                MyOptions.Einstellungen.OneTwo_PrimFkt = true;
                MyOptions.Einstellungen.AutoFocus_AutoFkt = true;
            }
            #endregion
        }
        /// <summary>
        /// Restores the shipped defaults while keeping the protocol number and the MK1 key. It
        /// remembers both values, overwrites the settings file with default.xml, reloads and
        /// repairs it, and applies profile 1. It then puts the remembered values back and writes
        /// the file. The restore must follow Load_Profile, because Load_Profile copies Protocol and
        /// MK1_Key from the reloaded settings into the fields.
        /// </summary>
        public void FactoryReset()
        {
            UInt32 Protokoll = p_Protokoll;
            string MK1 = p_MK1_Key;

            // The overwrite flag is true. There is no try block around the copy, so an exception
            // from File.Copy leaves this method before anything is reloaded.
            File.Copy(AppDomain.CurrentDomain.BaseDirectory + "default.xml", MyOptionsPath, true);

            #region MyOptions laden
            WriteLine("Load settings...");
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Tellevio_Vision6));
                using Stream reader = new FileStream(MyOptionsPath, FileMode.Open);
                // If loading fails, MyOptions keeps the document that was in memory before the
                // reset, and only the log shows it.
                MyOptions = (Tellevio_Vision6)serializer.Deserialize(XmlReader.Create(reader, new XmlReaderSettings { XmlResolver = null }));
                reader.Close();

                CheckMyOptions();
                WriteLine("Load settings done");
            }
            catch (Exception ex)
            {
                WriteLine("Load settings failed");
                WriteLine(ex.ToString());
            }
            #endregion
            CheckProfilData();

            // Applies profile 1 to the hardware and the UI. It does nothing and returns false if a
            // profile load is already running.
            Load_Profile(1);

            //gespeicherten Daten wieder übernehmen
            p_Protokoll = Protokoll;
            // These assignments come after Load_Profile, which has just overwritten both fields
            // from the reloaded settings.
            p_MK1_Key = MK1;
            MyOptions.Einstellungen.MK1_Key = p_MK1_Key;
            MyOptions.Einstellungen.Protocol = p_Protokoll;

            // The StreamWriter truncates the file, so the XML now holds the defaults plus the two
            // kept values.
            XmlSerializer saveSerializer = new XmlSerializer(typeof(Tellevio_Vision6));
            TextWriter writer = new StreamWriter(MyOptionsPath);
            saveSerializer.Serialize(writer, MyOptions);
            writer.Close();
        }

        #region FARBSCHWELLE
        /// <summary>
        /// konvertiert die Schwelle nach den Slider-Wert zur Anzeige im OSD
        /// </summary>
        /// <param name="m_Schwelle">Schwelle in Zahl von 0 bis 255</param>
        /// <returns>Zahl von 0 bis 117</returns>
        public double ConvertSchwelleToSlider(int m_Schwelle)
        {
            // The arithmetic is integer division done before the result is stored, so the slider
            // value is always a whole number. The bands are: 0..55 at 5 per step (slider 0..11),
            // 56..105 at 2 (11..36), 106..150 at 1 (37..81), 151..200 at 2 (81..106), and 201..255
            // at 5 (106..117). For example, 255 gives 11 + 106 = 117.
            double value = 0;
            // Dropped remainders make neighbouring thresholds share a slider position, e.g. 55 and
            // 56 both give 11, and 60 and 61 give 13 and 14.
            if (m_Schwelle <= 55)
            {
                value = (m_Schwelle / 5);
            }
            else if (m_Schwelle <= 105)
            {
                value = ((m_Schwelle - 55) / 2) + 11;
            }
            else if (m_Schwelle <= 150)
            {
                value = (m_Schwelle - 105) + 36;
            }
            else if (m_Schwelle <= 200)
            {
                value = ((m_Schwelle - 150) / 2) + 81;
            }
            else
            {
                value = ((m_Schwelle - 200) / 5) + 106;
            }
            //255->117
            if (value > (double)Schwelle_max) value = Schwelle_max;

            return value;
        }

        /// <summary>
        /// konvertiert den Slider-Wert vom OSD zur der Anzeige
        /// </summary>
        /// <param name="Slider">Zahl von 0 bis 117</param>
        /// <returns>Zahl von 0 bis 255</returns>
        public byte ConvertSliderToSchwelle(double Slider)
        {
            // Inverse of ConvertSchwelleToSlider, band by band: slider 11 gives 55, 36 gives 105,
            // 81 gives 150, 106 gives 200, and 117 gives 255. Because the forward direction drops
            // remainders, a round trip can move the threshold, e.g. 56 -> 11 -> 55.
            double value = 0;
            if (Slider <= 11)
            {
                value = (Slider * 5);
            }
            else if (Slider <= 36)
            {
                value = ((Slider - 11) * 2) + 55;
            }
            else if (Slider <= 81)
            {
                value = (Slider - 36) + 105;
            }
            else if (Slider <= 106)
            {
                value = ((Slider - 81) * 2) + 150;
            }
            else
            {
                value = ((Slider - 106) * 5) + 200;
            }
            // Plus produces slider 118 at the top, which would give 260. The clamp brings it back
            // to 255, so the threshold stays at its maximum.
            if (value > (double)Schwelle_max) value = (double)Schwelle_max;
            // Convert.ToByte rounds a fractional value to the nearest integer and throws
            // OverflowException for results outside 0..255.
            return Convert.ToByte(value);
        }
        #endregion
        #region BildParameter
        /// <summary>
        /// Pushes every camera-side setting: exposure, saturation, sharpness, colour gain and
        /// autofocus. On a two-preview system it sends channel 1 from the plain fields and channel
        /// 2 from the Cam2 fields. Otherwise it sends the plain fields once, with the overloads
        /// that take no channel. The Kamera setter calls it just before Grabber_Init.
        /// </summary>
        public void ControlDevice_Init()
        {
            // Called before any command, with the number just stored by the Kamera setter.
            Grabber.ChangeCam(p_Kamera);

            // The channel-addressed overloads are used only on a two-preview system. Otherwise the
            // plain fields alone are sent, even when p_DeviceID is 2.
            if (Grabber.is2PreviewSystem())
            {
                //Send ControlDevice Belichtungszeit
                if (Belichtungszeit != 0)
                {
                    // A non-zero exposure first switches the camera to shutter-priority mode and
                    // then sets the shutter value. Zero instead selects full automatic exposure
                    // and sends no shutter value.
                    Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_AE_Shutter_Priority, 0);
                    Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Belichtungszeit);
                }
                else
                {
                    Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_AE_Full_Auto, 0);
                }

                //Send ControlDevice Sattigung
                Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Saettigung);

                //Send ControlDevice Scharfe
                Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Schaerfe);

                //Send ControlDevice Farbverstärkung
                Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Farbverstaerkung);

                //Send ControlDevice Blendensteurung
                if (AutoFocus)
                {
                    Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_On, 0);
                }
                else
                {
                    Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_Off, 0);
                }

                //Send ControlDevice Cam2_Belichtungszeit
                if (Cam2_Belichtungszeit != 0)
                {
                    // Same exposure rule for channel 2, using the Cam2 value.
                    Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_AE_Shutter_Priority, 0);
                    Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Cam2_Belichtungszeit);
                }
                else
                {
                    Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_AE_Full_Auto, 0);
                }

                //Send ControlDevice Cam2_Saettigung
                Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Cam2_Saettigung);

                //Send ControlDevice Cam2_Scharfe
                Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Cam2_Schaerfe);

                //Send ControlDevice Cam2_Farbverstärkung
                Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Cam2_Farbverstaerkung);

                //Send ControlDevice Cam2_Blendensteurung
                if (Cam2_AutoFocus)
                {
                    Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_On, 0);
                }
                else
                {
                    Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_Off, 0);
                }
            }
            else
            {
                //Send ControlDevice Belichtungszeit
                if (Belichtungszeit != 0)
                {
                    Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AE_Shutter_Priority, 0);
                    Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Belichtungszeit);
                }
                else
                {
                    Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AE_Full_Auto, 0);
                }

                //Send ControlDevice Sattigung
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Saettigung);

                //Send ControlDevice Scharfe
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Schaerfe);

                //Send ControlDevice Farbverstärkung
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Farbverstaerkung);

                //Send ControlDevice Blendensteurung
                if (AutoFocus)
                {
                    Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_On, 0);
                }
                else
                {
                    Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_Off, 0);
                }
            }
        }

        /// <summary>
        /// Pushes every video-side setting. This covers brightness and contrast for all three modes
        /// (not only the active one), tolerance, deviation, stabiliser and correction. Rotation,
        /// mode, colour, threshold and steepness then go through their Set methods, and
        /// split-screen and CCU offsets come last. On a two-preview system both channels are sent
        /// with explicit ids, and CalcTable runs once at the end.
        /// </summary>
        public void Grabber_Init()
        {
            if (Grabber.is2PreviewSystem())
            {
                //Send Video Helligkeit
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Helligkeit);

                //Send Video Kontrast
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Kontrast);

                //Send Video Pseudo_Helligkeit
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Pseudo_Helligkeit);

                //Send Video Pseudo_Kontrast
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Pseudo_Kontrast);

                //Send Video Graustufen_Helligkeit
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Graustufen_Helligkeit);

                //Send Video Graustufen_Kontrast
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Graustufen_Kontrast);

                //Send Video Toleranz
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Toleranz);

                //Send Video Abweichung
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Abweichung);

                //Send Video Bildstabilistator
                if (Bildstabilistator)
                {
                    Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Stabilisator, 1);
                }
                else
                {
                    Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Stabilisator, 0);
                }

                //Korrektur auf Kanal 0
                if (p_Korrektur)
                {
                    // Correction is sent as 4 when on and 0 when off, the same pair of values used
                    // everywhere in this class.
                    Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 4);
                }
                else
                {
                    Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 0);
                }

                //Bildsteuerung
                Rotate(1, RotateType);
                // ChangeModus raises ChangeModusEvent, so on a two-preview system handlers run
                // once for each channel during initialisation.
                ChangeModus(1, Modus);
                SetColor(1, Farbpos);
                SetSchwelle(1, Schwelle);
                SetSteilheit(1, Steilheit);



                //Send2 Video Helligkeit
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Cam2_Helligkeit);

                //Send2 Video Kontrast
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Cam2_Kontrast);

                //Send2 Video Pseudo_Helligkeit
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Cam2_Pseudo_Helligkeit);

                //Send2 Video Pseudo_Kontrast
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Cam2_Pseudo_Kontrast);

                //Send2 Video Graustufen_Helligkeit
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Cam2_Graustufen_Helligkeit);

                //Send2 Video Graustufen_Kontrast
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Cam2_Graustufen_Kontrast);

                //Send2 Video Toleranz
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Cam2_Toleranz);

                //Send2 Video Abweichung
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Cam2_Abweichung);

                //Send2 Video Bildstabilistator
                if (Cam2_Bildstabilistator)
                {
                    Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Stabilisator, 1);
                }
                else
                {
                    Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Stabilisator, 0);
                }

                //Korrektur auf Kanal 0
                if (p_Cam2_Korrektur)
                {
                    Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 4);
                }
                else
                {
                    Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 0);
                }

                //Bildsteuerung
                Rotate(2, Cam2_RotateType);
                ChangeModus(2, Cam2_Modus);
                SetColor(2, Cam2_Farbpos);
                SetSchwelle(2, Cam2_Schwelle);
                SetSteilheit(2, Cam2_Steilheit);
                
                // Called once, after both channels are set up. Load_Profile does the same after
                // its channel writes.
                Grabber.CalcTable();
            }
            else
            {
                //Send Video Helligkeit
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Helligkeit);

                //Send Video Kontrast
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Kontrast);

                //Send Video Pseudo_Helligkeit
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Pseudo_Helligkeit);

                //Send Video Pseudo_Kontrast
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Pseudo_Kontrast);

                //Send Video Graustufen_Helligkeit
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Graustufen_Helligkeit);

                //Send Video Graustufen_Kontrast
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Graustufen_Kontrast);

                //Send Video Toleranz
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Toleranz);

                //Send Video Abweichung
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Abweichung);

                //Send Video Bildstabilistator
                if (Bildstabilistator)
                {
                    Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Stabilisator, 1);
                }
                else
                {
                    Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Stabilisator, 0);
                }

                //Korrektur auf Kanal 0
                if (Korrektur)
                {
                    // Korrektur here is the property. Outside a two-preview system its getter
                    // always returns p_Korrektur, matching the field the branch above uses.
                    Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 4);
                }
                else
                {
                    Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 0);
                }

                //Bildsteuerung
                Rotate(RotateType);
                // The device-selected overloads run here. With is2PreviewSystem false, all of them
                // write the plain fields.
                ChangeModus(Modus);
                SetColor(Farbpos);
                SetSchwelle(Schwelle);
                SetSteilheit(Steilheit);
            }

            //Bildschirmteilung setzen
            KameraTeilung = p_Kamerateilung;
            // Reassigning the split-screen and offset properties with their own values makes each
            // setter resend its command to the Grabber.
            PiP_Position = p_PiP_Position;
            PiP_Size = p_PiP_Size;
            CCU_Offset_Left = p_CCU_Offset_Left;
            CCU_Offset_Top = p_CCU_Offset_Top;
        }
        #endregion

        #region OSD
        public e_Menupos getMenuPos()
        {
            return Menupos;
        }
        /// <summary>
        /// Refreshes the bar for the current item. Threshold is shown on the slider scale and every
        /// other item as GetValue returns it, while Tag receives the text form. GetValue also makes
        /// the bar visible, or hides it again for items without a value.
        /// </summary>
        public void UpdateOSD()
        {
            if (Menupos == e_Menupos.Schwelle)
            {
                PB_OSD.Value = ConvertSchwelleToSlider(GetValue());
            }
            else
            {
                PB_OSD.Value = (double)GetValue();
            }
            PB_OSD.Tag = GetValue_ToString();
        }
        /// <summary>
        /// Moves to the next menu item. The first press on a hidden menu opens it on Kontrast, and
        /// later presses follow an order set by the active camera's mode and the control device
        /// type. Wherever the list ends, the menu continues with Abweichung and then Toleranz if
        /// the active camera's stabiliser is on; otherwise it closes. When the result is None, the
        /// timer stops and both the label and the bar are hidden.
        /// </summary>
        public void next()
        {
            // Restarting the timer gives the full 2.5 seconds after every press.
            ShowTimer.Stop();
            ShowTimer.Start();

            // A hidden label means the menu is closed, whether by a timer tick, CloseMenu or
            // reaching the end of the list. This press therefore starts again from Kontrast,
            // whatever Menupos holds.
            if (OSDLabel.Visibility != System.Windows.Visibility.Visible)
            {
                //OSD einblenden
                OSDLabel.Visibility = System.Windows.Visibility.Visible;
                //Kontrast als ersten Parameter wählen
                Menupos = e_Menupos.Kontrast;

            }
            else
            {
                //Nächste Einstellung wählen
                Vision6Grabber.eDeviceType p_Device = Grabber.getControlType();
                // The mode of the camera being edited decides which of the two item lists applies;
                // this is not always the primary camera.
                e_Modus akt_Modus = Modus;
                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                {
                    akt_Modus = Cam2_Modus;
                }
                // False-colour list: Kontrast, Helligkeit, Korrektur (DT_CCU_MKII only), Farbe,
                // Schwelle, Steilheit, Belichtungszeit, Schaerfe, then the stabiliser items.
                // Saturation and colour gain are not offered in this mode.
                if (akt_Modus == e_Modus.Falschfarbe)
                {
                    switch (Menupos)
                    {
                        #region Kontrast
                        case e_Menupos.None:
                            Menupos = e_Menupos.Kontrast;
                            break;
                        case e_Menupos.Kontrast:
                            Menupos = e_Menupos.Helligkeit;
                            break;
                        case e_Menupos.Helligkeit:
                            Menupos = e_Menupos.Farbe;
                            // Only DT_CCU_MKII gets the correction item, and it comes before
                            // Farbe.
                            if (p_Device == Vision6Grabber.eDeviceType.DT_CCU_MKII)
                            {
                                Menupos = e_Menupos.Korrektur;
                            }
                            break;
                        #endregion
                        #region Line
                        case e_Menupos.Line:
                            Menupos = e_Menupos.Sprache;
                            break;
                        case e_Menupos.Sprache:
                            Menupos = e_Menupos.Korrektur;
                            break;
                        #endregion
                        #region Korrektur
                        case e_Menupos.Korrektur:
                            Menupos = e_Menupos.Farbe;
                            break;
                        #endregion
                        #region Farbe
                        case e_Menupos.Farbe:
                            Menupos = e_Menupos.Schwelle;
                            break;
                        case e_Menupos.Schwelle:
                            Menupos = e_Menupos.Steilheit;
                            break;
                        case e_Menupos.Steilheit:
                            Menupos = e_Menupos.Belichtungszeit;
                            // DT_MK1 and DT_SWIFT have no exposure or sharpness items. The list
                            // jumps to the stabiliser items or closes.
                            if (p_Device == Vision6Grabber.eDeviceType.DT_MK1 || p_Device == Vision6Grabber.eDeviceType.DT_SWIFT)
                            {
                                #region Belichtungszeit
                                // End-of-list rule, repeated across cases: None, unless the active
                                // camera's stabiliser is on, then Abweichung. The dangling else
                                // binds to the outer if, so the plain flag is checked only when
                                // the Cam2 set is not active.
                                Menupos = e_Menupos.None;
                                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                                {
                                    if (Cam2_Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                }
                                else
                                    if (Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                #endregion
                            }
                            break;
                        case e_Menupos.Belichtungszeit:
                            Menupos = e_Menupos.Schaerfe;
                            if (p_Device == Vision6Grabber.eDeviceType.DT_MK1 || p_Device == Vision6Grabber.eDeviceType.DT_SWIFT)
                            {
                                #region Belichtungszeit
                                Menupos = e_Menupos.None;
                                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                                {
                                    if (Cam2_Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                }
                                else
                                    if (Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                #endregion
                            }
                            break;
                        case e_Menupos.Schaerfe:
                            Menupos = e_Menupos.None;
                            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                            {
                                if (Cam2_Bildstabilistator == true)
                                {
                                    Menupos = e_Menupos.Abweichung;
                                }
                            }
                            else
                                if (Bildstabilistator == true)
                                {
                                    Menupos = e_Menupos.Abweichung;
                                }
                            break;
                        // Toleranz follows Abweichung only while the stabiliser is still on. If it
                        // was switched off in the meantime, the menu closes here.
                        case e_Menupos.Abweichung:
                            Menupos = e_Menupos.None;
                            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                            {
                                if (Cam2_Bildstabilistator == true)
                                {
                                    Menupos = e_Menupos.Toleranz;
                                }
                            }
                            else
                                if (Bildstabilistator == true)
                                {
                                    Menupos = e_Menupos.Toleranz;
                                }
                            break;
                        #endregion
                        #region Toleranz
                        // Toleranz, and any item without its own case, ends the menu.
                        case e_Menupos.Toleranz:
                        default:
                            Menupos = e_Menupos.None;
                            break;
                        #endregion
                    }
                }
                else
                {
                    // Colour list for true colour and grayscale: Kontrast, Helligkeit, then by
                    // device type. DT_MK1 and DT_SWIFT end after Helligkeit. DT_CCU_MKII,
                    // DT_CCU_MKIII and DT_CCUIV go straight to Belichtungszeit and Schaerfe. Other
                    // types take Saettigung, Farbverstaerkung, Belichtungszeit and Schaerfe.
                    switch (Menupos)
                    {
                        #region Kontrast
                        case e_Menupos.None:
                            Menupos = e_Menupos.Kontrast;
                            break;
                        case e_Menupos.Kontrast:
                            Menupos = e_Menupos.Helligkeit;
                            break;
                        case e_Menupos.Helligkeit:
                            //rechts einschieben
                            Menupos = e_Menupos.Saettigung;

                            // The CCU check and the DT_MK1/DT_SWIFT check below it cover disjoint
                            // device types, so at most one of them overrides Saettigung.
                            if (p_Device == Vision6Grabber.eDeviceType.DT_CCU_MKII || p_Device == Vision6Grabber.eDeviceType.DT_CCU_MKIII || p_Device == Vision6Grabber.eDeviceType.DT_CCUIV)
                            {
                                Menupos = e_Menupos.Belichtungszeit;
                            }

                            if (p_Device == Vision6Grabber.eDeviceType.DT_MK1 || p_Device == Vision6Grabber.eDeviceType.DT_SWIFT)
                            {
                                #region Belichtungszeit
                                Menupos = e_Menupos.None;
                                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                                {
                                    if (Cam2_Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                }
                                else
                                    if (Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                #endregion
                            }
                            break;
                        case e_Menupos.Saettigung:
                            Menupos = e_Menupos.Farbverstaerkung;
                            if (p_Device == Vision6Grabber.eDeviceType.DT_CCU_MKII || p_Device == Vision6Grabber.eDeviceType.DT_CCU_MKIII || p_Device == Vision6Grabber.eDeviceType.DT_CCUIV)
                            {
                                Menupos = e_Menupos.Belichtungszeit;
                            }

                            if (p_Device == Vision6Grabber.eDeviceType.DT_MK1 || p_Device == Vision6Grabber.eDeviceType.DT_SWIFT)
                            {
                                #region Belichtungszeit
                                Menupos = e_Menupos.None;
                                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                                {
                                    if (Cam2_Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                }
                                else
                                    if (Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                #endregion
                            }
                            break;
                        case e_Menupos.Farbverstaerkung:
                            Menupos = e_Menupos.Belichtungszeit;
                            if (p_Device == Vision6Grabber.eDeviceType.DT_MK1 || p_Device == Vision6Grabber.eDeviceType.DT_SWIFT || p_Device == Vision6Grabber.eDeviceType.DT_CCUIV)
                            {
                                #region Belichtungszeit
                                Menupos = e_Menupos.None;
                                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                                {
                                    if (Cam2_Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                }
                                else
                                    if (Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                #endregion
                            }
                            break;
                        #endregion
                        case e_Menupos.Line:
                            Menupos = e_Menupos.Sprache;
                            if (p_Device == Vision6Grabber.eDeviceType.DT_MK1 || p_Device == Vision6Grabber.eDeviceType.DT_SWIFT)
                            {
                                #region Belichtungszeit
                                Menupos = e_Menupos.None;
                                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                                {
                                    if (Cam2_Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                }
                                else
                                    if (Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                #endregion
                            }
                            break;
                        case e_Menupos.Sprache:
                            Menupos = e_Menupos.Belichtungszeit;
                            if (p_Device == Vision6Grabber.eDeviceType.DT_MK1 || p_Device == Vision6Grabber.eDeviceType.DT_SWIFT)
                            {
                                #region Belichtungszeit
                                Menupos = e_Menupos.None;
                                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                                {
                                    if (Cam2_Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                }
                                else
                                    if (Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                #endregion
                            }
                            break;
                        case e_Menupos.Belichtungszeit:
                            Menupos = e_Menupos.Schaerfe;
                            if (p_Device == Vision6Grabber.eDeviceType.DT_MK1 || p_Device == Vision6Grabber.eDeviceType.DT_SWIFT)
                            {
                                #region Belichtungszeit
                                Menupos = e_Menupos.None;
                                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                                {
                                    if (Cam2_Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                }
                                else
                                    if (Bildstabilistator == true)
                                    {
                                        Menupos = e_Menupos.Abweichung;
                                    }
                                #endregion
                            }
                            break;
                        case e_Menupos.Schaerfe:
                            Menupos = e_Menupos.None;
                            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                            {
                                if (Cam2_Bildstabilistator == true)
                                {
                                    Menupos = e_Menupos.Abweichung;
                                }
                            }
                            else
                                if (Bildstabilistator == true)
                                {
                                    Menupos = e_Menupos.Abweichung;
                                }
                            break;
                        case e_Menupos.Abweichung:
                            Menupos = e_Menupos.None;
                            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                            {
                                if (Cam2_Bildstabilistator == true)
                                {
                                    Menupos = e_Menupos.Toleranz;
                                }
                            }
                            else
                                if (Bildstabilistator == true)
                                {
                                    Menupos = e_Menupos.Toleranz;
                                }
                            break;
                        #region Toleranz
                        case e_Menupos.Toleranz:
                        default:
                            Menupos = e_Menupos.None;
                            break;
                            #endregion
                    }
                }
            }

            // For a visible item, the label shows the item name and the bar its value. GetValue
            // makes the bar visible first and hides it again for Farbe, which has no value.
            if (Menupos != e_Menupos.None)
            {
                OSDLabel.Content = this.ToString();

                if (Menupos == e_Menupos.Schwelle)
                {
                    PB_OSD.Value = ConvertSchwelleToSlider(GetValue());
                }
                else
                {
                    PB_OSD.Value = (double)GetValue();
                }
                PB_OSD.Tag = GetValue_ToString();
            }
            else
            {
                // Closing path. Stopping the timer prevents a later tick on a menu that is already
                // hidden.
                ShowTimer.Stop();
                OSDLabel.Visibility = System.Windows.Visibility.Hidden;
                PB_OSD.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        /// <summary>
        /// Raises the current item's value for the active camera by one step and sends it at once.
        /// Bounded items stop at their maximum instead of wrapping. Korrektur toggles, and Farbe
        /// moves to the next colour pair, wrapping after 10. The bar and its text are refreshed at
        /// the end for every item, including None.
        /// </summary>
        public void Plus()
        {
            ShowTimer.Stop();
            ShowTimer.Start();

            switch (Menupos)
            {
                #region Kontrast
                case e_Menupos.Kontrast:
                    // Contrast follows the active camera's mode, because each mode keeps its own
                    // contrast value.
                    e_Modus akt_Modus;
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        akt_Modus = Cam2_Modus;
                    }
                    else
                    {
                        akt_Modus = Modus;
                    }
                    switch (akt_Modus)
                    {
                        case e_Modus.Echtfarbe:
                            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                            {
                                // Both branches send with the channel-less overload; the Cam2
                                // branch differs only in which field it steps. From 120 one press
                                // gives the maximum 125, and further presses keep 125 but still
                                // resend it.
                                if (Cam2_Kontrast < Kontrast_max) Cam2_Kontrast += Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Cam2_Kontrast);
                            }
                            else
                            {
                                if (Kontrast < Kontrast_max) Kontrast += Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Kontrast);
                            }
                            break;
                        case e_Modus.Graustufen:
                            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                            {
                                if (Cam2_Graustufen_Kontrast < Kontrast_max) Cam2_Graustufen_Kontrast += Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Cam2_Graustufen_Kontrast);
                            }
                            else
                            {
                                if (Graustufen_Kontrast < Kontrast_max) Graustufen_Kontrast += Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Graustufen_Kontrast);
                            }
                            break;
                        case e_Modus.Falschfarbe:
                            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                            {
                                if (Cam2_Pseudo_Kontrast < Kontrast_max) Cam2_Pseudo_Kontrast += Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Cam2_Pseudo_Kontrast);
                            }
                            else
                            {
                                if (Pseudo_Kontrast < Kontrast_max) Pseudo_Kontrast += Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Pseudo_Kontrast);
                            }
                            break;
                    }
                    break;
                #endregion
                #region Helligkeit
                // Brightness first picks the camera and then that camera's mode, which has the
                // same effect as the contrast case above.
                case e_Menupos.Helligkeit:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        switch (Cam2_Modus)
                        {
                            case e_Modus.Echtfarbe:
                                if (Cam2_Helligkeit < Helligkeit_max) Cam2_Helligkeit += Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Cam2_Helligkeit);
                                break;
                            case e_Modus.Graustufen:
                                if (Cam2_Graustufen_Helligkeit < Helligkeit_max) Cam2_Graustufen_Helligkeit += Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Cam2_Graustufen_Helligkeit);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Cam2_Pseudo_Helligkeit < Helligkeit_max) Cam2_Pseudo_Helligkeit += Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Cam2_Pseudo_Helligkeit);
                                break;
                        }
                    }
                    else
                    {
                        switch (Modus)
                        {
                            case e_Modus.Echtfarbe:
                                if (Helligkeit < Helligkeit_max) Helligkeit += Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Helligkeit);
                                break;
                            case e_Modus.Graustufen:
                                if (Graustufen_Helligkeit < Helligkeit_max) Graustufen_Helligkeit += Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Graustufen_Helligkeit);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Pseudo_Helligkeit < Helligkeit_max) Pseudo_Helligkeit += Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Pseudo_Helligkeit);
                                break;
                        }
                    }
                    break;
                #endregion
                #region Sattigung
                // Saturation, colour gain, exposure and sharpness are camera commands
                // (SendCamCommand). Brightness, contrast, threshold, steepness, deviation and
                // tolerance are video commands.
                case e_Menupos.Saettigung:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Saettigung < Saettigung_max) Cam2_Saettigung++;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Cam2_Saettigung);
                    }
                    else
                    {

                        if (Saettigung < Saettigung_max) Saettigung++;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Saettigung);
                    }
                    break;
                #endregion
                #region Farbverstaerkung
                case e_Menupos.Farbverstaerkung:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Farbverstaerkung < Farbverstaerkung_max) Cam2_Farbverstaerkung++;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Cam2_Farbverstaerkung);
                    }
                    else
                    {
                        if (Farbverstaerkung < Farbverstaerkung_max) Farbverstaerkung++;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Farbverstaerkung);
                    }
                    break;
                #endregion
                // Plus and Minus both flip correction, and the property setter sends the new
                // state.
                case e_Menupos.Korrektur:
                    Korrektur = !Korrektur;
                    break;
                case e_Menupos.Farbe:
                    ChangeColor(true);
                    break;
                case e_Menupos.Schwelle:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Schwelle <= Schwelle_max)
                        {
                            // Steps one slider position, not one raw unit: 120 -> slider 51 -> 52
                            // -> 121. In a band with step 2, 60 -> 13 -> 14 -> 61 and then 61 ->
                            // 14 -> 15 -> 63, because the forward conversion drops remainders. At
                            // 255 the slider reaches 118, and the conversion clamps the result
                            // back to 255.
                            Cam2_Schwelle = ConvertSliderToSchwelle(ConvertSchwelleToSlider(Cam2_Schwelle) + 1);
                        }
                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Schwelle, Cam2_Schwelle);
                    }
                    else
                    {
                        if (Schwelle <= Schwelle_max)
                        {
                            Schwelle = ConvertSliderToSchwelle(ConvertSchwelleToSlider(Schwelle) + 1);
                        }
                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Schwelle, Schwelle);
                    }
                    break;
                case e_Menupos.Steilheit:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Steilheit < Steilheit_max) Cam2_Steilheit++;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Steilheit, Cam2_Steilheit);
                    }
                    else
                    {

                        if (Steilheit < Steilheit_max) Steilheit++;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Steilheit, Steilheit);
                    }
                    break;
                case e_Menupos.Belichtungszeit:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        // Leaving 0 requires switching the camera from automatic to shutter
                        // priority. The priority command is sent only on the step that reaches 1,
                        // and every press then sends the shutter value.
                        if (Cam2_Belichtungszeit < Belichtungszeit_max) Cam2_Belichtungszeit++;

                        //Video senden
                        if (Cam2_Belichtungszeit == 1)
                        {
                            Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AE_Shutter_Priority, 0);
                        }
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Cam2_Belichtungszeit);
                    }
                    else
                    {
                        if (Belichtungszeit < Belichtungszeit_max) Belichtungszeit++;

                        //Video senden
                        if (Belichtungszeit == 1)
                        {
                            Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AE_Shutter_Priority, 0);
                        }
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Belichtungszeit);
                    }
                    break;
                case e_Menupos.Schaerfe:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Schaerfe < Schaerfe_max) Cam2_Schaerfe++;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Cam2_Schaerfe);
                    }
                    else
                    {

                        if (Schaerfe < Schaerfe_max) Schaerfe++;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Schaerfe);
                    }
                    break;
                // Deviation and tolerance are video commands, stepped by 1 within 0..40 and 0..50.
                case e_Menupos.Abweichung:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Abweichung < Abweichung_max) Cam2_Abweichung++;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Cam2_Abweichung);
                    }
                    else
                    {
                        if (Abweichung < Abweichung_max) Abweichung++;

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Abweichung);
                    }

                    break;
                case e_Menupos.Toleranz:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Toleranz < Toleranz_max) Cam2_Toleranz++;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Cam2_Toleranz);
                    }
                    else
                    {
                        if (Toleranz < Toleranz_max) Toleranz++;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Toleranz);
                    }
                    break;
            }
            // Threshold is displayed on the slider scale, and all other items use GetValue
            // directly. Tag gets the text produced by GetValue_ToString.
            if (Menupos == e_Menupos.Schwelle)
            {
                PB_OSD.Value = ConvertSchwelleToSlider(GetValue());
            }
            else
            {
                PB_OSD.Value = (double)GetValue();
            }
            PB_OSD.Tag = GetValue_ToString();
        }
        /// <summary>
        /// Mirror of Plus: lowers the value by one step, down to its minimum, and sends it.
        /// Korrektur toggles as in Plus, and Farbe moves to the previous colour pair, wrapping from
        /// 0 to 10.
        /// </summary>
        public void Minus()
        {
            ShowTimer.Stop();
            ShowTimer.Start();

            switch (Menupos)
            {
                #region Kontrast
                case e_Menupos.Kontrast:
                    e_Modus akt_Modus;
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        akt_Modus = Cam2_Modus;
                    }
                    else
                    {
                        akt_Modus = Modus;
                    }
                    switch (akt_Modus)
                    {
                        case e_Modus.Echtfarbe:
                            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                            {
                                if (Cam2_Kontrast > Kontrast_min) Cam2_Kontrast -= Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Cam2_Kontrast);
                            }
                            else
                            {
                                if (Kontrast > Kontrast_min) Kontrast -= Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Kontrast);
                            }
                            break;
                        case e_Modus.Graustufen:
                            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                            {
                                if (Cam2_Graustufen_Kontrast > Kontrast_min) Cam2_Graustufen_Kontrast -= Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Cam2_Graustufen_Kontrast);
                            }
                            else
                            {
                                if (Graustufen_Kontrast > Kontrast_min) Graustufen_Kontrast -= Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Graustufen_Kontrast);
                            }
                            break;
                        case e_Modus.Falschfarbe:
                            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                            {
                                if (Cam2_Pseudo_Kontrast > Kontrast_min) Cam2_Pseudo_Kontrast -= Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Cam2_Pseudo_Kontrast);
                            }
                            else
                            {
                                if (Pseudo_Kontrast > Kontrast_min) Pseudo_Kontrast -= Kontrast_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Pseudo_Kontrast);
                            }
                            break;
                    }
                    break;
                #endregion
                #region Helligkeit
                case e_Menupos.Helligkeit:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        switch (Cam2_Modus)
                        {
                            case e_Modus.Echtfarbe:
                                if (Cam2_Helligkeit > Helligkeit_min) Cam2_Helligkeit -= Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Cam2_Helligkeit);
                                break;
                            case e_Modus.Graustufen:
                                if (Cam2_Graustufen_Helligkeit > Helligkeit_min) Cam2_Graustufen_Helligkeit -= Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Cam2_Graustufen_Helligkeit);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Cam2_Pseudo_Helligkeit > Helligkeit_min) Cam2_Pseudo_Helligkeit -= Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Cam2_Pseudo_Helligkeit);
                                break;
                        }
                    }
                    else
                    {
                        switch (Modus)
                        {
                            case e_Modus.Echtfarbe:
                                if (Helligkeit > Helligkeit_min) Helligkeit -= Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Helligkeit);
                                break;
                            case e_Modus.Graustufen:
                                if (Graustufen_Helligkeit > Helligkeit_min) Graustufen_Helligkeit -= Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Graustufen_Helligkeit);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Pseudo_Helligkeit > Helligkeit_min) Pseudo_Helligkeit -= Helligkeit_step;

                                //Video senden
                                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Pseudo_Helligkeit);
                                break;
                        }
                    }
                    break;
                #endregion
                #region Saettigung
                case e_Menupos.Saettigung:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Saettigung > Saettigung_min) Cam2_Saettigung--;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Cam2_Saettigung);
                    }
                    else
                    {

                        if (Saettigung > Saettigung_min) Saettigung--;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Saettigung);
                    }
                    break;
                #endregion
                #region Farbverstaerkung
                case e_Menupos.Farbverstaerkung:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Farbverstaerkung > Farbverstaerkung_min) Cam2_Farbverstaerkung--;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Cam2_Farbverstaerkung);
                    }
                    else
                    {

                        if (Farbverstaerkung > Farbverstaerkung_min) Farbverstaerkung--;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Farbverstaerkung);
                    }
                    break;
                #endregion
                case e_Menupos.Korrektur:
                    Korrektur = !Korrektur;
                    break;
                case e_Menupos.Farbe:
                    ChangeColor(false);
                    break;
                case e_Menupos.Schwelle:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Schwelle > Schwelle_min)
                        {
                            // Steps one slider position down, e.g. 121 -> slider 52 -> 51 -> 120.
                            Cam2_Schwelle = ConvertSliderToSchwelle(ConvertSchwelleToSlider(Cam2_Schwelle) - 1);
                        }
                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Schwelle, Cam2_Schwelle);
                    }
                    else
                    {
                        if (Schwelle > Schwelle_min)
                        {
                            Schwelle = ConvertSliderToSchwelle(ConvertSchwelleToSlider(Schwelle) - 1);
                        }
                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Schwelle, Schwelle);
                    }
                    break;
                case e_Menupos.Steilheit:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Steilheit > Steilheit_min) Cam2_Steilheit--;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Steilheit, Cam2_Steilheit);
                    }
                    else
                    {

                        if (Steilheit > Steilheit_min) Steilheit--;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Steilheit, Steilheit);
                    }
                    break;
                case e_Menupos.Belichtungszeit:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        // Reaching 0 switches the camera back to full automatic exposure instead
                        // of sending a shutter value. Above 0, only the shutter value is sent.
                        if (Cam2_Belichtungszeit > Belichtungszeit_min) Cam2_Belichtungszeit--;

                        //Video senden
                        if (Cam2_Belichtungszeit == 0)
                        {
                            Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AE_Full_Auto, 0);
                        }
                        else
                        {
                            Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Cam2_Belichtungszeit);
                        }
                    }
                    else
                    {
                        if (Belichtungszeit > Belichtungszeit_min) Belichtungszeit--;

                        //Video senden
                        if (Belichtungszeit == 0)
                        {
                            Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AE_Full_Auto, 0);
                        }
                        else
                        {
                            Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Belichtungszeit);
                        }
                    }
                    break;
                case e_Menupos.Schaerfe:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Schaerfe > Schaerfe_min) Cam2_Schaerfe--;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Cam2_Schaerfe);
                    }
                    else
                    {

                        if (Schaerfe > Schaerfe_min) Schaerfe--;

                        //Video senden
                        Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Schaerfe);
                    }
                    break;
                case e_Menupos.Abweichung:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Abweichung > Abweichung_min) Cam2_Abweichung--;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Cam2_Abweichung);
                    }
                    else
                    {
                        if (Abweichung > Abweichung_min) Abweichung--;
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Abweichung);
                    }
                    break;
                case e_Menupos.Toleranz:
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        if (Cam2_Toleranz > Toleranz_min) Cam2_Toleranz--;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Cam2_Toleranz);
                    }
                    else
                    {
                        if (Toleranz > Toleranz_min) Toleranz--;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Toleranz);
                    }
                    break;
            }
            if (Menupos == e_Menupos.Schwelle)
            {
                PB_OSD.Value = ConvertSchwelleToSlider(GetValue());
            }
            else
            {
                PB_OSD.Value = (double)GetValue();
            }
            PB_OSD.Tag = GetValue_ToString();
        }

        /// <summary>
        /// Setting a camera number recomputes p_DeviceID and then resends the full camera and video
        /// state through ControlDevice_Init and Grabber_Init. On a two-preview system, numbers
        /// above 1 select the Cam2 set. With a two-camera CCUIV only numbers above 2 do, so Kamera
        /// 2 there gives DeviceID 1. Assigning the same number again still resends everything.
        /// </summary>
        public byte Kamera
        {
            get
            {
                return p_Kamera;
            }
            set
            {
                // p_DeviceID must be set before the init calls, because Grabber_Init's
                // single-preview path goes through the device-selected members.
                p_Kamera = value;
                if (p_Kamera > 1 && Grabber.is2PreviewSystem() == true && Grabber.is2CamCCUIV() == false)
                {
                    p_DeviceID = 2;
                }
                else if (p_Kamera > 2 && Grabber.is2PreviewSystem() == true && Grabber.is2CamCCUIV() == true)
                {
                    p_DeviceID = 2;
                }
                else
                {
                    p_DeviceID = 1;
                }
                WriteLine("DeviceID = " + p_DeviceID.ToString());
                ControlDevice_Init();
                Grabber_Init();
            }
        }
        /// <summary>
        /// Cycles to the next camera. With three or more cameras reported the order is 1 -&gt; 2
        /// -&gt; 3 -&gt; 1, and with two it is 1 -&gt; 2 -&gt; 1. With one camera or none nothing
        /// changes, and a current number outside 1..3 is left as it is. Each step goes through the
        /// Kamera setter, so each one re-initialises the hardware.
        /// </summary>
        public void ChangeCam()
        {
            int ld_CamAnz = Grabber.getCamAnz();
            if (ld_CamAnz > 1)
            {
                if (Kamera == 1)
                {
                    Kamera = 2;
                }
                else if (Kamera == 2)
                {
                    if (ld_CamAnz > 2)
                    {
                        Kamera = 3;
                    }
                    else
                    {
                        Kamera = 1;
                    }
                }
                else if (Kamera == 3)
                {
                    Kamera = 1;
                }
            }
        }
        public byte Max_Profiles
        {
            get
            {
                return p_Max_Profiels;
            }
            set
            {
                p_Max_Profiels = value;
            }
        }
        public bool PowerManagement
        {
            get
            {
                return p_PowerManagement;
            }
            set
            {
                p_PowerManagement = value;
            }
        }
        /// <summary>
        /// Load_Profile loads this from Einstellungen.Grayscale_available. Changing it does not
        /// move a camera that is already in grayscale out of that mode.
        /// </summary>
        public bool Graustufen_verfuegbar
        {
            get
            {
                return p_Graustufen_verfuegbar;
            }
            set
            {
                p_Graustufen_verfuegbar = value;
            }
        }

        /// <summary>
        /// Plain setter with no existence check. Load_Profile checks that the folder exists before
        /// assigning it.
        /// </summary>
        public string Save_Image_Folder
        {
            get { return p_Save_Image_Folder; }
            set { p_Save_Image_Folder = value; }
        }
        /// <summary>
        /// Saved as a byte and cast back to the enum on load.
        /// </summary>
        public Tellevio.Vision6Grabber.Grabber.ImageFormat Save_Image_Format
        {
            get { return p_Save_Image_Format; }
            set { p_Save_Image_Format = value; }
        }

        /// <summary>
        /// The setters in this group forward the value to the Grabber immediately, so Grabber_Init
        /// and Load_Profile can reapply them just by assignment.
        /// </summary>
        public Tellevio.Vision6Grabber.eKameraTeilung KameraTeilung
        {
            get { return p_Kamerateilung; }
            set
            {
                p_Kamerateilung = value;
                Grabber.setKameraTeilung(p_Kamerateilung);
            }
        }

        public Tellevio.Vision6Grabber.eKT_PIP PiP_Position
        {
            get { return p_PiP_Position; }
            set
            {
                p_PiP_Position = value;
                Grabber.setPIPPostion(p_PiP_Position);
            }
        }
        public byte PiP_Size
        {
            get { return p_PiP_Size; }
            set
            {
                p_PiP_Size = value;
                Grabber.setPIPSize(p_PiP_Size);
            }
        }
        /// <summary>
        /// Stored for saving only; the class applies it to no control.
        /// </summary>
        public double Opacity
        {
            get { return p_Opacity; }
            set { p_Opacity = value; }

        }
        /// <summary>
        /// Scales the OSD. The read line thickness is 5 + (Size - 5) * 2, so Size 10 gives 15. Each
        /// size from 5 to 15 adds, per step above 5, 4 points of label font, 25 pixels of label and
        /// bar width, 4 pixels of bar height and 4 points of bar font. Other sizes change only the
        /// line thickness.
        /// </summary>
        public byte Size
        {
            get { return p_Size; }
            set
            {
                p_Size = value;

                Read_Line.StrokeThickness = 5 + (Size - 5) * 2;
                switch (p_Size)
                {
                    case 5:
                        OSDLabel.FontSize = 28;
                        OSDLabel.Width = 225;
                        PB_OSD.Width = 225;
                        PB_OSD.Height = 30;
                        PB_OSD.FontSize = 20;
                        break;
                    case 6:
                        OSDLabel.FontSize = 32;
                        OSDLabel.Width = 250;
                        PB_OSD.Width = 250;
                        PB_OSD.Height = 34;
                        PB_OSD.FontSize = 24;
                        break;
                    case 7:
                        OSDLabel.FontSize = 36;
                        OSDLabel.Width = 275;
                        PB_OSD.Width = 275;
                        PB_OSD.Height = 38;
                        PB_OSD.FontSize = 28;
                        break;
                    case 8:
                        OSDLabel.FontSize = 40;
                        OSDLabel.Width = 300;
                        PB_OSD.Width = 300;
                        PB_OSD.Height = 42;
                        PB_OSD.FontSize = 32;
                        break;
                    case 9:
                        OSDLabel.FontSize = 44;
                        OSDLabel.Width = 325;
                        PB_OSD.Width = 325;
                        PB_OSD.Height = 46;
                        PB_OSD.FontSize = 36;
                        break;
                    case 10:
                        OSDLabel.FontSize = 48;
                        OSDLabel.Width = 350;
                        PB_OSD.Width = 350;
                        PB_OSD.Height = 50;
                        PB_OSD.FontSize = 40;
                        break;
                    case 11:
                        OSDLabel.FontSize = 52;
                        OSDLabel.Width = 375;
                        PB_OSD.Width = 375;
                        PB_OSD.Height = 54;
                        PB_OSD.FontSize = 44;
                        break;
                    case 12:
                        OSDLabel.FontSize = 56;
                        OSDLabel.Width = 400;
                        PB_OSD.Width = 400;
                        PB_OSD.Height = 58;
                        PB_OSD.FontSize = 48;
                        break;
                    case 13:
                        OSDLabel.FontSize = 60;
                        OSDLabel.Width = 425;
                        PB_OSD.Width = 425;
                        PB_OSD.Height = 62;
                        PB_OSD.FontSize = 52;
                        break;
                    case 14:
                        OSDLabel.FontSize = 64;
                        OSDLabel.Width = 450;
                        PB_OSD.Width = 450;
                        PB_OSD.Height = 66;
                        PB_OSD.FontSize = 56;
                        break;
                    case 15:
                        OSDLabel.FontSize = 68;
                        OSDLabel.Width = 475;
                        PB_OSD.Width = 475;
                        PB_OSD.Height = 70;
                        PB_OSD.FontSize = 60;
                        break;
                }
            }
        }
        public bool TabletModus
        {
            get { return p_TabletModus; }
            set { p_TabletModus = value; }
        }
        /// <summary>
        /// Plain setter. Unlike MK1_Key, it reaches the file only through SaveProfil or
        /// FactoryReset.
        /// </summary>
        public UInt32 Protokoll
        {
            get { return p_Protokoll; }
            set { p_Protokoll = value; }
        }
        /// <summary>
        /// Unlike the other plain settings, the key is written into MyOptions, and the settings
        /// file is rewritten straight away, independent of SaveProfil. This relies on
        /// MyOptions.Einstellungen existing, which the constructor's repair passes ensure.
        /// </summary>
        public string MK1_Key
        {
            get { return p_MK1_Key; }
            set
            {
                MyOptions.Einstellungen.MK1_Key = value;
                p_MK1_Key = value;

                XmlSerializer serializer = new XmlSerializer(typeof(Tellevio_Vision6));
                TextWriter writer = new StreamWriter(MyOptionsPath);
                serializer.Serialize(writer, MyOptions);
                writer.Close();
            }
        }


        public bool CamSound
        {
            get { return p_CamSound; }
            set { p_CamSound = value; }
        }

        public bool AutoFocus_Auto_Funktion
        {
            get { return p_AutoFocus_Auto_Funktion; }
            set { p_AutoFocus_Auto_Funktion = value; }
        }
        public bool AutoFocus_Prim_Funktion
        {
            get { return p_AutoFocus_Prim_Funktion; }
            set { p_AutoFocus_Prim_Funktion = value; }
        }

        /// <summary>
        /// Backed by p_12_Prim_Funktion and saved as Einstellungen.OneTwo_PrimFkt.
        /// </summary>
        public bool OneTwo_Prim_Funktion
        {
            get { return p_12_Prim_Funktion; }
            set { p_12_Prim_Funktion = value; }
        }
        public bool RightClickZoom
        {
            get { return p_RightClickZoom; }
            set { p_RightClickZoom = value; }
        }

        /// <summary>
        /// Reads and writes the correction flag of the active camera, and sends the new state with
        /// the channel-less overload. The command goes out even when the value did not change.
        /// </summary>
        public bool Korrektur
        {
            get
            {
                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                {
                    return p_Cam2_Korrektur;
                }
                else
                {
                    return p_Korrektur;
                }
            }
            set
            {
                if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                {
                    p_Cam2_Korrektur = value;
                }
                else
                {
                    p_Korrektur = value;
                }
                if (value == true)
                {
                    Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 4);
                }
                else
                {
                    Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 0);
                }
            }
        }
        /// <summary>
        /// Collapsed rather than Hidden, so the line takes no layout space while it is off.
        /// </summary>
        public bool Read_Line_On_Off
        {
            get { return p_Read_Line_On_Off; }
            set
            {
                p_Read_Line_On_Off = value;
                if (p_Read_Line_On_Off == true)
                {
                    Read_Line.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    Read_Line.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Only stored and saved; this class does not move the line.
        /// </summary>
        public int Read_Line_Pos
        {
            get { return p_Read_Line_Pos; }
            set { p_Read_Line_Pos = value; }
        }


        /// <summary>
        /// Convert.ToInt32 on a UInt32 throws OverflowException for values above Int32.MaxValue.
        /// </summary>
        public UInt32 CCU_Offset_Top
        {
            get { return p_CCU_Offset_Top; }
            set
            {
                p_CCU_Offset_Top = value;
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_CCUOffsetTop, Convert.ToInt32(CCU_Offset_Top));
            }
        }

        public UInt32 CCU_Offset_Left
        {
            get { return p_CCU_Offset_Left; }
            set
            {
                p_CCU_Offset_Left = value;
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_CCUOffsetLeft, Convert.ToInt32(CCU_Offset_Left));
            }
        }

        public bool PAL_Mode
        {
            get { return p_PAL_Mode; }
            set { p_PAL_Mode = value; }
        }
        public bool HighResMode_CCU
        {
            get { return p_HighResMode_CCU; }
            set { p_HighResMode_CCU = value; }
        }
        public bool HighResMode_MKI
        {
            get { return p_HighResMode_MKI; }
            set { p_HighResMode_MKI = value; }
        }

        /// <summary>
        /// Toggles autofocus on the active camera, sends On or Off, and returns the new state so
        /// the caller can display it.
        /// </summary>
        public bool ChangeAutoFocus()
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_AutoFocus = !Cam2_AutoFocus;

                //Send AutoFocus
                if (Cam2_AutoFocus == true)
                {
                    Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_On, 0);
                }
                else
                {
                    Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_Off, 0);
                }
                return Cam2_AutoFocus;
            }
            else
            {
                AutoFocus = !AutoFocus;

                //Send AutoFocus
                if (AutoFocus == true)
                {
                    Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_On, 0);
                }
                else
                {
                    Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_Off, 0);
                }
                return AutoFocus;
            }
        }
        /// <summary>
        /// Sets rather than toggles. The command is sent even when the value is unchanged.
        /// </summary>
        public void ChangeAutoFocus(bool value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_AutoFocus = value;
            }
            else
            {
                AutoFocus = value;
            }
            //Send AutoFocus
            if (value == true)
            {
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_On, 0);
            }
            else
            {
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_Off, 0);
            }
        }
        /// <summary>
        /// Per-channel version, used by Load_Profile on two-preview systems. Any Camid other than 2
        /// updates the plain field but is still passed to the Grabber as given.
        /// </summary>
        public void ChangeAutoFocus(byte Camid, bool value)
        {
            if (Camid == 2)
            {
                Cam2_AutoFocus = value;
            }
            else
            {
                AutoFocus = value;
            }
            //Send AutoFocus
            if (value == true)
            {
                Grabber.SendCamCommand(Camid, Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_On, 0);
            }
            else
            {
                Grabber.SendCamCommand(Camid, Tellevio.Vision6Grabber.eCamCommand.CC_AutoFocus_Off, 0);
            }
        }
        public bool isAutoFocus()
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                return Cam2_AutoFocus;
            }
            else
            {
                return AutoFocus;
            }
        }
        /// <summary>
        /// Cycles the active camera's orientation None -&gt; Spiegeln -&gt; Kopfstellen -&gt;
        /// Spiegeln_Kopfstellen -&gt; None. It then calls Rotate(e_Rotate), which stores the value
        /// again in the same field set and sends it.
        /// </summary>
        public void Rotate()
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                switch (Cam2_RotateType)
                {
                    case e_Rotate.None:
                        Cam2_RotateType = e_Rotate.Spiegeln;
                        break;
                    case e_Rotate.Spiegeln:
                        Cam2_RotateType = e_Rotate.Kopfstellen;
                        break;
                    case e_Rotate.Kopfstellen:
                        Cam2_RotateType = e_Rotate.Spiegeln_Kopfstellen;
                        break;
                    case e_Rotate.Spiegeln_Kopfstellen:
                        Cam2_RotateType = e_Rotate.None;
                        break;
                }

                Rotate(Cam2_RotateType);
            }
            else
            {
                switch (RotateType)
                {
                    case e_Rotate.None:
                        RotateType = e_Rotate.Spiegeln;
                        break;
                    case e_Rotate.Spiegeln:
                        RotateType = e_Rotate.Kopfstellen;
                        break;
                    case e_Rotate.Kopfstellen:
                        RotateType = e_Rotate.Spiegeln_Kopfstellen;
                        break;
                    case e_Rotate.Spiegeln_Kopfstellen:
                        RotateType = e_Rotate.None;
                        break;
                }

                Rotate(RotateType);
            }
        }
        /// <summary>
        /// Each orientation is sent as two independent flags, mirror and upside down, each 0 or 1;
        /// the combined member sets both. A value outside the enum is stored, but nothing is sent
        /// for it.
        /// </summary>
        public void Rotate(e_Rotate value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                //für Slave-Device
                Cam2_RotateType = value;
                switch (Cam2_RotateType)
                {
                    case e_Rotate.None:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 0);
                        break;
                    case e_Rotate.Spiegeln:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 1);
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 0);
                        break;
                    case e_Rotate.Kopfstellen:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 1);
                        break;
                    case e_Rotate.Spiegeln_Kopfstellen:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 1);
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 1);
                        break;
                }
            }
            else
            {
                RotateType = value;
                switch (RotateType)
                {
                    case e_Rotate.None:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 0);
                        break;
                    case e_Rotate.Spiegeln:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 1);
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 0);
                        break;
                    case e_Rotate.Kopfstellen:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 1);
                        break;
                    case e_Rotate.Spiegeln_Kopfstellen:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 1);
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 1);
                        break;
                }
            }
        }
        /// <summary>
        /// Per-channel version. Camid 2 stores into the Cam2 field and any other id into the plain
        /// field; the id is passed on to the Grabber either way.
        /// </summary>
        public void Rotate(byte Camid, e_Rotate value)
        {
            if (Camid == 2)
            {
                Cam2_RotateType = value;
            }
            else
            {
                RotateType = value;
            }
            switch (value)
            {
                case e_Rotate.None:
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 0);
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 0);
                    break;
                case e_Rotate.Spiegeln:
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 1);
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 0);
                    break;
                case e_Rotate.Kopfstellen:
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 0);
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 1);
                    break;
                case e_Rotate.Spiegeln_Kopfstellen:
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision6Grabber.eVideoCommand.VC_Spiegeln, 1);
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision6Grabber.eVideoCommand.VC_Kopfstellen, 1);
                    break;
            }
        }
        public e_Rotate GetRotation()
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                return Cam2_RotateType;
            }
            else
            {
                return RotateType;
            }
        }
        /// <summary>
        /// Cycles the active camera's mode. True colour goes to grayscale if Graustufen_verfuegbar
        /// is set, otherwise to false colour. Grayscale goes to false colour, and false colour goes
        /// to true colour.
        /// </summary>
        public void ChangeModus()
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                switch (Cam2_Modus)
                {
                    case e_Modus.Echtfarbe:
                        if (Graustufen_verfuegbar)
                        {
                            ChangeModus(e_Modus.Graustufen);
                        }
                        else
                        {
                            ChangeModus(e_Modus.Falschfarbe);
                        }
                        break;
                    case e_Modus.Graustufen:
                        ChangeModus(e_Modus.Falschfarbe);
                        break;
                    case e_Modus.Falschfarbe:
                        ChangeModus(e_Modus.Echtfarbe);
                        break;
                }
            }
            else
            {
                switch (Modus)
                {
                    case e_Modus.Echtfarbe:
                        if (Graustufen_verfuegbar)
                        {
                            ChangeModus(e_Modus.Graustufen);
                        }
                        else
                        {
                            ChangeModus(e_Modus.Falschfarbe);
                        }
                        break;
                    case e_Modus.Graustufen:
                        ChangeModus(e_Modus.Falschfarbe);
                        break;
                    case e_Modus.Falschfarbe:
                        ChangeModus(e_Modus.Echtfarbe);
                        break;
                }
            }
        }
        /// <summary>
        /// Sets the active camera's mode and sends that mode's own brightness and contrast plus the
        /// two mode flags. The Graustufen/PseudoColor flags are 0/0 for true colour, 1/1 for
        /// grayscale and 0/1 for false colour. False colour also resends correction and colours the
        /// read line with the foreground colour; the other modes make the line black.
        /// </summary>
        public void ChangeModus(e_Modus value)
        {
            #region Vorabprüfung
            // A grayscale request without grayscale support falls back to false colour, not to
            // true colour.
            if (value == e_Modus.Graustufen && Graustufen_verfuegbar == false)
            {
                value = e_Modus.Falschfarbe;
            }
            if (value != e_Modus.Falschfarbe)
            {
                Read_Line.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            #endregion
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Modus = value;

                switch (Cam2_Modus)
                {
                    case e_Modus.Echtfarbe:
                        //Send Video Bildparameter
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Cam2_Helligkeit);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Cam2_Kontrast);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 0);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 0);

                        break;
                    case e_Modus.Graustufen:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Cam2_Graustufen_Helligkeit);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Cam2_Graustufen_Kontrast);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 1);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 1);

                        break;
                    case e_Modus.Falschfarbe:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Cam2_Pseudo_Helligkeit);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Cam2_Pseudo_Kontrast);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 0);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 1);

                        if (p_Cam2_Korrektur)
                        {
                            Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 4);

                        }
                        else
                        {
                            Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 0);

                        }

                        Read_Line.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Cam2_ForeGroundColor.A, Cam2_ForeGroundColor.R, Cam2_ForeGroundColor.G, Cam2_ForeGroundColor.B));
                        break;
                }
            }
            else
            {
                Modus = value;

                switch (Modus)
                {
                    case e_Modus.Echtfarbe:
                        //Send Video Bildparameter
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Helligkeit);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Kontrast);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 0);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 0);

                        break;
                    case e_Modus.Graustufen:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Graustufen_Helligkeit);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Graustufen_Kontrast);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 1);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 1);
                        break;
                    case e_Modus.Falschfarbe:
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Pseudo_Helligkeit);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Pseudo_Kontrast);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 0);

                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 1);

                        if (p_Korrektur)
                        {
                            Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 4);
                        }
                        else
                        {
                            Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 0);
                        }
                        Read_Line.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ForeGroundColor.A, ForeGroundColor.R, ForeGroundColor.G, ForeGroundColor.B));
                        break;
                }
            }
            if (ChangeModusEvent != null)
            {
                ChangeModusEvent();
            } 
        }
        /// <summary>
        /// Per-channel version with the same fallback and event. Unlike the device-selected
        /// overload, it leaves the read line's colour unchanged when switching to true colour or
        /// grayscale.
        /// </summary>
        public void ChangeModus(byte Camid, e_Modus value)
        {
            #region Vorabprüfung
            if (value == e_Modus.Graustufen && Graustufen_verfuegbar == false)
            {
                value = e_Modus.Falschfarbe;
            }
            #endregion
            if (Camid == 2)
            {
                Cam2_Modus = value;

                switch (Cam2_Modus)
                {
                    case e_Modus.Echtfarbe:
                        //Send Video Bildparameter
                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Cam2_Helligkeit);

                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Cam2_Kontrast);

                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 0);

                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 0);

                        break;
                    case e_Modus.Graustufen:
                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Cam2_Graustufen_Helligkeit);

                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Cam2_Graustufen_Kontrast);

                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 1);

                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 1);

                        break;
                    case e_Modus.Falschfarbe:
                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Cam2_Pseudo_Helligkeit);

                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Cam2_Pseudo_Kontrast);

                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 0);

                        Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 1);

                        if (p_Cam2_Korrektur)
                        {
                            Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 4);

                        }
                        else
                        {
                            Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 0);

                        }

                        Read_Line.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Cam2_ForeGroundColor.A, Cam2_ForeGroundColor.R, Cam2_ForeGroundColor.G, Cam2_ForeGroundColor.B));
                        break;
                }
            }
            else
            {
                Modus = value;

                switch (Modus)
                {
                    case e_Modus.Echtfarbe:
                        //Send Video Bildparameter
                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Helligkeit);

                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Kontrast);

                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 0);

                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 0);

                        break;
                    case e_Modus.Graustufen:
                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Graustufen_Helligkeit);

                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Graustufen_Kontrast);

                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 1);

                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 1);

                        break;
                    case e_Modus.Falschfarbe:
                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Pseudo_Helligkeit);

                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Pseudo_Kontrast);

                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Graustufen, 0);

                        Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_PseudoColor, 1);

                        if (p_Korrektur)
                        {
                            Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 4);
                        }
                        else
                        {
                            Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Correction, 0);
                        }
                        Read_Line.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ForeGroundColor.A, ForeGroundColor.R, ForeGroundColor.G, ForeGroundColor.B));
                        break;
                }
            }
            if (ChangeModusEvent != null)
            {
                ChangeModusEvent();
            }
        }
        /// <summary>
        /// Stores the colour index for the active camera and applies the matching pair through
        /// ChangeColor(byte).
        /// </summary>
        public void SetColor(byte value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Farbpos = value;

                ChangeColor(Cam2_Farbpos);
            }
            else
            {
                Farbpos = value;

                ChangeColor(Farbpos);
            }
        }
        /// <summary>
        /// Per-channel version, used by Grabber_Init and Load_Profile on two-preview systems. Camid
        /// 2 updates Cam2_Farbpos and any other id the plain index; ChangeColor(byte, byte) then
        /// sends the pair to that channel.
        /// </summary>
        public void SetColor(byte Camid, byte value)
        {

            if (Camid == 2)
            {
                Cam2_Farbpos = value;
                ChangeColor(2, Cam2_Farbpos);
            }
            else
            {
                Farbpos = value;
                ChangeColor(1, Farbpos);
            }
        }
        /// <summary>
        /// Takes a raw threshold 0..255, not a slider position, and stores it without any range or
        /// band adjustment.
        /// </summary>
        public void SetSchwelle(byte value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Schwelle = value;

                //Video senden
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Schwelle, Cam2_Schwelle);
            }
            else
            {

                Schwelle = value;

                //Video senden
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Schwelle, Schwelle);
            }
        }
        /// <summary>
        /// Per-channel version of SetSchwelle, again taking a raw threshold.
        /// </summary>
        public void SetSchwelle(byte Camid, byte value)
        {
            if (Camid == 2)
            {
                Cam2_Schwelle = value;

                //Video senden
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Schwelle, Cam2_Schwelle);
            }
            else
            {
                Schwelle = value;

                //Video senden
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Schwelle, Schwelle);
            }
        }
        /// <summary>
        /// Stores and sends steepness without a range check. The menu keeps it within 0..35, but
        /// this method accepts any byte.
        /// </summary>
        public void SetSteilheit(byte value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Steilheit = value;

                //Video senden
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Steilheit, Cam2_Steilheit);
            }
            else
            {
                Steilheit = value;

                //Video senden
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Steilheit, Steilheit);
            }
        }
        public void SetSteilheit(byte Camid, byte value)
        {
            if (Camid == 2)
            {
                Cam2_Steilheit = value;
                
                //Video senden
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Steilheit, Cam2_Steilheit);
            }
            else
            {
                Steilheit = value;

                //Video senden
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Steilheit, Steilheit);
            }
        }
        /// <summary>
        /// Reports the mode of the camera currently being edited.
        /// </summary>
        public OSDMenu.e_Modus GetModus()
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                return Cam2_Modus;
            }
            else
            {
                return Modus;
            }
        }
        /// <summary>
        /// Returns the colour index (0..10) of the active camera, not the colours themselves.
        /// </summary>
        public byte getPseudoColor()
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                return Cam2_Farbpos;
            }
            else
            {
                return Farbpos;
            }
        }

        /// <summary>
        /// Takes the 0..50 index that the OSD uses and converts it to the driver value (value - 25)
        /// * 10, so 30 becomes 50 and 0 becomes -250. Only the brightness of the active camera's
        /// current mode changes.
        /// </summary>
        public void SetHelligkeit(int value)
        {
            value -= 25;
            value *= Helligkeit_step;

            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                #region Cam2
                switch (Cam2_Modus)
                {
                    case e_Modus.Echtfarbe:
                        Cam2_Helligkeit = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Cam2_Helligkeit);
                        break;
                    case e_Modus.Graustufen:
                        Cam2_Graustufen_Helligkeit = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Cam2_Graustufen_Helligkeit);
                        break;
                    case e_Modus.Falschfarbe:
                        Cam2_Pseudo_Helligkeit = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Cam2_Pseudo_Helligkeit);
                        break;
                }
                #endregion
            }
            else
            {
                switch (Modus)
                {
                    case e_Modus.Echtfarbe:
                        Helligkeit = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Helligkeit);
                        break;
                    case e_Modus.Graustufen:
                        Graustufen_Helligkeit = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Graustufen_Helligkeit);
                        break;
                    case e_Modus.Falschfarbe:
                        Pseudo_Helligkeit = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Pseudo_Helligkeit);
                        break;
                }
            }
        }
        /// <summary>
        /// Same index conversion with step 5: 20 becomes -25, and 50 becomes 125.
        /// </summary>
        public void SetKontrast(int value)
        {
            value -= 25;
            value *= Kontrast_step;
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                #region Cam2
                switch (Cam2_Modus)
                {
                    case e_Modus.Echtfarbe:
                        Cam2_Kontrast = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Cam2_Kontrast);
                        break;
                    case e_Modus.Graustufen:
                        Cam2_Graustufen_Kontrast = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Cam2_Graustufen_Kontrast);
                        break;
                    case e_Modus.Falschfarbe:
                        Cam2_Pseudo_Kontrast = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Cam2_Pseudo_Kontrast);
                        break;
                }
                #endregion
            }
            else
            {
                switch (Modus)
                {
                    case e_Modus.Echtfarbe:
                        Kontrast = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Kontrast);

                        break;
                    case e_Modus.Graustufen:
                        Graustufen_Kontrast = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Graustufen_Kontrast);

                        break;
                    case e_Modus.Falschfarbe:
                        Pseudo_Kontrast = value;

                        //Video senden
                        Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Pseudo_Kontrast);

                        break;
                }
            }
        }
        /// <summary>
        /// Sends only the shutter value and does not switch between automatic and shutter-priority
        /// exposure. Callers passing 0 send the automatic command themselves, as Load_Profile does.
        /// </summary>
        public void SetBelichtungszeit(byte value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Belichtungszeit = value;

                //Video senden
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Cam2_Belichtungszeit);
            }
            else
            {
                Belichtungszeit = value;

                //Video senden
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Belichtungszeit);
            }
        }
        /// <summary>
        /// Per-channel version with the same rule. It sends only the shutter value, to the given
        /// channel.
        /// </summary>
        public void SetBelichtungszeit(byte Camid, byte value)
        {
            if (Camid == 2)
            {
                Cam2_Belichtungszeit = value;

                //Video senden
                Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Cam2_Belichtungszeit);
            }
            else
            {
                Belichtungszeit = value;

                //Video senden
                Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_Shutter, Belichtungszeit);
            }
        }
        /// <summary>
        /// Stores and sends sharpness for the active camera without a range check.
        /// </summary>
        public void SetSchaerfe(byte value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Schaerfe = value;

                //Video senden
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Cam2_Schaerfe);
            }
            else
            {
                Schaerfe = value;

                //Video senden
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Schaerfe);
            }
        }
        public void SetSchaerfe(byte Camid, byte value)
        {
            if (Camid == 2)
            {
                Cam2_Schaerfe = value;

                //Video senden
                Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Cam2_Schaerfe);
            }
            else
            {
                Schaerfe = value;

                //Video senden
                Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_Schaerfe, Schaerfe);
            }
        }
        /// <summary>
        /// Saturation is a camera command, and the value is sent unchanged.
        /// </summary>
        public void SetSaettigung(byte value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Saettigung = value;

                //Video senden
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Cam2_Saettigung);
            }
            else
            {
                Saettigung = value;

                //Video senden
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Saettigung);
            }
        }
        public void SetSaettigung(byte Camid, byte value)
        {
            if (Camid == 2)
            {

                Cam2_Saettigung = value;

                //Video senden
                Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Cam2_Saettigung);
            }
            else
            {
                Saettigung = value;

                //Video senden
                Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_Saettigung, Saettigung);
            }
        }
        /// <summary>
        /// Colour gain is a camera command, stored and sent without a range check.
        /// </summary>
        public void SetFarbverstaerkung(byte value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Farbverstaerkung = value;

                //Video senden
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Cam2_Farbverstaerkung);
            }
            else
            {
                Farbverstaerkung = value;

                //Video senden
                Grabber.SendCamCommand(Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Farbverstaerkung);
            }
        }
        public void SetFarbverstaerkung(byte Camid, byte value)
        {
            if (Camid == 2)
            {
                Cam2_Farbverstaerkung = value;

                //Video senden
                Grabber.SendCamCommand(2, Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Cam2_Farbverstaerkung);
            }
            else
            {
                Farbverstaerkung = value;

                //Video senden
                Grabber.SendCamCommand(1, Tellevio.Vision6Grabber.eCamCommand.CC_Farbverstaerkung, Farbverstaerkung);
            }
        }
        /// <summary>
        /// next() uses the same choice of flag to decide whether the stabiliser items appear.
        /// </summary>
        public bool isBildstabilistaor()
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                return Cam2_Bildstabilistator;
            }
            else
            {
                return Bildstabilistator;
            }
        }
        /// <summary>
        /// Convert.ToInt32(bool) sends 1 or 0. Turning the stabiliser on also adds Abweichung and
        /// Toleranz to the menu order in next().
        /// </summary>
        public void SetBildstabilisator(bool value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Bildstabilistator = value;

                //Video senden
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Stabilisator, Convert.ToInt32(Cam2_Bildstabilistator));
            }
            else
            {
                Bildstabilistator = value;

                //Video senden
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Stabilisator, Convert.ToInt32(Bildstabilistator));
            }
        }
        public void SetBildstabilisator(byte Camid, bool value)
        {
            if (Camid == 2)
            {
                Cam2_Bildstabilistator = value;

                //Video senden
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Stabilisator, Convert.ToInt32(Cam2_Bildstabilistator));
            }
            else
            {
                Bildstabilistator = value;

                //Video senden
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Stabilisator, Convert.ToInt32(Bildstabilistator));
            }
        }
        /// <summary>
        /// Stores and sends deviation for the active camera without a range check.
        /// </summary>
        public void SetAbweichung(byte value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Abweichung = value;
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Cam2_Abweichung);
            }
            else
            {
                Abweichung = value;
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Abweichung);
            }
        }
        public void SetAbweichung(byte Camid, byte value)
        {
            if (Camid == 2)
            {
                Cam2_Abweichung = value;
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Cam2_Abweichung);
            }
            else
            {
                Abweichung = value;
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Abweichung, Abweichung);
            }
        }
        /// <summary>
        /// Stores and sends tolerance for the active camera without a range check.
        /// </summary>
        public void SetToleranz(byte value)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_Toleranz = value;
                //Video senden
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Cam2_Toleranz);
            }
            else
            {
                Toleranz = value;
                //Video senden
                Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Toleranz);
            }
        }
        public void SetToleranz(byte Camid, byte value)
        {
            if (Camid == 2)
            {
                Cam2_Toleranz = value;
                //Video senden
                Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Cam2_Toleranz);
            }
            else
            {
                Toleranz = value;
                //Video senden
                Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Toleranz, Toleranz);
            }
        }
        /// <summary>
        /// Same effect as the timer tick, but closes the menu immediately.
        /// </summary>
        public void CloseMenu()
        {
            ShowTimer.Stop();
            Menupos = e_Menupos.None;
            OSDLabel.Visibility = System.Windows.Visibility.Hidden;
            PB_OSD.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// Label text for the current item; empty for None. Some labels differ from the member
        /// names: Sprache shows Deutsch and Steilheit shows Breite.
        /// </summary>
        public override string ToString()
        {
            string item = "";
            switch (Menupos)
            {
                case e_Menupos.Kontrast:
                    item = "Kontrast";
                    break;
                case e_Menupos.Helligkeit:
                    item = "Helligkeit";
                    break;
                case e_Menupos.Saettigung:
                    item = "Sättigung";
                    break;
                case e_Menupos.Farbverstaerkung:
                    item = "Farbverstärkung";
                    break;
                case e_Menupos.Line:
                    item = "Line";
                    break;
                case e_Menupos.Sprache:
                    item = "Deutsch";
                    break;
                case e_Menupos.Korrektur:
                    item = "Korrektur";
                    break;
                case e_Menupos.Farbe:
                    item = "Farbe";
                    break;
                case e_Menupos.Schwelle:
                    item = "Schwelle";
                    break;
                case e_Menupos.Steilheit:
                    item = "Breite";
                    break;
                case e_Menupos.Belichtungszeit:
                    item = "Belichtungszeit";
                    break;
                case e_Menupos.Schaerfe:
                    item = "Schärfe";
                    break;
                case e_Menupos.Abweichung:
                    item = "Abweichung";
                    break;
                case e_Menupos.Toleranz:
                    item = "Toleranz";
                    break;
            }
            return item;
        }

        /// <summary>
        /// Signature of the callback that Load_Profile invokes with the loaded profile once all its
        /// values are applied.
        /// </summary>
        public delegate void del_WindowChange(Tellevio_Vision6Profil profil);

        /// <summary>
        /// Applies the profile whose id equals index and returns true. It returns false if no
        /// profile has that id or another load is running. Setting Kamera first resends the current
        /// state, which the profile's values then overwrite. On a two-preview system both channels
        /// are sent with explicit ids and CalcTable follows; otherwise the primary values are sent
        /// and the Cam2 values are only stored. Global settings, the window callback and an OSD
        /// notice come last.
        /// </summary>
        public bool Load_Profile(byte index)
        {
            if (Loading_Profile == false)
            {
                // Profiles are matched by id, not by array position, and the first match wins.
                foreach (Tellevio_Vision6Profil item in MyOptions.Profil)
                {
                    if (item.id == index)
                    {
                        Loading_Profile = true;
                        WriteLine("Load Profile " + index.ToString() + "...");

                        if (Grabber.is2PreviewSystem() == true)
                        {
                            #region Slave Camera
                            int value;
                            // Triggers the Kamera setter, so p_DeviceID, ControlDevice_Init and
                            // Grabber_Init all run here, with the values held before this profile.
                            Kamera = item.Camera.Camera;
                            //Bildparameter
                            #region RealColor
                            value = item.Picture.RealColor.Brightnes - 25;
                            // Brightness index to driver value: (index - 25) * 10, so a stored 22
                            // gives -30.
                            value *= Helligkeit_step;
                            Helligkeit = value;
                            Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Helligkeit);

                            value = item.Picture.RealColor.Contrast - 25;
                            // Contrast is decoded with Kontrast_step, the step SaveProfil
                            // encodes with, so a save and load round-trip, e.g. index 30 -> 25 ->
                            // 30.
                            value *= Kontrast_step;
                            Kontrast = value;
                            Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Kontrast);
                            #endregion
                            #region GrayScale
                            value = item.Picture.Grayscale.Brightnes - 25;
                            value *= Helligkeit_step;
                            Graustufen_Helligkeit = value;
                            Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Graustufen_Helligkeit);

                            value = item.Picture.Grayscale.Contrast - 25;
                            value *= Kontrast_step;
                            Graustufen_Kontrast = value;
                            Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Graustufen_Kontrast);
                            #endregion
                            #region PseudoColor
                            value = item.Picture.PseudoColor.Brightnes - 25;
                            value *= Helligkeit_step;
                            Pseudo_Helligkeit = value;
                            Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Pseudo_Helligkeit);

                            value = item.Picture.PseudoColor.Contrast - 25;
                            value *= Kontrast_step;
                            Pseudo_Kontrast = value;
                            Grabber.SendVideoCommand(1, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Pseudo_Kontrast);
                            #endregion
                            // The rotation and mode bytes are cast straight to the enums.
                            // Graustufen_verfuegbar is read from the settings only further down,
                            // so the grayscale fallback in ChangeModus uses the value held before
                            // this load.
                            Rotate(1, (e_Rotate)item.Picture.Rotation);
                            ChangeModus(1, (e_Modus)item.Picture.Modus);
                            SetAbweichung(1, item.Picture.Abweichung);
                            SetToleranz(1, item.Picture.Toleranz);
                            SetBildstabilisator(1, item.Picture.Stabilisator);
                            SetColor(1, item.PseudoColor_Options.ColorCombination);
                            SetSchwelle(1, item.PseudoColor_Options.Threshold);
                            SetSteilheit(1, item.PseudoColor_Options.Steepness);
                            // Set directly and sent on channel 1, because the Korrektur property
                            // would pick the channel by p_DeviceID instead.
                            p_Korrektur = item.PseudoColor_Options.Correction;
                            if (p_Korrektur)
                            {
                                Grabber.SendVideoCommand(1, Vision6Grabber.eVideoCommand.VC_Correction, 4);
                            }
                            else
                            {
                                Grabber.SendVideoCommand(1, Vision6Grabber.eVideoCommand.VC_Correction, 0);
                            }
                            //Camera
                            ChangeAutoFocus(1, item.Camera.AutoFocus);
                            SetSchaerfe(1, item.Camera.Adture);
                            // For shutter 0, full automatic exposure is sent first, and
                            // SetBelichtungszeit then still sends shutter value 0. Non-zero values
                            // are sent without a shutter-priority command.
                            if (item.Camera.Shutter == 0)
                            {
                                Grabber.SendCamCommand(1, Vision6Grabber.eCamCommand.CC_AE_Full_Auto, 0);
                            }
                            SetBelichtungszeit(1, item.Camera.Shutter);
                            SetSaettigung(1, item.Camera.ColorHue);
                            SetFarbverstaerkung(1, item.Camera.ColorGain);
                            #endregion
                            #region Master Camera
                            #region RealColor
                            value = item.Cam2_Picture.RealColor.Brightnes - 25;
                            value *= Helligkeit_step;
                            Cam2_Helligkeit = value;
                            Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Cam2_Helligkeit);

                            value = item.Cam2_Picture.RealColor.Contrast - 25;
                            value *= Kontrast_step;
                            Cam2_Kontrast = value;
                            Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Cam2_Kontrast);
                            #endregion
                            #region GrayScale
                            value = item.Cam2_Picture.Grayscale.Brightnes - 25;
                            value *= Helligkeit_step;
                            Cam2_Graustufen_Helligkeit = value;
                            Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Cam2_Graustufen_Helligkeit);

                            value = item.Cam2_Picture.Grayscale.Contrast - 25;
                            value *= Kontrast_step;
                            Cam2_Graustufen_Kontrast = value;
                            Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Cam2_Graustufen_Kontrast);
                            #endregion
                            #region PseudoColor
                            value = item.Cam2_Picture.PseudoColor.Brightnes - 25;
                            value *= Helligkeit_step;
                            Cam2_Pseudo_Helligkeit = value;
                            Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Cam2_Pseudo_Helligkeit);

                            value = item.Cam2_Picture.PseudoColor.Contrast - 25;
                            value *= Kontrast_step;
                            Cam2_Pseudo_Kontrast = value;
                            Grabber.SendVideoCommand(2, Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Cam2_Pseudo_Kontrast);
                            #endregion
                            Rotate(2, (e_Rotate)item.Cam2_Picture.Rotation);
                            ChangeModus(2, (e_Modus)item.Cam2_Picture.Modus);
                            SetAbweichung(2, item.Cam2_Picture.Abweichung);
                            SetToleranz(2, item.Cam2_Picture.Toleranz);
                            SetBildstabilisator(2, item.Cam2_Picture.Stabilisator);
                            SetColor(2, item.Cam2_PseudoColor_Options.ColorCombination);
                            SetSchwelle(2, item.Cam2_PseudoColor_Options.Threshold);
                            SetSteilheit(2, item.Cam2_PseudoColor_Options.Steepness);
                            p_Cam2_Korrektur = item.Cam2_PseudoColor_Options.Correction;
                            if (p_Cam2_Korrektur)
                            {
                                Grabber.SendVideoCommand(2, Vision6Grabber.eVideoCommand.VC_Correction, 4);
                            }
                            else
                            {
                                Grabber.SendVideoCommand(2, Vision6Grabber.eVideoCommand.VC_Correction, 0);
                            }
                            //Camera
                            ChangeAutoFocus(2, item.Cam2_Camera.AutoFocus);
                            SetSchaerfe(2, item.Cam2_Camera.Adture);
                            if (item.Cam2_Camera.Shutter == 0)
                            {
                                Grabber.SendCamCommand(2, Vision6Grabber.eCamCommand.CC_AE_Full_Auto, 0);
                            }
                            SetBelichtungszeit(2, item.Cam2_Camera.Shutter);
                            SetSaettigung(2, item.Cam2_Camera.ColorHue);
                            SetFarbverstaerkung(2, item.Cam2_Camera.ColorGain);
                            #endregion
                            // Recalculated once, after both channels are set.
                            Grabber.CalcTable();
                        }
                        else
                        {
                            #region Kamera
                            int value;
                            Kamera = item.Camera.Camera;
                            //Bildparameter
                            #region RealColor
                            value = item.Picture.RealColor.Brightnes - 25;
                            value *= Helligkeit_step;
                            Helligkeit = value;
                            Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit, Helligkeit);

                            value = item.Picture.RealColor.Contrast - 25;
                            value *= Kontrast_step;
                            Kontrast = value;
                            Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast, Kontrast);
                            #endregion
                            #region GrayScale
                            value = item.Picture.Grayscale.Brightnes - 25;
                            value *= Helligkeit_step;
                            Graustufen_Helligkeit = value;
                            Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Graustufen, Graustufen_Helligkeit);

                            value = item.Picture.Grayscale.Contrast - 25;
                            value *= Kontrast_step;
                            Graustufen_Kontrast = value;
                            Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Graustufen, Graustufen_Kontrast);
                            #endregion
                            #region PseudoColor
                            value = item.Picture.PseudoColor.Brightnes - 25;
                            value *= Helligkeit_step;
                            Pseudo_Helligkeit = value;
                            Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Helligkeit_Pseudo, Pseudo_Helligkeit);

                            value = item.Picture.PseudoColor.Contrast - 25;
                            value *= Kontrast_step;
                            Pseudo_Kontrast = value;
                            Grabber.SendVideoCommand(Tellevio.Vision6Grabber.eVideoCommand.VC_Kontrast_Pseudo, Pseudo_Kontrast);
                            #endregion
                            Rotate((e_Rotate)item.Picture.Rotation);
                            ChangeModus((e_Modus)item.Picture.Modus);
                            SetAbweichung(item.Picture.Abweichung);
                            SetToleranz(item.Picture.Toleranz);
                            SetBildstabilisator(item.Picture.Stabilisator);
                            SetColor(item.PseudoColor_Options.ColorCombination);
                            SetSchwelle(item.PseudoColor_Options.Threshold);
                            SetSteilheit(item.PseudoColor_Options.Steepness);
                            p_Korrektur = item.PseudoColor_Options.Correction;
                            if (p_Korrektur)
                            {
                                Grabber.SendVideoCommand(Vision6Grabber.eVideoCommand.VC_Correction, 4);
                            }
                            else
                            {
                                Grabber.SendVideoCommand(Vision6Grabber.eVideoCommand.VC_Correction, 0);
                            }
                            //Camera
                            ChangeAutoFocus(item.Camera.AutoFocus);
                            SetSchaerfe(item.Camera.Adture);
                            if (item.Camera.Shutter == 0)
                            {
                                Grabber.SendCamCommand(Vision6Grabber.eCamCommand.CC_AE_Full_Auto, 0);
                            }
                            SetBelichtungszeit(item.Camera.Shutter);
                            SetSaettigung(item.Camera.ColorHue);
                            SetFarbverstaerkung(item.Camera.ColorGain);
                            #endregion
                            #region Cam2

                            #region RealColor
                            // Without a second preview channel the Cam2 values are only kept in
                            // memory. SaveProfil then compares them and writes them back
                            // unchanged.
                            value = item.Cam2_Picture.RealColor.Brightnes - 25;
                            value *= Helligkeit_step;
                            Cam2_Helligkeit = value;

                            value = item.Cam2_Picture.RealColor.Contrast - 25;
                            value *= Kontrast_step;
                            Cam2_Kontrast = value;
                            #endregion
                            #region GrayScale
                            value = item.Cam2_Picture.Grayscale.Brightnes - 25;
                            value *= Helligkeit_step;
                            Cam2_Graustufen_Helligkeit = value;

                            value = item.Cam2_Picture.Grayscale.Contrast - 25;
                            value *= Kontrast_step;
                            Cam2_Graustufen_Kontrast = value;
                            #endregion
                            #region PseudoColor
                            value = item.Cam2_Picture.PseudoColor.Brightnes - 25;
                            value *= Helligkeit_step;
                            Cam2_Pseudo_Helligkeit = value;

                            value = item.Cam2_Picture.PseudoColor.Contrast - 25;
                            value *= Kontrast_step;
                            Cam2_Pseudo_Kontrast = value;
                            #endregion
                            Cam2_RotateType = (e_Rotate)item.Cam2_Picture.Rotation;
                            Cam2_Modus = (e_Modus)item.Cam2_Picture.Modus;
                            Cam2_Abweichung = item.Cam2_Picture.Abweichung;
                            Cam2_Toleranz = item.Cam2_Picture.Toleranz;
                            Cam2_Bildstabilistator = item.Cam2_Picture.Stabilisator;
                            Cam2_Farbpos = item.Cam2_PseudoColor_Options.ColorCombination;
                            Cam2_Schwelle = item.Cam2_PseudoColor_Options.Threshold;
                            Cam2_Steilheit = item.Cam2_PseudoColor_Options.Steepness;
                            p_Cam2_Korrektur = item.Cam2_PseudoColor_Options.Correction;
                            //Camera
                            Cam2_AutoFocus = item.Cam2_Camera.AutoFocus;
                            Cam2_Schaerfe = item.Cam2_Camera.Adture;
                            Cam2_Belichtungszeit = item.Cam2_Camera.Shutter;
                            Cam2_Saettigung = item.Cam2_Camera.ColorHue;
                            Cam2_Farbverstaerkung = item.Cam2_Camera.ColorGain;
                            #endregion
                        }
                        //Fenster
                        Read_Line_On_Off = item.Window.Read_Line;
                        // Read_Line_On_Off goes through its setter, which shows or collapses the
                        // line; the position is only stored.
                        Read_Line_Pos = item.Window.Read_Line_Pos;
                        //KameraTeilung
                        KameraTeilung = (Vision6Grabber.eKameraTeilung)item.KameraTeilung.KameraTeilung;
                        // The split-screen values go through their setters, which send them to the
                        // Grabber.
                        PiP_Position = (Vision6Grabber.eKT_PIP)item.KameraTeilung.PIP_Pos;
                        PiP_Size = item.KameraTeilung.PIP_Size;
                        Opacity = MyOptions.Einstellungen.Transparenz;
                        // The Size setter resizes the OSD controls and the read line.
                        Size = MyOptions.Einstellungen.Size;
                        TabletModus = MyOptions.Einstellungen.TabletModus;
                        Max_Profiles = MyOptions.Einstellungen.Profiles;
                        PowerManagement = MyOptions.Einstellungen.PowerManagement;

                        // A saved folder that no longer exists is ignored, and the current folder
                        // is kept. SaveProfil then sees a difference and stores the current folder
                        // on the next save.
                        if (Directory.Exists(MyOptions.Einstellungen.SaveImageFolder)) { Save_Image_Folder = MyOptions.Einstellungen.SaveImageFolder; }
                        Save_Image_Format = (Vision6Grabber.Grabber.ImageFormat)MyOptions.Einstellungen.SaveImageFormat;
                        Graustufen_verfuegbar = MyOptions.Einstellungen.Grayscale_available;
                        // Protocol and MK1 key are copied from the settings here, which is why
                        // FactoryReset restores its own copies after calling this method.
                        p_Protokoll = MyOptions.Einstellungen.Protocol;
                        p_MK1_Key = MyOptions.Einstellungen.MK1_Key;
                        p_CamSound = MyOptions.Einstellungen.CamSound;
                        p_AutoFocus_Prim_Funktion = MyOptions.Einstellungen.AutoFocus_PrimFkt;

                        // Backing fields only, so no offset command is sent here; the next
                        // Grabber_Init sends them.
                        p_CCU_Offset_Top = MyOptions.Einstellungen.CCU_Offset_Top;
                        p_CCU_Offset_Left = MyOptions.Einstellungen.CCU_Offset_Left;
                        PAL_Mode = MyOptions.Einstellungen.PAL_Mode;
                        HighResMode_CCU = MyOptions.Einstellungen.HighResMode_CCU;
                        HighResMode_MKI = MyOptions.Einstellungen.HighResMode_MKI;
                        RightClickZoom = MyOptions.Einstellungen.RightClickZoom;
                        OneTwo_Prim_Funktion = MyOptions.Einstellungen.OneTwo_PrimFkt;
                        AutoFocus_Auto_Funktion = MyOptions.Einstellungen.AutoFocus_AutoFkt;


                        // The callback receives the whole profile, including the window geometry
                        // and split-screen position, which this class does not apply itself.
                        WindowChange(item);
                        ShowText_OSD("Profil " + index.ToString());
                        WriteLine("Load Profile done.");
                        // Cleared before returning, so the next call can load again.
                        Loading_Profile = false;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Anzeige auf dem OSD
        /// </summary>
        /// <param name="text"></param>
        public void ShowText_OSD(string text)
        {
            // Shows a plain message in the label without touching Menupos or the bar. The
            // restarted timer hides it after 2.5 seconds and also resets Menupos.
            OSDLabel.Content = text;
            OSDLabel.Visibility = System.Windows.Visibility.Visible;

            ShowTimer.Stop();
            ShowTimer.Start();
        }
        /// <summary>
        /// Writes the current state into the profile with the given id, and writes the global
        /// settings, but only if something differs from what is stored. Profile 0 is never written.
        /// All comparisons run first; if any of them differs, the whole profile and settings block
        /// are overwritten and the file is rewritten. The first camera's values always come from
        /// the plain fields, whichever camera is active.
        /// </summary>
        public void SaveProfil(byte index,
            int p_Top,
            int p_Left,
            int p_Width,
            int p_Height,
            System.Windows.WindowState p_WindowState,
            MainWindow.e_Splitscreen_Position p_Pos)
        {
            Boolean IsChanged = false;
            foreach (Tellevio_Vision6Profil item in MyOptions.Profil)
            {
                if (item.id == index && item.id != 0)
                {
                    //FensterVergleich
                    if (item.Window.Left != p_Left) { IsChanged = true; }
                    // Window fields are compared in every window state, although the geometry is
                    // stored only for a normal window. A maximised window with other bounds
                    // therefore still counts as a change.
                    if (item.Window.Top != p_Top) { IsChanged = true; }
                    if (item.Window.Width != p_Width) { IsChanged = true; }
                    if (item.Window.Height != p_Height) { IsChanged = true; }
                    if (item.Window.WindowState != (byte)p_WindowState) { IsChanged = true; }
                    if (item.Window.SplitScreen_Position != (byte)p_Pos) { IsChanged = true; }
                    //CameraVergleich
                    if (item.Camera.Camera != Kamera) { IsChanged = true; }
                    if (item.Camera.AutoFocus != AutoFocus) { IsChanged = true; }
                    if (item.Camera.Adture != Schaerfe) { IsChanged = true; }
                    if (item.Camera.ColorGain != Farbverstaerkung) { IsChanged = true; }
                    if (item.Camera.ColorHue != Saettigung) { IsChanged = true; }
                    if (item.Camera.Shutter != Belichtungszeit) { IsChanged = true; }
                    //PseudoColor_Options
                    if (item.PseudoColor_Options.ColorCombination != Farbpos) { IsChanged = true; }
                    if (item.PseudoColor_Options.Steepness != Steilheit) { IsChanged = true; }
                    if (item.PseudoColor_Options.Threshold != Schwelle) { IsChanged = true; }
                    if (item.PseudoColor_Options.Correction != p_Korrektur) { IsChanged = true; }
                    //PictureVergleich
                    if (item.Picture.Rotation != (byte)RotateType) { IsChanged = true; }
                    if (item.Picture.Modus != (byte)Modus) { IsChanged = true; }
                    // Same index encoding as GetValue: (value + 250) / 10 for brightness and
                    // (value + 125) / 5 for contrast. For example, Helligkeit -30 gives 22 and
                    // Kontrast -40 gives 17.
                    if (item.Picture.RealColor.Brightnes != (byte)((Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step)) { IsChanged = true; }
                    if (item.Picture.RealColor.Contrast != (byte)((Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step)) { IsChanged = true; }
                    if (item.Picture.Grayscale.Brightnes != (byte)((Graustufen_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step)) { IsChanged = true; }
                    if (item.Picture.Grayscale.Contrast != (byte)((Graustufen_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step)) { IsChanged = true; }
                    if (item.Picture.PseudoColor.Brightnes != (byte)((Pseudo_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step)) { IsChanged = true; }
                    if (item.Picture.PseudoColor.Contrast != (byte)((Pseudo_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step)) { IsChanged = true; }
                    if (item.Picture.Stabilisator != Bildstabilistator) { IsChanged = true; }
                    if (item.Picture.Abweichung != Abweichung) { IsChanged = true; }
                    if (item.Picture.Toleranz != Toleranz) { IsChanged = true; }
                    //KameraTeilungVergleich
                    if (item.KameraTeilung.KameraTeilung != (byte)KameraTeilung) { IsChanged = true; }
                    if (item.KameraTeilung.PIP_Pos != (byte)PiP_Position) { IsChanged = true; }
                    if (item.KameraTeilung.PIP_Size != PiP_Size) { IsChanged = true; }
                    //CameraVergleich
                    if (item.Cam2_Camera.AutoFocus != Cam2_AutoFocus) { IsChanged = true; }
                    if (item.Cam2_Camera.Adture != Cam2_Schaerfe) { IsChanged = true; }
                    if (item.Cam2_Camera.ColorGain != Cam2_Farbverstaerkung) { IsChanged = true; }
                    if (item.Cam2_Camera.ColorHue != Cam2_Saettigung) { IsChanged = true; }
                    if (item.Cam2_Camera.Shutter != Cam2_Belichtungszeit) { IsChanged = true; }
                    //PseudoColor_Options
                    if (item.Cam2_PseudoColor_Options.ColorCombination != Cam2_Farbpos) { IsChanged = true; }
                    if (item.Cam2_PseudoColor_Options.Steepness != Cam2_Steilheit) { IsChanged = true; }
                    if (item.Cam2_PseudoColor_Options.Threshold != Cam2_Schwelle) { IsChanged = true; }
                    if (item.Cam2_PseudoColor_Options.Correction != p_Cam2_Korrektur) { IsChanged = true; }
                    //PictureVergleich
                    if (item.Cam2_Picture.Rotation != (byte)Cam2_RotateType) { IsChanged = true; }
                    if (item.Cam2_Picture.Modus != (byte)Cam2_Modus) { IsChanged = true; }
                    if (item.Cam2_Picture.RealColor.Brightnes != (byte)((Cam2_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step)) { IsChanged = true; }
                    if (item.Cam2_Picture.RealColor.Contrast != (byte)((Cam2_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step)) { IsChanged = true; }
                    if (item.Cam2_Picture.Grayscale.Brightnes != (byte)((Cam2_Graustufen_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step)) { IsChanged = true; }
                    if (item.Cam2_Picture.Grayscale.Contrast != (byte)((Cam2_Graustufen_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step)) { IsChanged = true; }
                    if (item.Cam2_Picture.PseudoColor.Brightnes != (byte)((Cam2_Pseudo_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step)) { IsChanged = true; }
                    if (item.Cam2_Picture.PseudoColor.Contrast != (byte)((Cam2_Pseudo_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step)) { IsChanged = true; }
                    if (item.Cam2_Picture.Stabilisator != Cam2_Bildstabilistator) { IsChanged = true; }
                    if (item.Cam2_Picture.Abweichung != Cam2_Abweichung) { IsChanged = true; }
                    if (item.Cam2_Picture.Toleranz != Cam2_Toleranz) { IsChanged = true; }
                    //FensterVergleich
                    if (item.Window.Read_Line != Read_Line_On_Off) { IsChanged = true; }
                    if (item.Window.Read_Line_Pos != Read_Line_Pos) { IsChanged = true; }
                }
            }
            // Global settings are compared even when no profile matched the id, in which case only
            // they can trigger a save.
            if (MyOptions.Einstellungen.Size != p_Size) { IsChanged = true; }
            if (MyOptions.Einstellungen.TabletModus != p_TabletModus) { IsChanged = true; }
            // Exact double comparison of the opacity value.
            if (MyOptions.Einstellungen.Transparenz != p_Opacity) { IsChanged = true; }
            if (MyOptions.Einstellungen.Profiles != p_Max_Profiels) { IsChanged = true; }
            if (MyOptions.Einstellungen.PowerManagement != p_PowerManagement) { IsChanged = true; }
            if (MyOptions.Einstellungen.SaveImageFolder != p_Save_Image_Folder) { IsChanged = true; }
            if (MyOptions.Einstellungen.SaveImageFormat != (byte)p_Save_Image_Format) { IsChanged = true; }
            if (MyOptions.Einstellungen.Grayscale_available != p_Graustufen_verfuegbar) { IsChanged = true; }
            if (MyOptions.Einstellungen.Protocol != p_Protokoll) { IsChanged = true; }
            if (MyOptions.Einstellungen.CamSound != p_CamSound) { IsChanged = true; }
            if (MyOptions.Einstellungen.AutoFocus_PrimFkt != p_AutoFocus_Prim_Funktion) { IsChanged = true; }
            if (MyOptions.Einstellungen.CCU_Offset_Top != p_CCU_Offset_Top) { IsChanged = true; }
            if (MyOptions.Einstellungen.CCU_Offset_Left != p_CCU_Offset_Left) { IsChanged = true; }
            if (MyOptions.Einstellungen.PAL_Mode != PAL_Mode) { IsChanged = true; }
            if (MyOptions.Einstellungen.HighResMode_CCU != HighResMode_CCU) { IsChanged = true; }
            if (MyOptions.Einstellungen.HighResMode_MKI != HighResMode_MKI) { IsChanged = true; }
            if (MyOptions.Einstellungen.RightClickZoom != RightClickZoom) { IsChanged = true; }
            if (MyOptions.Einstellungen.OneTwo_PrimFkt != OneTwo_Prim_Funktion) { IsChanged = true; }
            if (MyOptions.Einstellungen.AutoFocus_AutoFkt != AutoFocus_Auto_Funktion) { IsChanged = true; }


            if (IsChanged == true)
            {
                WriteLine("Save Profile " + index.ToString() + "...");
                #region Load XML
                foreach (Tellevio_Vision6Profil item in MyOptions.Profil)
                {
                    if (item.id == index && item.id != 0)
                    {
                        // Geometry is kept only for a normal window, so maximising does not
                        // overwrite the stored bounds. A minimised state is never stored, so the
                        // profile keeps its last non-minimised state.
                        if (p_WindowState == System.Windows.WindowState.Normal)
                        {
                            item.Window.Left = p_Left;
                            item.Window.Top = p_Top;
                            item.Window.Width = p_Width;
                            item.Window.Height = p_Height;
                        }
                        if (p_WindowState != System.Windows.WindowState.Minimized)
                        {
                            item.Window.WindowState = (byte)p_WindowState;
                        }
                        item.Window.SplitScreen_Position = (byte)p_Pos;
                        item.Window.Read_Line = Read_Line_On_Off;
                        item.Window.Read_Line_Pos = Read_Line_Pos;
                        item.Camera.Camera = Kamera;
                        item.Camera.AutoFocus = AutoFocus;
                        item.Camera.Adture = Schaerfe;
                        item.Camera.ColorGain = Farbverstaerkung;
                        item.Camera.ColorHue = Saettigung;
                        item.Camera.Shutter = Belichtungszeit;
                        item.PseudoColor_Options.ColorCombination = Farbpos;
                        item.PseudoColor_Options.Steepness = Steilheit;
                        item.PseudoColor_Options.Threshold = Schwelle;
                        item.PseudoColor_Options.Correction = p_Korrektur;
                        item.Picture.Rotation = (byte)RotateType;
                        item.Picture.Modus = (byte)Modus;
                        item.Picture.Stabilisator = Bildstabilistator;
                        item.Picture.Abweichung = Abweichung;
                        item.Picture.Toleranz = Toleranz;
                        // Integer division. Values reached through the menu are multiples of the
                        // step, so no remainder is lost and Load_Profile restores them exactly.
                        item.Picture.RealColor.Brightnes = (byte)((Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        item.Picture.RealColor.Contrast = (byte)((Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);
                        item.Picture.Grayscale.Brightnes = (byte)((Graustufen_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        item.Picture.Grayscale.Contrast = (byte)((Graustufen_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);
                        item.Picture.PseudoColor.Brightnes = (byte)((Pseudo_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        item.Picture.PseudoColor.Contrast = (byte)((Pseudo_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);
                        item.KameraTeilung.KameraTeilung = (byte)KameraTeilung;
                        item.KameraTeilung.PIP_Pos = (byte)PiP_Position;
                        item.KameraTeilung.PIP_Size = PiP_Size;
                        item.Cam2_Camera.AutoFocus = Cam2_AutoFocus;
                        item.Cam2_Camera.Adture = Cam2_Schaerfe;
                        item.Cam2_Camera.ColorGain = Cam2_Farbverstaerkung;
                        item.Cam2_Camera.ColorHue = Cam2_Saettigung;
                        item.Cam2_Camera.Shutter = Cam2_Belichtungszeit;
                        item.Cam2_PseudoColor_Options.ColorCombination = Cam2_Farbpos;
                        item.Cam2_PseudoColor_Options.Steepness = Cam2_Steilheit;
                        item.Cam2_PseudoColor_Options.Threshold = Cam2_Schwelle;
                        item.Cam2_PseudoColor_Options.Correction = p_Cam2_Korrektur;
                        item.Cam2_Picture.Rotation = (byte)Cam2_RotateType;
                        item.Cam2_Picture.Modus = (byte)Cam2_Modus;
                        item.Cam2_Picture.Stabilisator = Cam2_Bildstabilistator;
                        item.Cam2_Picture.Abweichung = Cam2_Abweichung;
                        item.Cam2_Picture.Toleranz = Cam2_Toleranz;
                        item.Cam2_Picture.RealColor.Brightnes = (byte)((Cam2_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        item.Cam2_Picture.RealColor.Contrast = (byte)((Cam2_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);
                        item.Cam2_Picture.Grayscale.Brightnes = (byte)((Cam2_Graustufen_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        item.Cam2_Picture.Grayscale.Contrast = (byte)((Cam2_Graustufen_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);
                        item.Cam2_Picture.PseudoColor.Brightnes = (byte)((Cam2_Pseudo_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        item.Cam2_Picture.PseudoColor.Contrast = (byte)((Cam2_Pseudo_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);
                    }
                }

                #region XML_Einstellungen
                MyOptions.Einstellungen.Size = p_Size;
                MyOptions.Einstellungen.TabletModus = p_TabletModus;
                MyOptions.Einstellungen.Transparenz = p_Opacity;
                MyOptions.Einstellungen.Profiles = p_Max_Profiels;
                MyOptions.Einstellungen.PowerManagement = p_PowerManagement;
                MyOptions.Einstellungen.SaveImageFolder = p_Save_Image_Folder;
                MyOptions.Einstellungen.SaveImageFormat = (byte)p_Save_Image_Format;
                MyOptions.Einstellungen.Grayscale_available = p_Graustufen_verfuegbar;
                MyOptions.Einstellungen.Protocol = p_Protokoll;
                MyOptions.Einstellungen.CamSound = p_CamSound;
                MyOptions.Einstellungen.AutoFocus_PrimFkt = p_AutoFocus_Prim_Funktion;

                MyOptions.Einstellungen.CCU_Offset_Top = p_CCU_Offset_Top;
                MyOptions.Einstellungen.CCU_Offset_Left = p_CCU_Offset_Left;
                MyOptions.Einstellungen.PAL_Mode = PAL_Mode;
                MyOptions.Einstellungen.HighResMode_CCU = HighResMode_CCU;
                MyOptions.Einstellungen.HighResMode_MKI = HighResMode_MKI;
                MyOptions.Einstellungen.RightClickZoom = RightClickZoom;
                MyOptions.Einstellungen.OneTwo_PrimFkt = OneTwo_Prim_Funktion;
                MyOptions.Einstellungen.AutoFocus_AutoFkt = AutoFocus_Auto_Funktion;
                #endregion

                // The whole document is rewritten, including all other profiles as they are held
                // in memory.
                XmlSerializer serializer = new XmlSerializer(typeof(Tellevio_Vision6));
                TextWriter writer = new StreamWriter(MyOptionsPath);
                serializer.Serialize(writer, MyOptions);
                writer.Close();
                WriteLine("Save Profile done.");
                #endregion
            }
        }
        /// <summary>
        /// Makes the bar visible before reading; the overload hides it again for items without a
        /// value.
        /// </summary>
        public int GetValue()
        {
            PB_OSD.Visibility = System.Windows.Visibility.Visible;
            return GetValue(Menupos);
        }
        public int GetValue(e_Menupos value)
        {
            return GetValue(value, Modus);
        }
        /// <summary>
        /// Sets the bar's range for the item and returns its value on the bar's scale. Brightness
        /// and contrast come back as a 0..50 index and correction as 0 or 1; counters are returned
        /// as they are. Threshold is returned raw (0..255), and items without a value return 0. The
        /// fields read are those of the active camera, in that camera's stored mode.
        /// </summary>
        public int GetValue(e_Menupos value, e_Modus p_Modus)
        {
            int erg = 0;

            switch (value)
            {
                #region keine
                case e_Menupos.None:
                    PB_OSD.Visibility = Visibility.Hidden;
                    break;
                #endregion
                #region Kontrast
                case e_Menupos.Kontrast:
                    PB_OSD.Minimum = 0;
                    // (125 + 125) / 5 = 50, the top of the contrast index.
                    PB_OSD.Maximum = (Math.Abs(Kontrast_min) + Kontrast_max) / Kontrast_step;

                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {

                        switch (Cam2_Modus)
                        {
                            case e_Modus.Echtfarbe:
                                erg = Cam2_Kontrast;
                                break;
                            case e_Modus.Graustufen:
                                erg = Cam2_Graustufen_Kontrast;
                                break;
                            case e_Modus.Falschfarbe:
                                erg = Cam2_Pseudo_Kontrast;
                                break;
                        }
                    }
                    else
                    {

                        switch (Modus)
                        {
                            case e_Modus.Echtfarbe:
                                erg = Kontrast;
                                break;
                            case e_Modus.Graustufen:
                                erg = Graustufen_Kontrast;
                                break;
                            case e_Modus.Falschfarbe:
                                erg = Pseudo_Kontrast;
                                break;
                        }
                    }
                    // Shift, then divide: Kontrast -40 gives (-40 + 125) / 5 = 17, and 0 gives 25.
                    erg += Math.Abs(Kontrast_min);
                    erg /= Kontrast_step;

                    break;

                #endregion
                #region Helligkeit
                case e_Menupos.Helligkeit:
                    PB_OSD.Minimum = 0;
                    PB_OSD.Maximum = (Math.Abs(Helligkeit_min) + Helligkeit_max) / Helligkeit_step;

                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {

                        switch (Cam2_Modus)
                        {
                            case e_Modus.Echtfarbe:
                                erg = Cam2_Helligkeit;
                                break;
                            case e_Modus.Graustufen:
                                erg = Cam2_Graustufen_Helligkeit;
                                break;
                            case e_Modus.Falschfarbe:
                                erg = Cam2_Pseudo_Helligkeit;
                                break;
                        }
                    }
                    else
                    {
                        switch (Modus)
                        {
                            case e_Modus.Echtfarbe:
                                erg = Helligkeit;
                                break;
                            case e_Modus.Graustufen:
                                erg = Graustufen_Helligkeit;
                                break;
                            case e_Modus.Falschfarbe:
                                erg = Pseudo_Helligkeit;
                                break;
                        }
                    }
                    // Helligkeit 50 gives (50 + 250) / 10 = 30.
                    erg += Math.Abs(Helligkeit_min);
                    erg /= Helligkeit_step;

                    break;

                #endregion
                #region Saettigung
                case e_Menupos.Saettigung:
                    PB_OSD.Minimum = Saettigung_min;
                    PB_OSD.Maximum = Saettigung_max;
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        erg = Cam2_Saettigung;
                    }
                    else
                    {
                        erg = Saettigung;
                    }
                    break;

                #endregion
                #region Farbverstaerkung
                case e_Menupos.Farbverstaerkung:
                    PB_OSD.Minimum = Farbverstaerkung_min;
                    PB_OSD.Maximum = Farbverstaerkung_max;
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        erg = Cam2_Farbverstaerkung;
                    }
                    else
                    {
                        erg = Farbverstaerkung;
                    }
                    break;

                #endregion
                #region Line
                case e_Menupos.Line:
                    erg = 0;
                    PB_OSD.Visibility = Visibility.Hidden;
                    break;
                #endregion
                #region Sprache
                case e_Menupos.Sprache:
                    erg = 0;
                    PB_OSD.Visibility = Visibility.Hidden;
                    break;
                #endregion
                #region Korrektur
                case e_Menupos.Korrektur:
                    // Uses the Korrektur property, so it reports the active camera's flag.
                    if (Korrektur == true)
                    {
                        erg = 1;
                    }
                    else
                    {
                        erg = 0;
                    }
                    PB_OSD.Minimum = 0;
                    PB_OSD.Maximum = 1;
                    break;

                #endregion
                #region Farbe
                case e_Menupos.Farbe:
                    erg = 0;
                    PB_OSD.Visibility = Visibility.Hidden;
                    break;
                #endregion
                #region Schwelle
                case e_Menupos.Schwelle:
                    PB_OSD.Minimum = 0;
                    // The bar's range is the slider scale 0..117, but the value returned is the
                    // raw threshold. UpdateOSD, next, Plus and Minus convert it with
                    // ConvertSchwelleToSlider before assigning it.
                    PB_OSD.Maximum = Schwelle_OSD_max;
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        erg = Cam2_Schwelle;
                    }
                    else
                    {
                        erg = Schwelle;
                    }
                    break;
                #endregion
                #region Steilheit
                case e_Menupos.Steilheit:
                    PB_OSD.Minimum = Steilheit_min;
                    PB_OSD.Maximum = Steilheit_max;
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        erg = Cam2_Steilheit;
                    }
                    else
                    {
                        erg = Steilheit;
                    }
                    break;
                #endregion
                #region Belichtungszeit
                case e_Menupos.Belichtungszeit:
                    PB_OSD.Minimum = Belichtungszeit_min;
                    PB_OSD.Maximum = Belichtungszeit_max;
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        erg = Cam2_Belichtungszeit;
                    }
                    else
                    {
                        erg = Belichtungszeit;
                    }
                    break;

                #endregion
                #region Schaerfe
                case e_Menupos.Schaerfe:
                    PB_OSD.Minimum = Schaerfe_min;
                    PB_OSD.Maximum = Schaerfe_max;
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {

                        erg = Cam2_Schaerfe;
                    }
                    else
                    {

                        erg = Schaerfe;
                    }
                    break;
                #endregion
                #region Abweichung
                case e_Menupos.Abweichung:
                    PB_OSD.Minimum = Abweichung_min;
                    PB_OSD.Maximum = Abweichung_max;
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        erg = Cam2_Abweichung;
                    }
                    else
                    {
                        erg = Abweichung;
                    }
                    break;
                #endregion
                #region Toleranz
                case e_Menupos.Toleranz:
                    PB_OSD.Minimum = Toleranz_min;
                    PB_OSD.Maximum = Toleranz_max;
                    if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
                    {
                        erg = Cam2_Toleranz;
                    }
                    else
                    {
                        erg = Toleranz;
                    }
                    break;
                    #endregion
            }
            // Places the bar below the label with top margin = label height + bar height + 10,
            // e.g. 60 + 50 + 10 = 120. ActualHeight is 0 before the first layout pass.
            PB_OSD.Margin = new Thickness(0, OSDLabel.ActualHeight + PB_OSD.ActualHeight + 10, 0, 0);
            return erg;
        }
        /// <summary>
        /// Text for the bar's Tag: Auto for exposure 0, an/aus for correction, the slider position
        /// for threshold, and the plain number otherwise. It calls GetValue again, which repeats
        /// the range and visibility setup.
        /// </summary>
        public string GetValue_ToString()
        {
            int erg = GetValue();

            if (Menupos == e_Menupos.Belichtungszeit && erg == 0)
            {
                return "Auto";
            }
            else if (Menupos == e_Menupos.Korrektur)
            {
                if (erg == 1)
                {
                    return "an";
                }
                else
                {
                    return "aus";
                }
            }
            else if (Menupos == e_Menupos.Schwelle)
            {
                return ConvertSchwelleToSlider(erg).ToString();
            }
            else
            {
                return erg.ToString();
            }
        }

        #region ChangeColor
        /// <summary>
        /// Public entry that steps the colour pair backwards, as Minus does on Farbe, and then
        /// refreshes the bar.
        /// </summary>
        public void ChangeColor()
        {
            ShowTimer.Stop();
            ShowTimer.Start();
            ChangeColor(false);

            if (Menupos == e_Menupos.Schwelle)
            {
                PB_OSD.Value = ConvertSchwelleToSlider(GetValue());
            }
            else
            {
                PB_OSD.Value = (double)GetValue();
            }

            PB_OSD.Tag = GetValue_ToString();
        }
        /// <summary>
        /// The index range is 0..10. Stepping up wraps 10 -&gt; 0 and stepping down wraps 0 -&gt; 10.
        /// </summary>
        private void ChangeColor(bool plus)
        {
            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                if (plus)
                {
                    if (Cam2_Farbpos < 10)
                    {
                        Cam2_Farbpos++;
                    }
                    else
                    {
                        Cam2_Farbpos = 0;
                    }
                }
                else
                {
                    if (Cam2_Farbpos > 0)
                    {
                        Cam2_Farbpos--;
                    }
                    else
                    {
                        Cam2_Farbpos = 10;
                    }
                }
                ChangeColor(Cam2_Farbpos);
            }
            else
            {
                if (plus)
                {
                    if (Farbpos < 10)
                    {
                        Farbpos++;
                    }
                    else
                    {
                        Farbpos = 0;
                    }
                }
                else
                {
                    if (Farbpos > 0)
                    {
                        Farbpos--;
                    }
                    else
                    {
                        Farbpos = 10;
                    }
                }
                ChangeColor(Farbpos);
            }
        }
        /// <summary>
        /// Same wrap-around stepping as ChangeColor(bool), but for the channel given by Camid; any
        /// id other than 2 changes the plain index.
        /// </summary>
        private void ChangeColor(byte Camid, bool plus)
        {
            if (Camid == 2)
            {
                if (plus)
                {
                    if (Cam2_Farbpos < 10)
                    {
                        Cam2_Farbpos++;
                    }
                    else
                    {
                        Cam2_Farbpos = 0;
                    }
                }
                else
                {
                    if (Cam2_Farbpos > 0)
                    {
                        Cam2_Farbpos--;
                    }
                    else
                    {
                        Cam2_Farbpos = 10;
                    }
                }
                ChangeColor(Camid, Cam2_Farbpos);
            }
            else
            {
                if (plus)
                {
                    if (Farbpos < 10)
                    {
                        Farbpos++;
                    }
                    else
                    {
                        Farbpos = 0;
                    }
                }
                else
                {
                    if (Farbpos > 0)
                    {
                        Farbpos--;
                    }
                    else
                    {
                        Farbpos = 10;
                    }
                }
                ChangeColor(1, Farbpos);
            }
        }
        /// <summary>
        /// Maps index 0..10 to a foreground/background pair, stores it for the active camera and
        /// sends it with the channel-less setColor. Indices outside 0..10 get the same
        /// black-on-yellow pair as 0. The read line takes the foreground colour only when that
        /// camera is in false colour.
        /// </summary>
        private void ChangeColor(byte value)
        {
            Color ColorFore = Color.Black;
            Color ColorBack = Color.Yellow;

            switch (value)
            {
                case 0:
                    ColorFore = Color.Black;
                    ColorBack = Color.Yellow;
                    break;
                case 1:
                    ColorFore = Color.Black;
                    ColorBack = Color.White;
                    break;
                case 2:
                    ColorFore = Color.Yellow;
                    ColorBack = Color.Blue;
                    break;
                case 3:
                    ColorFore = Color.Blue;
                    ColorBack = Color.Black;
                    break;
                case 4:
                    // Color.FromArgb with three arguments gives an opaque colour with full green
                    // and no red or blue.
                    ColorFore = Color.FromArgb(0, 255, 0);
                    ColorBack = Color.Black;
                    break;
                case 5:
                    ColorFore = Color.Yellow;
                    ColorBack = Color.Black;
                    break;
                case 6:
                    ColorFore = Color.White;
                    ColorBack = Color.Black;
                    break;
                case 7:
                    ColorFore = Color.Blue;
                    ColorBack = Color.White;
                    break;
                case 8:
                    ColorFore = Color.White;
                    ColorBack = Color.Blue;
                    break;
                case 9:
                    ColorFore = Color.Black;
                    ColorBack = Color.Blue;
                    break;
                case 10:
                    ColorFore = Color.Black;
                    ColorBack = Color.FromArgb(0, 255, 0);
                    break;
            }

            if (p_DeviceID > 1 && Grabber.is2PreviewSystem() == true)
            {
                Cam2_ForeGroundColor = ColorFore;
                Cam2_BackGroundColor = ColorBack;

                Grabber.setColor(Cam2_ForeGroundColor, Cam2_BackGroundColor);
                if (Cam2_Modus == e_Modus.Falschfarbe)
                {
                    // Converts the System.Drawing colour to a WPF colour component by component,
                    // alpha included.
                    Read_Line.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Cam2_ForeGroundColor.A, Cam2_ForeGroundColor.R, Cam2_ForeGroundColor.G, Cam2_ForeGroundColor.B));
                }
            }
            else
            {
                ForeGroundColor = ColorFore;
                BackGroundColor = ColorBack;

                Grabber.setColor(ForeGroundColor, BackGroundColor);
                if (Modus == e_Modus.Falschfarbe)
                {
                    Read_Line.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ForeGroundColor.A, ForeGroundColor.R, ForeGroundColor.G, ForeGroundColor.B));
                }
            }
        }
        /// <summary>
        /// Per-channel version of the same mapping, sending the pair with an explicit id to
        /// setColor.
        /// </summary>
        private void ChangeColor(byte Camid, byte value)
        {
            Color ColorFore = Color.Black;
            Color ColorBack = Color.Yellow;

            switch (value)
            {
                case 0:
                    ColorFore = Color.Black;
                    ColorBack = Color.Yellow;
                    break;
                case 1:
                    ColorFore = Color.Black;
                    ColorBack = Color.White;
                    break;
                case 2:
                    ColorFore = Color.Yellow;
                    ColorBack = Color.Blue;
                    break;
                case 3:
                    ColorFore = Color.Blue;
                    ColorBack = Color.Black;
                    break;
                case 4:
                    ColorFore = Color.FromArgb(0, 255, 0);
                    ColorBack = Color.Black;
                    break;
                case 5:
                    ColorFore = Color.Yellow;
                    ColorBack = Color.Black;
                    break;
                case 6:
                    ColorFore = Color.White;
                    ColorBack = Color.Black;
                    break;
                case 7:
                    ColorFore = Color.Blue;
                    ColorBack = Color.White;
                    break;
                case 8:
                    ColorFore = Color.White;
                    ColorBack = Color.Blue;
                    break;
                case 9:
                    ColorFore = Color.Black;
                    ColorBack = Color.Blue;
                    break;
                case 10:
                    ColorFore = Color.Black;
                    ColorBack = Color.FromArgb(0, 255, 0);
                    break;
            }

            if (Camid == 2)
            {
                Cam2_ForeGroundColor = ColorFore;
                Cam2_BackGroundColor = ColorBack;

                Grabber.setColor(2, Cam2_ForeGroundColor, Cam2_BackGroundColor);
                if (Cam2_Modus == e_Modus.Falschfarbe)
                {
                    Read_Line.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Cam2_ForeGroundColor.A, Cam2_ForeGroundColor.R, Cam2_ForeGroundColor.G, Cam2_ForeGroundColor.B));
                }
            }
            else
            {
                ForeGroundColor = ColorFore;
                BackGroundColor = ColorBack;

                Grabber.setColor(1, ForeGroundColor, BackGroundColor);
                if (Modus == e_Modus.Falschfarbe)
                {
                    Read_Line.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ForeGroundColor.A, ForeGroundColor.R, ForeGroundColor.G, ForeGroundColor.B));
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Closes the menu after 2.5 seconds without input. It resets the item so the next press of
        /// next() starts over, hides the label and the bar, and stops the timer so the tick fires
        /// only once.
        /// </summary>
        private void ShowTimer_Tick(object sender, EventArgs e)
        {
            Menupos = e_Menupos.None;

            OSDLabel.Visibility = System.Windows.Visibility.Hidden;
            PB_OSD.Visibility = System.Windows.Visibility.Hidden;
            ShowTimer.Stop();
        }
        /// <summary>
        /// First repair pass after loading. For each profile it creates missing sub-nodes with its
        /// own defaults, and it creates the settings node if that is missing. Any SystemException,
        /// such as one from a null profile array or a null entry, is logged and ends the pass
        /// early. CheckProfilData then fills whatever is still missing.
        /// </summary>
        private void CheckMyOptions()
        {
            try
            {
                //Profile überprüfen
                foreach (Tellevio_Vision6Profil item in MyOptions.Profil)
                {
                    #region Profil.Fenster
                    if (item.Window == null)
                    {
                        item.Window = new Tellevio_Vision6ProfilWindow();
                        item.Window.Height = 480;
                        item.Window.Width = 640;
                        item.Window.Left = 0;
                        item.Window.Top = 0;
                        item.Window.WindowState = (byte)System.Windows.WindowState.Normal;
                        item.Window.SplitScreen_Position = (byte)MainWindow.e_Splitscreen_Position.Ss_Off;
                    }
                    #endregion
                    #region Profil.Camera
                    if (item.Camera == null)
                    {
                        item.Camera = new Tellevio_Vision6ProfilCamera();
                        item.Camera.AutoFocus = true;
                        item.Camera.Adture = 10;
                        // These defaults differ from CheckProfilData's: camera 0 and shutter 0
                        // (automatic exposure) here, camera 1 and shutter 8 there. This pass runs
                        // first, so these values are the ones a missing node receives.
                        item.Camera.Camera = 0;
                        item.Camera.ColorGain = 8;
                        item.Camera.ColorHue = 8;
                        item.Camera.Shutter = 0;
                    }
                    #endregion
                    #region Profil.Picture
                    if (item.Picture == null)
                    {
                        item.Picture = new Tellevio_Vision6ProfilPicture();
                        item.Picture.Modus = (byte)e_Modus.Echtfarbe;
                        item.Picture.Rotation = 0;
                        // Toleranz 10 here, against 15 in CheckProfilData.
                        item.Picture.Abweichung = 25;
                        item.Picture.Toleranz = 10;
                        item.Picture.Stabilisator = false;
                        // The three mode nodes are checked only inside a newly created Picture,
                        // where they are null. An existing Picture with a missing mode node is
                        // left to CheckProfilData.
                        if (item.Picture.RealColor == null)
                        {
                            item.Picture.RealColor = new Tellevio_Vision6ProfilPictureRealColor();
                            item.Picture.RealColor.Brightnes = 25;
                            item.Picture.RealColor.Contrast = 25;
                        }
                        if (item.Picture.Grayscale == null)
                        {
                            item.Picture.Grayscale = new Tellevio_Vision6ProfilPictureGrayscale();
                            item.Picture.Grayscale.Brightnes = 25;
                            item.Picture.Grayscale.Contrast = 25;
                        }
                        if (item.Picture.PseudoColor == null)
                        {
                            item.Picture.PseudoColor = new Tellevio_Vision6ProfilPicturePseudoColor();
                            item.Picture.PseudoColor.Brightnes = 25;
                            item.Picture.PseudoColor.Contrast = 25;
                        }
                    }
                    #endregion
                    #region Profil.PseudoColor_Options
                    if (item.PseudoColor_Options == null)
                    {
                        item.PseudoColor_Options = new Tellevio_Vision6ProfilPseudoColor_Options();
                        item.PseudoColor_Options.Threshold = 127;
                        item.PseudoColor_Options.Steepness = 20;
                        item.PseudoColor_Options.Correction = false;
                        item.PseudoColor_Options.ColorCombination = 0;
                    }
                    #endregion
                    #region Profil.KameraTeilung
                    if (item.KameraTeilung == null)
                    {
                        item.KameraTeilung = new Tellevio_Vision6ProfilKameraTeilung();
                        item.KameraTeilung.KameraTeilung = 0;
                        item.KameraTeilung.PIP_Pos = 0;
                        item.KameraTeilung.PIP_Size = 0;
                    }
                    #endregion
                    #region Profil.Cam2_Camera
                    if (item.Cam2_Camera == null)
                    {
                        item.Cam2_Camera = new Tellevio_Vision6ProfilCam2_Camera();
                        item.Cam2_Camera.AutoFocus = true;
                        item.Cam2_Camera.Adture = 10;
                        item.Cam2_Camera.ColorGain = 8;
                        item.Cam2_Camera.ColorHue = 8;
                        item.Cam2_Camera.Shutter = 0;
                    }
                    #endregion
                    #region Profil.Cam2_Picture
                    if (item.Cam2_Picture == null)
                    {
                        item.Cam2_Picture = new Tellevio_Vision6ProfilCam2_Picture();
                        item.Cam2_Picture.Modus = (byte)e_Modus.Echtfarbe;
                        item.Cam2_Picture.Rotation = 0;
                        item.Cam2_Picture.Abweichung = 25;
                        item.Cam2_Picture.Toleranz = 10;
                        item.Cam2_Picture.Stabilisator = false;
                        if (item.Cam2_Picture.RealColor == null)
                        {
                            item.Cam2_Picture.RealColor = new Tellevio_Vision6ProfilCam2_PictureRealColor();
                            item.Cam2_Picture.RealColor.Brightnes = 25;
                            item.Cam2_Picture.RealColor.Contrast = 25;
                        }
                        if (item.Cam2_Picture.Grayscale == null)
                        {
                            item.Cam2_Picture.Grayscale = new Tellevio_Vision6ProfilCam2_PictureGrayscale();
                            item.Cam2_Picture.Grayscale.Brightnes = 25;
                            item.Cam2_Picture.Grayscale.Contrast = 25;
                        }
                        if (item.Cam2_Picture.PseudoColor == null)
                        {
                            item.Cam2_Picture.PseudoColor = new Tellevio_Vision6ProfilCam2_PicturePseudoColor();
                            item.Cam2_Picture.PseudoColor.Brightnes = 25;
                            item.Cam2_Picture.PseudoColor.Contrast = 25;
                        }
                    }
                    #endregion
                    #region Profil.Cam2_PseudoColor_Options
                    if (item.Cam2_PseudoColor_Options == null)
                    {
                        item.Cam2_PseudoColor_Options = new Tellevio_Vision6ProfilCam2_PseudoColor_Options();
                        item.Cam2_PseudoColor_Options.Threshold = 127;
                        item.Cam2_PseudoColor_Options.Steepness = 20;
                        item.Cam2_PseudoColor_Options.Correction = false;
                        item.Cam2_PseudoColor_Options.ColorCombination = 0;
                    }
                    #endregion
                }
                //Einstellungen überprüfen
                if (MyOptions.Einstellungen == null)
                {
                    // A settings node created here gets PowerManagement false and Profiles 3. It
                    // lacks the CCU, PAL, high-resolution, zoom and autofocus-function values that
                    // CheckProfilData would set, so those stay as the new object holds them.
                    MyOptions.Einstellungen = new Tellevio_Vision6Einstellungen();
                    MyOptions.Einstellungen.CamSound = false;
                    MyOptions.Einstellungen.Grayscale_available = false;
                    MyOptions.Einstellungen.MK1_Key = "";
                    MyOptions.Einstellungen.PowerManagement = false;
                    MyOptions.Einstellungen.Profiles = 3;
                    MyOptions.Einstellungen.Protocol = 0;
                    MyOptions.Einstellungen.SaveImageFolder = p_Save_Image_Folder;
                    MyOptions.Einstellungen.SaveImageFormat = 0;
                    MyOptions.Einstellungen.Size = 10;
                    MyOptions.Einstellungen.TabletModus = false;
                    MyOptions.Einstellungen.Transparenz = .75;
                }

            }
            catch (SystemException ex)
            {
                WriteLine(ex.ToString());
            }
        }
    }
}
