/*
 * Builds the main window's whole visual tree in code: the fields hold every control, and
 * InitializeComponent creates them, attaches handlers defined elsewhere in the class, and nests
 * them into panels. Flow runs from the inside out. Leaf controls are grouped by VerticalPanel and
 * HorizontalPanel into group boxes, grids and tab items. The tabs go into TC_ExpertControl, and
 * every bar goes into BackgroundGrid, which becomes the window's Content. All fields stay null
 * until InitializeComponent has run, so any code that reads them must run after it. The hotkey
 * grid is bound by property path to whatever DataContext the window receives later.
 */
using System.Runtime.InteropServices.ComTypes;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using Tellevio.Update;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Forms;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
using RadioButton = System.Windows.Controls.RadioButton;
using ComboBox = System.Windows.Controls.ComboBox;
using GroupBox = System.Windows.Controls.GroupBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;
using ProgressBar = System.Windows.Controls.ProgressBar;
using TabControl = System.Windows.Controls.TabControl;
using DataGrid = System.Windows.Controls.DataGrid;
using Image = System.Windows.Controls.Image;
using Line = System.Windows.Shapes.Line;
using System.Security;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Management;
using LogicNP.ShellObjects;
using Microsoft.VisualBasic.ApplicationServices;

namespace Tellevio.Vision6
{
    public partial class MainWindow : Window, ITellevioUpdateable, Tellevio.Message.ITellevioMessage
    {
        /// <summary>
        /// Set to this window itself at the start of InitializeComponent. The window's own events
        /// are wired through it.
        /// </summary>
        internal MainWindow Vision_6;
        /// <summary>
        /// Root of the tree and the window's Content; the order of its children decides which
        /// overlay is drawn above which.
        /// </summary>
        internal Grid BackgroundGrid;
        /// <summary>
        /// Shown through the first child of BackgroundGrid, so all controls are drawn over the
        /// camera picture.
        /// </summary>
        internal D3DImage d3dimg;
        /// <summary>
        /// InitializeComponent sets no coordinates or stroke on it, so it draws nothing until they
        /// are assigned.
        /// </summary>
        internal Line Read_Line;

        /// <summary>
        /// Holds one horizontal row of seven buttons, left to right: AutoFocus, Camera, Rotate,
        /// Menu, Minus, Modus, Plus.
        /// </summary>
        internal Grid ControlGrid;
        internal Button BT_AutoFocus;
        internal Button BT_Camera;
        internal Button BT_Rotate;
        internal Button BT_Menu;
        /// <summary>
        /// It has no Click handler. Presses arrive as down/up pairs for the left mouse button, the
        /// right mouse button, touch and stylus. The up handlers are shared with BT_Plus, so they
        /// must work for either sender.
        /// </summary>
        internal Button BT_Minus;
        internal Button BT_Modus;
        internal Button BT_Plus;

        /// <summary>
        /// One horizontal row: ExpertControl, SaveImage, OfficeHD.
        /// </summary>
        internal Grid ExpertControlGrid;
        internal Button BT_ExpertControl;
        internal Button BT_SaveImage;
        internal Button BT_OfficeHD;

        /// <summary>
        /// One horizontal row: SplitScreen, then KameraTeilung.
        /// </summary>
        internal Grid PictureModeGrid;
        internal Button BT_SplitScreen;
        /// <summary>
        /// All seven items share CM_SS_Click, so the handler can only tell them apart by sender.
        /// Likewise, the four CM_KameraTeilung items share CM_KT_Click.
        /// </summary>
        internal ContextMenu CM_SplittScreen;
        /// <summary>
        /// Each item's Name is set to the same text as its field name. Renaming a field without
        /// changing its Name string makes the two differ.
        /// </summary>
        internal MenuItem CM_SS_Off;
        internal MenuItem CM_SS_Full;
        internal MenuItem CM_SS_Top;
        internal MenuItem CM_SS_Bottom;
        internal MenuItem CM_SS_Left;
        internal MenuItem CM_SS_Right;
        internal MenuItem CM_SS_SecFull;
        /// <summary>
        /// Click and ContextMenuOpening are separate events. The second fires before
        /// CM_KameraTeilung opens, which gives its handler a chance to prepare the items first.
        /// </summary>
        internal Button BT_KameraTeilung;
        internal ContextMenu CM_KameraTeilung;
        internal MenuItem CM_KT_None;
        internal MenuItem CM_KT_Horizontal;
        internal MenuItem CM_KT_Vertical;
        internal MenuItem CM_KT_PIP;

        /// <summary>
        /// Tabs are added in declaration order, from Picture through Close. Any code that selects a
        /// tab by index depends on that order.
        /// </summary>
        internal TabControl TC_ExpertControl;

        internal TabItem TbI_Picture;
        internal Label L_Helligkeit;
        /// <summary>
        /// Minimum stays at the Slider default of 0, so the range is 0 to 50. Snapping is off by
        /// default, so the handler can receive fractional values such as 12.7.
        /// </summary>
        internal Slider Sl_Helligkeit;
        internal Label L_Helligkeit_value;
        internal Label L_Kontrast;
        internal Slider Sl_Kontrast;
        internal Label L_Kontrast_value;
        internal GroupBox GB_Rotation;
        /// <summary>
        /// No width is set on either column, so both default to star sizing and split the group box
        /// into equal halves.
        /// </summary>
        internal ColumnDefinition GB_Rotation_Column1;
        internal ColumnDefinition GB_Rotation_Column2;
        /// <summary>
        /// All four get GroupName "Rotation" because they sit in two different StackPanels. Without
        /// it, WPF would group radio buttons by parent and form two separate pairs.
        /// </summary>
        internal RadioButton RB_Rotate_None;
        internal RadioButton RB_Rotate_Mirror;
        internal RadioButton RB_Rotate_Flip;
        internal RadioButton RB_Rotate_MirrorFlip;
        internal CheckBox ChB_Grayscale_Available;
        internal CheckBox Chb_Grayscale;
        internal GroupBox GB_SaveImage;
        internal TextBox TB_Save_Image_Filename;
        internal Button BT_Save_Image_Filename;
        internal CheckBox ChB_CamSound;
        internal GroupBox GB_ImageFormat;
        internal Grid GB_ImageFormat_Grid;
        /// <summary>
        /// No GroupName is set, so these three form one group only because they share the same
        /// StackPanel.
        /// </summary>
        internal RadioButton RB_IF_BMP;
        internal RadioButton RB_IF_PNG;
        internal RadioButton RB_IF_JPG;

        internal TabItem TbI_Picture_stabilizer;
        internal CheckBox ChB_Picture_stabilizer;
        internal Label L_Abweichung;
        /// <summary>
        /// Range 0 to 40.
        /// </summary>
        internal Slider Sl_Abweichung;
        internal Label L_Abweichung_value;
        internal Label L_Toleranz;
        internal Slider Sl_Toleranz;
        internal Label L_Toleranz_value;

        internal TabItem TbI_PsuedoColor;
        internal CheckBox ChB_PseudoColor;
        internal GroupBox GB_PseudoColor;
        /// <summary>
        /// All eleven sit in one StackPanel, which groups them, and they share RB_FF_Checked, so
        /// that handler can tell them apart only by sender.
        /// </summary>
        internal RadioButton RB_FF_0;
        internal RadioButton RB_FF_1;
        internal RadioButton RB_FF_2;
        internal RadioButton RB_FF_3;
        internal RadioButton RB_FF_4;
        internal RadioButton RB_FF_5;
        internal RadioButton RB_FF_6;
        internal RadioButton RB_FF_7;
        internal RadioButton RB_FF_8;
        internal RadioButton RB_FF_9;
        internal RadioButton RB_FF_10;
        internal Label L_Schwelle;
        /// <summary>
        /// Range 0 to 117.
        /// </summary>
        internal Slider Sl_Schwelle;
        internal Label L_Schwelle_value;
        internal Label L_Breite;
        internal Slider Sl_Breite;
        internal Label L_Breite_value;
        internal CheckBox ChB_Korrektur;

        internal TabItem TbI_Camera;
        internal CheckBox ChB_AutoFocus;
        internal Label L_Belichtungszeit;
        /// <summary>
        /// Ranges here are 0 to 21 for exposure, 0 to 15 for sharpness, and 0 to 14 for both
        /// saturation and color gain.
        /// </summary>
        internal Slider Sl_Belichtungszeit;
        internal Label L_Belichtungszeit_value;
        internal Label L_Schaerfe;
        internal Slider Sl_Schaerfe;
        internal Label L_Schaerfe_value;
        internal Label L_Saettigung;
        internal Slider Sl_Saettigung;
        internal Label L_Saettigung_value;
        internal Label L_Farbverstaerkung;
        internal Slider Sl_Farbverstaerkung;
        internal Label L_Farbverstaerkung_value;
        internal GroupBox GB_ChangeCam;
        internal Grid GB_ChangeCam_Grid;
        internal RadioButton RB_ChangeCam_1;
        internal RadioButton RB_ChangeCam_2;
        internal RadioButton RB_ChangeCam_3;
        internal CheckBox ChB_HighResMode;
        internal GroupBox GB_PAL_Mode;
        internal RadioButton RB_PAL_Mode_PAL;
        internal RadioButton RB_PAL_Mode_NTSC;

        internal TabItem TbI_Options;
        internal Label L_Opacity;
        /// <summary>
        /// Range 0 to 100.
        /// </summary>
        internal Slider Sl_Opacity;
        internal Label L_Opacity_value;
        internal Label L_Size;
        /// <summary>
        /// Setting Minimum to 10 coerces the default Value from 0 to 10. ValueChanged is attached
        /// only afterwards, so this coercion does not call the handler. The range ends up as 10 to
        /// 15.
        /// </summary>
        internal Slider Sl_Size;
        internal Label L_Size_value;
        internal Label L_Profiles;
        /// <summary>
        /// Same pattern as Sl_Size: the Value is coerced from 0 to 1 before the handler is
        /// attached, giving a range of 1 to 6.
        /// </summary>
        internal Slider Sl_Profiles;
        internal Label L_Profiles_value;
        internal GroupBox GB_AF_PrimFkt;
        /// <summary>
        /// The three buttons share one StackPanel and therefore form one group; the two RB_12
        /// buttons form another in their own panel.
        /// </summary>
        internal RadioButton RB_AF_auto;
        internal RadioButton RB_AF_On_Off;
        internal RadioButton RB_AF_One_Push;
        internal GroupBox GB_12_PrimFkt;
        internal RadioButton RB_12_Profile;
        internal RadioButton RB_12_Camswitch;
        internal CheckBox ChB_RightClickZoom;
        internal CheckBox ChB_PowerManagement;
        internal CheckBox ChB_TabletModus;

        internal TabItem TbI_Hotkeys;
        /// <summary>
        /// Columns are added in the order name, modifier, key, active.
        /// </summary>
        internal DataGrid DG_Hotkeys;
        internal DataGridTextColumn DGC_Hotkeys_name;
        /// <summary>
        /// Offers every value of HK_PrimKeys. The bound Primkeys property must hold a value of that
        /// enum for the cell to show a selection.
        /// </summary>
        internal DataGridComboBoxColumn DGC_Hotkeys_mod;
        /// <summary>
        /// Lists every member of the WPF Key enum.
        /// </summary>
        internal DataGridComboBoxColumn DGC_Hotkeys_key;
        internal DataGridCheckBoxColumn DGC_Hotkeys_aktiv;
        internal Button BT_SaveHotkeys;
        internal TextBlock TB_Hotkey;

        internal TabItem TbI_KameraTeilung;
        internal GroupBox GB_PIP_Pos;
        internal RadioButton RB_PIP_TopLeft;
        internal RadioButton RB_PIP_TopRight;
        internal RadioButton RB_PIP_BottomLeft;
        internal RadioButton RB_PIP_BottomRight;
        internal GroupBox GB_PIP_Size;
        internal RadioButton RB_PIP_Small;
        internal RadioButton RB_PIP_Medium;
        internal RadioButton RB_PIP_Large;

        internal TabItem TbI_Service;
        /// <summary>
        /// Only the two device boxes react to selection changes; the subtype boxes and
        /// CB_ControlDev have no handlers attached here.
        /// </summary>
        internal ComboBox CB_Device_1;
        internal ComboBox CB_Subtype_1;
        internal ComboBox CB_Device_2;
        internal ComboBox CB_Subtype_2;
        internal Button BT_Start;
        internal ComboBox CB_ControlDev;
        internal Button BT_Com_Devices;

        internal TabItem TbI_Log;
        /// <summary>
        /// The field shares its name with the ListView type, which is why the type is written fully
        /// qualified.
        /// </summary>
        internal System.Windows.Controls.ListView ListView;

        internal TabItem TbI_Info;
        /// <summary>
        /// No Source is set on either image, so both stay empty until one is assigned.
        /// </summary>
        internal Image I_Logo;
        internal Image I_Vision6;
        internal Label L_Vision6;
        internal Label L_Version;
        internal Label L_Version_value;
        /// <summary>
        /// Holds a TextBlock that wraps a Hyperlink. It shares HelpLink_RequestNavigate with the
        /// mail link in L_MailTo.
        /// </summary>
        internal Label L_Homepage;
        internal Label L_Web;
        internal Label L_Mail;
        internal Label L_Phone;
        internal Label L_MailTo;
        internal Label L_Phonenummer;
        internal TextBox TB_Copy;
        internal Button BT_ActivateMK1;
        internal Button BT_SearchUpdates;
        internal Button BT_FactoryReset;
        internal Button BT_Help;

        /// <summary>
        /// This tab is never given content.
        /// </summary>
        internal TabItem TbI_Close;

        /// <summary>
        /// These three are added after TC_ExpertControl, so they are drawn over the tab control
        /// when the two overlap.
        /// </summary>
        internal Label LabelFPS;
        internal Label OSDLabel;
        internal ProgressBar PB_OSDValue;
        /// <summary>
        /// It is the last child of BackgroundGrid, so it is drawn above every other overlay.
        /// </summary>
        internal Button BT_Close;
        /// <summary>
        /// It is created after Content is built but is never added to the visual tree.
        /// </summary>
        internal ShellAppBarWPF shlAppBar;

        /// <summary>
        /// Builds the whole window in code instead of XAML, so every field here is non-null only
        /// after this runs. The order of BackgroundGrid.Children sets the stacking: the camera
        /// image is added first and drawn beneath everything, and BT_Close is added last and drawn
        /// on top. Plus and minus listen to the Preview mouse events because Button handles the
        /// bubbling left-button-down itself, so a plain MouseLeftButtonDown handler would not fire.
        /// Touch and stylus presses get their own handlers. A control can have only one parent, so
        /// each one is placed in exactly one panel.
        /// </summary>
        public void InitializeComponent()
        {
            Vision_6 = this;
            Vision_6.Loaded += Window_Loaded;
            Vision_6.MouseMove += Vision_6_MouseMove;
            Vision_6.Closing += Vision_6_Closing;
            Vision_6.SizeChanged += Vision_6_SizeChanged;
            Vision_6.StateChanged += Vision_6_StateChanged;
            Vision_6.LocationChanged += Vision_6_LocationChanged;

            // Camera picture
            d3dimg = new D3DImage();
            Read_Line = new Line();

            // Main control bar
            BT_AutoFocus = new Button();
            BT_AutoFocus.Click += BT_AutoFocus_Click;
            BT_AutoFocus.MouseRightButtonDown += BT_AutoFocus_MouseRightButtonDown;
            BT_Camera = new Button();
            BT_Camera.Click += BT_Camera_Click;
            BT_Camera.MouseRightButtonDown += BT_Camera_MouseRightButtonDown;
            BT_Rotate = new Button();
            BT_Rotate.Click += BT_Rotate_Click;
            BT_Rotate.MouseRightButtonDown += BT_Rotate_MouseRightButtonDown;
            BT_Menu = new Button();
            BT_Menu.Click += BT_Menu_Click;
            BT_Minus = new Button();
            BT_Minus.TouchDown += BT_Minus_TouchDown;
            BT_Minus.TouchUp += BT_Plus_Minus_TouchUp;
            BT_Minus.PreviewMouseLeftButtonDown += BT_Minus_MouseDown;
            BT_Minus.PreviewMouseLeftButtonUp += BT_Minus_Plus_MouseUp;
            BT_Minus.StylusDown += BT_Minus_StylusDown;
            BT_Minus.StylusUp += BT_Plus_Minus_StylusUp;
            BT_Minus.PreviewMouseRightButtonDown += BT_MinusRightClick_MouseDown;
            BT_Minus.PreviewMouseRightButtonUp += BT_Minus_Plus_RightClick_MouseUp;
            BT_Modus = new Button();
            BT_Modus.Click += BT_Modus_Click;
            BT_Plus = new Button();
            BT_Plus.TouchDown += BT_Plus_TouchDown;
            BT_Plus.TouchUp += BT_Plus_Minus_TouchUp;
            BT_Plus.PreviewMouseLeftButtonDown += BT_Plus_MouseDown;
            BT_Plus.PreviewMouseLeftButtonUp += BT_Minus_Plus_MouseUp;
            BT_Plus.StylusDown += BT_Plus_StylusDown;
            BT_Plus.StylusUp += BT_Plus_Minus_StylusUp;
            BT_Plus.PreviewMouseRightButtonDown += BT_PlusRightClick_MouseDown;
            BT_Plus.PreviewMouseRightButtonUp += BT_Minus_Plus_RightClick_MouseUp;

            ControlGrid = new Grid();
            ControlGrid.MouseLeave += ControlGrid_MouseLeave;
            ControlGrid.MouseEnter += ControlGrid_MouseEnter;
            ControlGrid.Children.Add(HorizontalPanel(BT_AutoFocus, BT_Camera, BT_Rotate, BT_Menu, BT_Minus, BT_Modus, BT_Plus));

            // Expert control bar
            BT_ExpertControl = new Button();
            BT_ExpertControl.Click += BT_ExpertControl_Click;
            BT_SaveImage = new Button();
            BT_SaveImage.Click += BT_SaveImage_Click;
            BT_SaveImage.MouseRightButtonDown += BT_SaveImage_MouseRightButtonDown;
            BT_OfficeHD = new Button();
            BT_OfficeHD.Click += BT_OfficeHD_Click;

            ExpertControlGrid = new Grid();
            ExpertControlGrid.MouseEnter += ExpertControlGrid_MouseEnter;
            ExpertControlGrid.MouseLeave += ExpertControlGrid_MouseLeave;
            ExpertControlGrid.Children.Add(HorizontalPanel(BT_ExpertControl, BT_SaveImage, BT_OfficeHD));

            // Picture mode bar
            CM_SS_Off = new MenuItem();
            CM_SS_Off.Name = "CM_SS_Off";
            CM_SS_Off.Click += CM_SS_Click;
            CM_SS_Full = new MenuItem();
            CM_SS_Full.Name = "CM_SS_Full";
            CM_SS_Full.Click += CM_SS_Click;
            CM_SS_Top = new MenuItem();
            CM_SS_Top.Name = "CM_SS_Top";
            CM_SS_Top.Click += CM_SS_Click;
            CM_SS_Bottom = new MenuItem();
            CM_SS_Bottom.Name = "CM_SS_Bottom";
            CM_SS_Bottom.Click += CM_SS_Click;
            CM_SS_Left = new MenuItem();
            CM_SS_Left.Name = "CM_SS_Left";
            CM_SS_Left.Click += CM_SS_Click;
            CM_SS_Right = new MenuItem();
            CM_SS_Right.Name = "CM_SS_Right";
            CM_SS_Right.Click += CM_SS_Click;
            CM_SS_SecFull = new MenuItem();
            CM_SS_SecFull.Name = "CM_SS_SecFull";
            CM_SS_SecFull.Click += CM_SS_Click;
            CM_SplittScreen = new ContextMenu();
            CM_SplittScreen.Items.Add(CM_SS_Off);
            CM_SplittScreen.Items.Add(CM_SS_Full);
            CM_SplittScreen.Items.Add(CM_SS_Top);
            CM_SplittScreen.Items.Add(CM_SS_Bottom);
            CM_SplittScreen.Items.Add(CM_SS_Left);
            CM_SplittScreen.Items.Add(CM_SS_Right);
            CM_SplittScreen.Items.Add(CM_SS_SecFull);
            BT_SplitScreen = new Button();
            BT_SplitScreen.Click += BT_SplitScreen_Click;
            BT_SplitScreen.ContextMenuOpening += BT_SplitScreen_ContextMenuOpening;
            BT_SplitScreen.ContextMenu = CM_SplittScreen;

            CM_KT_None = new MenuItem();
            CM_KT_None.Name = "CM_KT_None";
            CM_KT_None.Click += CM_KT_Click;
            CM_KT_Horizontal = new MenuItem();
            CM_KT_Horizontal.Name = "CM_KT_Horizontal";
            CM_KT_Horizontal.Click += CM_KT_Click;
            CM_KT_Vertical = new MenuItem();
            CM_KT_Vertical.Name = "CM_KT_Vertical";
            CM_KT_Vertical.Click += CM_KT_Click;
            CM_KT_PIP = new MenuItem();
            CM_KT_PIP.Name = "CM_KT_PIP";
            CM_KT_PIP.Click += CM_KT_Click;
            CM_KameraTeilung = new ContextMenu();
            CM_KameraTeilung.Items.Add(CM_KT_None);
            CM_KameraTeilung.Items.Add(CM_KT_Horizontal);
            CM_KameraTeilung.Items.Add(CM_KT_Vertical);
            CM_KameraTeilung.Items.Add(CM_KT_PIP);
            BT_KameraTeilung = new Button();
            BT_KameraTeilung.Click += BT_KameraTeilung_Click;
            BT_KameraTeilung.ContextMenuOpening += BT_KameraTeilung_ContextMenuOpening;
            BT_KameraTeilung.ContextMenu = CM_KameraTeilung;

            PictureModeGrid = new Grid();
            PictureModeGrid.MouseEnter += PictureModeGrid_MouseEnter;
            PictureModeGrid.MouseLeave += PictureModeGrid_MouseLeave;
            PictureModeGrid.Children.Add(HorizontalPanel(BT_SplitScreen, BT_KameraTeilung));

            // Tab: picture
            L_Helligkeit = new Label();
            Sl_Helligkeit = new Slider();
            Sl_Helligkeit.Maximum = 50;
            Sl_Helligkeit.ValueChanged += Sl_Helligkeit_ValueChanged;
            L_Helligkeit_value = new Label();
            L_Kontrast = new Label();
            Sl_Kontrast = new Slider();
            Sl_Kontrast.Maximum = 50;
            Sl_Kontrast.ValueChanged += Sl_Kontrast_ValueChanged;
            L_Kontrast_value = new Label();

            GB_Rotation_Column1 = new ColumnDefinition();
            GB_Rotation_Column2 = new ColumnDefinition();
            RB_Rotate_None = new RadioButton();
            RB_Rotate_None.GroupName = "Rotation";
            RB_Rotate_None.Checked += RB_Rotate_Checked;
            RB_Rotate_Mirror = new RadioButton();
            RB_Rotate_Mirror.GroupName = "Rotation";
            RB_Rotate_Mirror.Checked += RB_Rotate_Checked;
            RB_Rotate_Flip = new RadioButton();
            RB_Rotate_Flip.GroupName = "Rotation";
            RB_Rotate_Flip.Checked += RB_Rotate_Checked;
            RB_Rotate_MirrorFlip = new RadioButton();
            RB_Rotate_MirrorFlip.GroupName = "Rotation";
            RB_Rotate_MirrorFlip.Checked += RB_Rotate_Checked;
            var rotationGrid = new Grid();
            rotationGrid.ColumnDefinitions.Add(GB_Rotation_Column1);
            rotationGrid.ColumnDefinitions.Add(GB_Rotation_Column2);
            var rotationLeft = VerticalPanel(RB_Rotate_None, RB_Rotate_Mirror);
            var rotationRight = VerticalPanel(RB_Rotate_Flip, RB_Rotate_MirrorFlip);
            Grid.SetColumn(rotationLeft, 0);
            Grid.SetColumn(rotationRight, 1);
            rotationGrid.Children.Add(rotationLeft);
            rotationGrid.Children.Add(rotationRight);
            GB_Rotation = new GroupBox();
            GB_Rotation.Content = rotationGrid;

            ChB_Grayscale_Available = new CheckBox();
            ChB_Grayscale_Available.Checked += ChB_Grayscale_Available_Checked;
            ChB_Grayscale_Available.Unchecked += ChB_Grayscale_Available_Unchecked;
            Chb_Grayscale = new CheckBox();
            Chb_Grayscale.Checked += ChB_Grayscale_Checked;
            Chb_Grayscale.Unchecked += ChB_Grayscale_Unchecked;

            TB_Save_Image_Filename = new TextBox();
            TB_Save_Image_Filename.LostFocus += TB_Save_Image_Filename_LostFocus;
            TB_Save_Image_Filename.KeyDown += TB_Save_Image_Filename_KeyDown;
            BT_Save_Image_Filename = new Button();
            BT_Save_Image_Filename.Click += BT_Save_Image_Filename_Click;
            ChB_CamSound = new CheckBox();
            ChB_CamSound.Checked += ChB_CamSound_Checked;
            ChB_CamSound.Unchecked += ChB_CamSound_Unchecked;
            GB_SaveImage = new GroupBox();
            GB_SaveImage.Content = VerticalPanel(HorizontalPanel(TB_Save_Image_Filename, BT_Save_Image_Filename), ChB_CamSound);

            RB_IF_BMP = new RadioButton();
            RB_IF_BMP.Checked += RB_IF_Checked;
            RB_IF_PNG = new RadioButton();
            RB_IF_PNG.Checked += RB_IF_Checked;
            RB_IF_JPG = new RadioButton();
            RB_IF_JPG.Checked += RB_IF_Checked;
            GB_ImageFormat_Grid = new Grid();
            GB_ImageFormat_Grid.Children.Add(HorizontalPanel(RB_IF_BMP, RB_IF_PNG, RB_IF_JPG));
            GB_ImageFormat = new GroupBox();
            GB_ImageFormat.Content = GB_ImageFormat_Grid;

            TbI_Picture = new TabItem();
            TbI_Picture.IsVisibleChanged += TbI_Picture_IsVisibleChanged;
            TbI_Picture.Content = VerticalPanel(
                L_Helligkeit, Sl_Helligkeit, L_Helligkeit_value,
                L_Kontrast, Sl_Kontrast, L_Kontrast_value,
                GB_Rotation, ChB_Grayscale_Available, Chb_Grayscale,
                GB_SaveImage, GB_ImageFormat);

            // Tab: picture stabilizer
            ChB_Picture_stabilizer = new CheckBox();
            ChB_Picture_stabilizer.Checked += ChB_Picture_stabilizer_Checked;
            ChB_Picture_stabilizer.Unchecked += ChB_Picture_stabilizer_Unchecked;
            L_Abweichung = new Label();
            Sl_Abweichung = new Slider();
            Sl_Abweichung.Maximum = 40;
            Sl_Abweichung.ValueChanged += Sl_Abweichung_ValueChanged;
            L_Abweichung_value = new Label();
            L_Toleranz = new Label();
            Sl_Toleranz = new Slider();
            Sl_Toleranz.Maximum = 50;
            Sl_Toleranz.ValueChanged += Sl_Toleranz_ValueChanged;
            L_Toleranz_value = new Label();

            TbI_Picture_stabilizer = new TabItem();
            TbI_Picture_stabilizer.IsVisibleChanged += TbI_Picture_stabilizer_IsVisibleChanged;
            TbI_Picture_stabilizer.Content = VerticalPanel(
                ChB_Picture_stabilizer,
                L_Abweichung, Sl_Abweichung, L_Abweichung_value,
                L_Toleranz, Sl_Toleranz, L_Toleranz_value);

            // Tab: pseudo colors
            ChB_PseudoColor = new CheckBox();
            ChB_PseudoColor.Checked += ChB_PseudoColor_Checked;
            ChB_PseudoColor.Unchecked += ChB_PseudoColor_Unchecked;
            RB_FF_0 = new RadioButton();
            RB_FF_0.Checked += RB_FF_Checked;
            RB_FF_1 = new RadioButton();
            RB_FF_1.Checked += RB_FF_Checked;
            RB_FF_2 = new RadioButton();
            RB_FF_2.Checked += RB_FF_Checked;
            RB_FF_3 = new RadioButton();
            RB_FF_3.Checked += RB_FF_Checked;
            RB_FF_4 = new RadioButton();
            RB_FF_4.Checked += RB_FF_Checked;
            RB_FF_5 = new RadioButton();
            RB_FF_5.Checked += RB_FF_Checked;
            RB_FF_6 = new RadioButton();
            RB_FF_6.Checked += RB_FF_Checked;
            RB_FF_7 = new RadioButton();
            RB_FF_7.Checked += RB_FF_Checked;
            RB_FF_8 = new RadioButton();
            RB_FF_8.Checked += RB_FF_Checked;
            RB_FF_9 = new RadioButton();
            RB_FF_9.Checked += RB_FF_Checked;
            RB_FF_10 = new RadioButton();
            RB_FF_10.Checked += RB_FF_Checked;
            GB_PseudoColor = new GroupBox();
            GB_PseudoColor.Content = VerticalPanel(
                RB_FF_0, RB_FF_1, RB_FF_2, RB_FF_3, RB_FF_4, RB_FF_5,
                RB_FF_6, RB_FF_7, RB_FF_8, RB_FF_9, RB_FF_10);
            L_Schwelle = new Label();
            Sl_Schwelle = new Slider();
            Sl_Schwelle.Maximum = 117;
            Sl_Schwelle.ValueChanged += Sl_Schwelle_ValueChanged;
            L_Schwelle_value = new Label();
            L_Breite = new Label();
            Sl_Breite = new Slider();
            Sl_Breite.Maximum = 35;
            Sl_Breite.ValueChanged += Sl_Breite_ValueChanged;
            L_Breite_value = new Label();
            ChB_Korrektur = new CheckBox();
            ChB_Korrektur.Checked += ChB_Korrektur_Checked;
            ChB_Korrektur.Unchecked += ChB_Korrektur_Unchecked;

            TbI_PsuedoColor = new TabItem();
            TbI_PsuedoColor.IsVisibleChanged += TbI_PsuedoColor_IsVisibleChanged;
            TbI_PsuedoColor.Content = VerticalPanel(
                ChB_PseudoColor, GB_PseudoColor,
                L_Schwelle, Sl_Schwelle, L_Schwelle_value,
                L_Breite, Sl_Breite, L_Breite_value,
                ChB_Korrektur);

            // Tab: camera
            ChB_AutoFocus = new CheckBox();
            ChB_AutoFocus.Checked += ChB_AutoFocus_Checked;
            ChB_AutoFocus.Unchecked += ChB_AutoFocus_Unchecked;
            L_Belichtungszeit = new Label();
            Sl_Belichtungszeit = new Slider();
            Sl_Belichtungszeit.Maximum = 21;
            Sl_Belichtungszeit.ValueChanged += Sl_Belichtungszeit_ValueChanged;
            L_Belichtungszeit_value = new Label();
            L_Schaerfe = new Label();
            Sl_Schaerfe = new Slider();
            Sl_Schaerfe.Maximum = 15;
            Sl_Schaerfe.ValueChanged += Sl_Schaerfe_ValueChanged;
            L_Schaerfe_value = new Label();
            L_Saettigung = new Label();
            Sl_Saettigung = new Slider();
            Sl_Saettigung.Maximum = 14;
            Sl_Saettigung.ValueChanged += Sl_Saettigung_ValueChanged;
            L_Saettigung_value = new Label();
            L_Farbverstaerkung = new Label();
            Sl_Farbverstaerkung = new Slider();
            Sl_Farbverstaerkung.Maximum = 14;
            Sl_Farbverstaerkung.ValueChanged += Sl_Farbverstaerkung_ValueChanged;
            L_Farbverstaerkung_value = new Label();

            RB_ChangeCam_1 = new RadioButton();
            RB_ChangeCam_1.Checked += RB_ChangeCam_Checked;
            RB_ChangeCam_2 = new RadioButton();
            RB_ChangeCam_2.Checked += RB_ChangeCam_Checked;
            RB_ChangeCam_3 = new RadioButton();
            RB_ChangeCam_3.Checked += RB_ChangeCam_Checked;
            GB_ChangeCam_Grid = new Grid();
            GB_ChangeCam_Grid.Children.Add(HorizontalPanel(RB_ChangeCam_1, RB_ChangeCam_2, RB_ChangeCam_3));
            GB_ChangeCam = new GroupBox();
            GB_ChangeCam.Content = GB_ChangeCam_Grid;

            ChB_HighResMode = new CheckBox();
            ChB_HighResMode.Checked += ChB_HighResMode_Checked;
            ChB_HighResMode.Unchecked += ChB_HighResMode_Unchecked;

            RB_PAL_Mode_PAL = new RadioButton();
            RB_PAL_Mode_PAL.Checked += RB_PAL_Mode_Checked;
            RB_PAL_Mode_NTSC = new RadioButton();
            RB_PAL_Mode_NTSC.Checked += RB_PAL_Mode_Checked;
            GB_PAL_Mode = new GroupBox();
            GB_PAL_Mode.Content = HorizontalPanel(RB_PAL_Mode_PAL, RB_PAL_Mode_NTSC);

            TbI_Camera = new TabItem();
            TbI_Camera.IsVisibleChanged += TbI_Camera_IsVisibleChanged;
            TbI_Camera.Content = VerticalPanel(
                ChB_AutoFocus,
                L_Belichtungszeit, Sl_Belichtungszeit, L_Belichtungszeit_value,
                L_Schaerfe, Sl_Schaerfe, L_Schaerfe_value,
                L_Saettigung, Sl_Saettigung, L_Saettigung_value,
                L_Farbverstaerkung, Sl_Farbverstaerkung, L_Farbverstaerkung_value,
                GB_ChangeCam, ChB_HighResMode, GB_PAL_Mode);

            // Tab: options
            L_Opacity = new Label();
            Sl_Opacity = new Slider();
            Sl_Opacity.Maximum = 100;
            Sl_Opacity.ValueChanged += Sl_Opacity_ValueChanged;
            L_Opacity_value = new Label();
            L_Size = new Label();
            Sl_Size = new Slider();
            Sl_Size.Minimum = 10;
            Sl_Size.Maximum = 15;
            Sl_Size.ValueChanged += Sl_Size_ValueChanged;
            L_Size_value = new Label();
            L_Profiles = new Label();
            Sl_Profiles = new Slider();
            Sl_Profiles.Minimum = 1;
            Sl_Profiles.Maximum = 6;
            Sl_Profiles.ValueChanged += Sl_Profiles_ValueChanged;
            L_Profiles_value = new Label();

            RB_AF_auto = new RadioButton();
            RB_AF_auto.Checked += RB_AutoFocus_PrimFkt_Checked;
            RB_AF_On_Off = new RadioButton();
            RB_AF_On_Off.Checked += RB_AutoFocus_PrimFkt_Checked;
            RB_AF_One_Push = new RadioButton();
            RB_AF_One_Push.Checked += RB_AutoFocus_PrimFkt_Checked;
            GB_AF_PrimFkt = new GroupBox();
            GB_AF_PrimFkt.Content = VerticalPanel(RB_AF_auto, RB_AF_On_Off, RB_AF_One_Push);

            RB_12_Profile = new RadioButton();
            RB_12_Profile.Checked += RB_12_PrimFkt_Checked;
            RB_12_Camswitch = new RadioButton();
            RB_12_Camswitch.Checked += RB_12_PrimFkt_Checked;
            GB_12_PrimFkt = new GroupBox();
            GB_12_PrimFkt.Content = VerticalPanel(RB_12_Profile, RB_12_Camswitch);

            ChB_RightClickZoom = new CheckBox();
            ChB_RightClickZoom.Checked += ChB_RightClickZoom_Checked;
            ChB_RightClickZoom.Unchecked += ChB_RightClickZoom_Unchecked;
            ChB_PowerManagement = new CheckBox();
            ChB_PowerManagement.Checked += ChB_PowerManagement_Checked;
            ChB_PowerManagement.Unchecked += ChB_PowerManagement_Unchecked;
            ChB_TabletModus = new CheckBox();
            ChB_TabletModus.Checked += ChB_TabletModus_Checked;
            ChB_TabletModus.Unchecked += ChB_TabletModus_Unchecked;

            TbI_Options = new TabItem();
            TbI_Options.IsVisibleChanged += TbI_Options_IsVisibleChanged;
            TbI_Options.Content = VerticalPanel(
                L_Opacity, Sl_Opacity, L_Opacity_value,
                L_Size, Sl_Size, L_Size_value,
                L_Profiles, Sl_Profiles, L_Profiles_value,
                GB_AF_PrimFkt, GB_12_PrimFkt,
                ChB_RightClickZoom, ChB_PowerManagement, ChB_TabletModus);

            // Tab: hotkeys
            DGC_Hotkeys_name = new DataGridTextColumn();
            DGC_Hotkeys_mod = new DataGridComboBoxColumn();
            DGC_Hotkeys_key = new DataGridComboBoxColumn();
            DGC_Hotkeys_aktiv = new DataGridCheckBoxColumn();
            DG_Hotkeys = new DataGrid();
            DG_Hotkeys.BeginningEdit += DataGrid_BeginningEdit;
            DG_Hotkeys.Columns.Add(DGC_Hotkeys_name);
            DG_Hotkeys.Columns.Add(DGC_Hotkeys_mod);
            DG_Hotkeys.Columns.Add(DGC_Hotkeys_key);
            DG_Hotkeys.Columns.Add(DGC_Hotkeys_aktiv);
            // The rows are the HotkeysItems of Hotkeys.MyHotkeyList; InitGrabber makes Hotkeys
            // the window's DataContext.
            DG_Hotkeys.AutoGenerateColumns = false;
            DG_Hotkeys.SetBinding(DataGrid.ItemsSourceProperty, new System.Windows.Data.Binding("MyHotkeyList"));
            DGC_Hotkeys_name.Binding = new System.Windows.Data.Binding("Name");
            DGC_Hotkeys_mod.ItemsSource = System.Enum.GetValues(typeof(HK_PrimKeys));
            DGC_Hotkeys_mod.SelectedItemBinding = new System.Windows.Data.Binding("Primkeys");
            DGC_Hotkeys_key.ItemsSource = System.Enum.GetValues(typeof(System.Windows.Input.Key));
            DGC_Hotkeys_key.SelectedItemBinding = new System.Windows.Data.Binding("Key");
            DGC_Hotkeys_aktiv.Binding = new System.Windows.Data.Binding("Activated");
            BT_SaveHotkeys = new Button();
            BT_SaveHotkeys.Click += BT_SaveHotkeys_Click;
            TB_Hotkey = new TextBlock();

            TbI_Hotkeys = new TabItem();
            TbI_Hotkeys.Content = VerticalPanel(DG_Hotkeys, BT_SaveHotkeys, TB_Hotkey);

            // Tab: camera split
            RB_PIP_TopLeft = new RadioButton();
            RB_PIP_TopLeft.Checked += RB_PIP_Position_Checked;
            RB_PIP_TopRight = new RadioButton();
            RB_PIP_TopRight.Checked += RB_PIP_Position_Checked;
            RB_PIP_BottomLeft = new RadioButton();
            RB_PIP_BottomLeft.Checked += RB_PIP_Position_Checked;
            RB_PIP_BottomRight = new RadioButton();
            RB_PIP_BottomRight.Checked += RB_PIP_Position_Checked;
            GB_PIP_Pos = new GroupBox();
            GB_PIP_Pos.Content = VerticalPanel(RB_PIP_TopLeft, RB_PIP_TopRight, RB_PIP_BottomLeft, RB_PIP_BottomRight);

            RB_PIP_Small = new RadioButton();
            RB_PIP_Small.Checked += RB_PIP_Size_Checked;
            RB_PIP_Medium = new RadioButton();
            RB_PIP_Medium.Checked += RB_PIP_Size_Checked;
            RB_PIP_Large = new RadioButton();
            RB_PIP_Large.Checked += RB_PIP_Size_Checked;
            GB_PIP_Size = new GroupBox();
            GB_PIP_Size.Content = VerticalPanel(RB_PIP_Small, RB_PIP_Medium, RB_PIP_Large);

            TbI_KameraTeilung = new TabItem();
            TbI_KameraTeilung.IsVisibleChanged += TbI_KameraTeilung_IsVisibleChanged;
            TbI_KameraTeilung.Content = VerticalPanel(GB_PIP_Pos, GB_PIP_Size);

            // Tab: service
            CB_Device_1 = new ComboBox();
            CB_Device_1.SelectionChanged += CB_Device_1_SelectionChanged;
            CB_Subtype_1 = new ComboBox();
            CB_Device_2 = new ComboBox();
            CB_Device_2.SelectionChanged += CB_Device_2_SelectionChanged;
            CB_Subtype_2 = new ComboBox();
            BT_Start = new Button();
            BT_Start.Click += BT_Start_Click;
            CB_ControlDev = new ComboBox();
            BT_Com_Devices = new Button();
            BT_Com_Devices.Click += BT_Com_Devices_Click;

            TbI_Service = new TabItem();
            TbI_Service.Content = VerticalPanel(
                CB_Device_1, CB_Subtype_1,
                CB_Device_2, CB_Subtype_2,
                BT_Start, CB_ControlDev, BT_Com_Devices);

            // Tab: log
            ListView = new System.Windows.Controls.ListView();
            TbI_Log = new TabItem();
            TbI_Log.Content = ListView;

            // Tab: info
            I_Logo = new Image();
            I_Vision6 = new Image();
            L_Vision6 = new Label();
            L_Version = new Label();
            L_Version_value = new Label();
            var homepageLink = new System.Windows.Documents.Hyperlink();
            homepageLink.RequestNavigate += HelpLink_RequestNavigate;
            L_Homepage = new Label();
            L_Homepage.Content = new TextBlock(homepageLink);
            L_Web = new Label();
            L_Mail = new Label();
            L_Phone = new Label();
            var mailLink = new System.Windows.Documents.Hyperlink();
            mailLink.RequestNavigate += HelpLink_RequestNavigate;
            L_MailTo = new Label();
            L_MailTo.Content = new TextBlock(mailLink);
            L_Phonenummer = new Label();
            TB_Copy = new TextBox();
            BT_ActivateMK1 = new Button();
            BT_ActivateMK1.Click += BT_ActivateMK1_Click;
            BT_SearchUpdates = new Button();
            BT_SearchUpdates.Click += BT_SearchUpdates_Click;
            BT_FactoryReset = new Button();
            BT_FactoryReset.Click += BT_FactoryReset_Click;
            BT_Help = new Button();
            BT_Help.Click += BT_Help_Click;

            TbI_Info = new TabItem();
            TbI_Info.Content = VerticalPanel(
                I_Logo, I_Vision6, L_Vision6,
                HorizontalPanel(L_Version, L_Version_value),
                HorizontalPanel(L_Homepage, L_Web),
                HorizontalPanel(L_Mail, L_Phone),
                HorizontalPanel(L_MailTo, L_Phonenummer),
                TB_Copy,
                HorizontalPanel(BT_ActivateMK1, BT_SearchUpdates, BT_FactoryReset, BT_Help));

            // Tab: close
            TbI_Close = new TabItem();

            TC_ExpertControl = new TabControl();
            TC_ExpertControl.SelectionChanged += TC_ExpertControl_SelectionChanged;
            TC_ExpertControl.Items.Add(TbI_Picture);
            TC_ExpertControl.Items.Add(TbI_Picture_stabilizer);
            TC_ExpertControl.Items.Add(TbI_PsuedoColor);
            TC_ExpertControl.Items.Add(TbI_Camera);
            TC_ExpertControl.Items.Add(TbI_Options);
            TC_ExpertControl.Items.Add(TbI_Hotkeys);
            TC_ExpertControl.Items.Add(TbI_KameraTeilung);
            TC_ExpertControl.Items.Add(TbI_Service);
            TC_ExpertControl.Items.Add(TbI_Log);
            TC_ExpertControl.Items.Add(TbI_Info);
            TC_ExpertControl.Items.Add(TbI_Close);

            // Status display
            LabelFPS = new Label();
            OSDLabel = new Label();
            PB_OSDValue = new ProgressBar();
            BT_Close = new Button();
            BT_Close.MouseEnter += BT_Close_MouseEnter;
            BT_Close.MouseLeave += BT_Close_MouseLeave;
            BT_Close.Click += BT_Close_Click;

            BackgroundGrid = new Grid();
            BackgroundGrid.MouseLeftButtonDown += BackgroundGrid_MouseLeftButtonDown;
            BackgroundGrid.Children.Add(new Image { Source = d3dimg });
            BackgroundGrid.Children.Add(Read_Line);
            BackgroundGrid.Children.Add(ControlGrid);
            BackgroundGrid.Children.Add(ExpertControlGrid);
            BackgroundGrid.Children.Add(PictureModeGrid);
            BackgroundGrid.Children.Add(TC_ExpertControl);
            BackgroundGrid.Children.Add(LabelFPS);
            BackgroundGrid.Children.Add(OSDLabel);
            BackgroundGrid.Children.Add(PB_OSDValue);
            BackgroundGrid.Children.Add(BT_Close);

            shlAppBar = new ShellAppBarWPF();

            Content = BackgroundGrid;
        }

        /// <summary>
        /// StackPanel stacks vertically by default. Called with no arguments, it returns an empty
        /// panel. Passing an element that already has a parent throws InvalidOperationException.
        /// </summary>
        private static StackPanel VerticalPanel(params UIElement[] children)
        {
            // Creates a fresh panel for every call, so no two callers ever share a panel.
            var panel = new StackPanel();
            foreach (var child in children)
            {
                // Adding the elements in argument order keeps the stacking order the same as the
                // call site.
                panel.Children.Add(child);
            }
            return panel;
        }

        /// <summary>
        /// Builds the panel through VerticalPanel and then switches the orientation. The children
        /// and their order stay the same.
        /// </summary>
        private static StackPanel HorizontalPanel(params UIElement[] children)
        {
            // Orientation is set after the children are added. This is fine because layout is
            // measured later, when the panel is rendered.
            var panel = VerticalPanel(children);
            panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            return panel;
        }
    }
}
