/*
 * Places the main window and the grabber's overlay in one of seven screen layouts and runs the
 * program's start-up checks and camera set-up. Split-screen buttons, context-menu items and the
 * cycling click all end in ShowSplitScreen, which uses the shared SplitScreen_Position and the
 * window geometry saved when leaving Ss_Off. When the grabber offers an overlay, the overlay takes
 * the chosen part of the screen and the window shrinks to a small control panel; without one, the
 * window itself fills that part and is docked as an app bar. The camera-split handlers change
 * MyMenu.KameraTeilung the same way. Start_Vision6 runs its checks in order and stops at the first
 * that fails, then chooses between the CCTV_USB3 path and Init_Cams.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LogicNP.ShellObjects;
using Tellevio.Update;
using Tellevio.Message;
using Tellevio.Vision6Grabber;
using Tellevio.Vision6.Win32;
using Screen = System.Windows.Forms.Screen;

namespace Tellevio.Vision6
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, ITellevioUpdateable, ITellevioMessage
    {
        #region Menu Form

        /// <summary>
        /// Handles a click on the split-screen button. While Opacity_Null_Expert is set, the click
        /// only clears the flag and the layout stays as it is. PictureModeGrid_MouseEnter also
        /// clears the flag, but only for mouse input, so after a stylus entry the first tap is used
        /// up this way.
        /// </summary>
        private void BT_SplitScreen_Click(object sender, RoutedEventArgs e)
        {
            if (Opacity_Null_Expert)
            {
                Opacity_Null_Expert = false;

                return;
            }

            SplitScreen_Click();
        }

        /// <summary>
        /// Moves to the next layout in a fixed cycle: Off, Full, Top, Bottom, Left, Right, SecFull,
        /// then Off again. Each step goes through ShowSplitScreen, which may replace the requested
        /// position with another one, so the position stored afterwards is not always the one asked
        /// for.
        /// </summary>
        private void SplitScreen_Click()
        {
            switch (SplitScreen_Position)
            {
                case e_Splitscreen_Position.Ss_Off:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Full);
                    // Where Full is turned into Off, the cycle goes on with Top.
                    if (SplitScreen_Position == e_Splitscreen_Position.Ss_Off) { ShowSplitScreen(e_Splitscreen_Position.Ss_Top); }

                    break;

                case e_Splitscreen_Position.Ss_Full:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Top);

                    break;

                case e_Splitscreen_Position.Ss_Top:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Bottom);

                    break;

                case e_Splitscreen_Position.Ss_Bottom:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Left);

                    break;

                case e_Splitscreen_Position.Ss_Left:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Right);

                    break;

                case e_Splitscreen_Position.Ss_Right:
                    //sec_Display
                    ShowSplitScreen(e_Splitscreen_Position.Ss_SecFull);

                    break;

                case e_Splitscreen_Position.Ss_SecFull:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Applies a layout. It first turns positions the setup cannot show into others, and
        /// returns without any change when the result equals the current position. It saves the
        /// window geometry when leaving Ss_Off, resets the window to a bordered, resizable,
        /// non-topmost window on the primary screen, then lays out the overlay or the window.
        /// Value_Change is set on every call that gets past the early return.
        /// </summary>
        private void ShowSplitScreen(e_Splitscreen_Position p_Pos)
        {
            if (Grabber.isOverlayavailable())
            {
                // In tablet mode with an overlay, Full is replaced by Top unless the grabber
                // supports overlays across several monitors.
                if (ChB_TabletModus.IsChecked.Value && (p_Pos == e_Splitscreen_Position.Ss_Full))
                {
                    if (!Grabber.IsMultiMonitorOverlaySupported())
                    {
                        p_Pos = e_Splitscreen_Position.Ss_Top;
                    }
                }
            }

            //Second display Full
            if (p_Pos == e_Splitscreen_Position.Ss_SecFull)
            {

                // With only one screen there is no second display to fill, so SecFull becomes Off.
                if (Screen.AllScreens.Length <= 1)
                {
                    p_Pos = e_Splitscreen_Position.Ss_Off;
                }

            }

            //S10G
            if (Grabber.OverlayType() == eOverlayType.OT_ZoomText)
            {
                // A software overlay outside isWindwos8_1 allows no full screen view, so Full and
                // SecFull become Ss_Off. From Ss_Off the cycle then asks for Full, gets Off and
                // goes on with Top.
                if (!isWindwos8_1)
                {
                    if ((p_Pos == e_Splitscreen_Position.Ss_Full) || (p_Pos == e_Splitscreen_Position.Ss_SecFull))
                    {
                        p_Pos = e_Splitscreen_Position.Ss_Off;
                    }
                }
            }

            // Also catches a request that the rules above turned into the current position, for
            // example SecFull becoming Off while the layout is already Off.
            if (SplitScreen_Position == p_Pos)
            {
                return;
            }

            // The geometry is saved only when leaving Off, so moving between split positions keeps
            // the size from before the first split, and going back to Off restores it.
            if (SplitScreen_Position == e_Splitscreen_Position.Ss_Off)
            {
                ChangeWindowForZoomText(false);

                OldWindowPos.X = this.Left;
                OldWindowPos.Y = this.Top;
                OldWindowSize.Width = this.Width;
                OldWindowSize.Height = this.Height;
                OldWindowState = this.WindowState;
                // A minimized state is saved as Normal so that going back to Off does not restore
                // a minimized window.
                if (OldWindowState == WindowState.Minimized)
                    OldWindowState = WindowState.Normal;

                this.WindowState = WindowState.Normal;
            }

            SplitScreen_Position = p_Pos;

            this.WindowStyle = WindowStyle.SingleBorderWindow;
            this.ResizeMode = ResizeMode.CanResize;
            this.Topmost = false;

            // Every layout starts from the primary screen with no docking edge and zero margins.
            // Only the SecFull branches and the non-overlay half-screen cases set a new screen or
            // edge.
            Screen myScreen = System.Windows.Forms.Screen.PrimaryScreen;

            shlAppBar.DockingScreen = myScreen;
            shlAppBar.DockingEdge = DockingEdges.None;

            ControlGrid.Margin = new Thickness(0);
            PictureModeGrid.Margin = new Thickness(0);

            // Overlay branch. The sizes come from the grabber, not from WPF. With w = 1920 and
            // h_screen = 1080, Top gives an overlay 1920 by 540 at y 0 and Bottom one starting at
            // y 540, while Left and Right give 960 by 1080, with Right starting at x 960.
            if(Grabber.isOverlayavailable())
            {
                int w = Grabber.getScreenWidth();
                int h_screen = Grabber.getScreenHeight();

                switch (SplitScreen_Position)
                {
                    case e_Splitscreen_Position.Ss_Top:

                        // In every case the order is the same: set the overlay position, shrink
                        // the window with ChangeWindowForZoomText(true), then set the overlay
                        // size. The last argument of setOverlayPosition is 1 everywhere except the
                        // multi-monitor SecFull case, which passes 2.
                        Grabber.setOverlayPosition(0, 0, h_screen / 2, w, 1);
                        LisViewAdd("SS_Top Top:0 Left:0 Height:" + (h_screen / 2).ToString() + " Width:" + w.ToString());
                        ChangeWindowForZoomText(true);
                        Grabber.setOverlaySize(w, h_screen / 2);
                        
                        break;

                    case e_Splitscreen_Position.Ss_Bottom:

                        Grabber.setOverlayPosition(0, h_screen / 2, h_screen, w, 1);
                        LisViewAdd("SS_Top Left:0 Top:" + (h_screen / 2).ToString() +  "Height:" + (h_screen / 2).ToString() + " Width:" + w.ToString());
                        ChangeWindowForZoomText(true);
                        Grabber.setOverlaySize(w, h_screen / 2);

                        break;

                    case e_Splitscreen_Position.Ss_Left:

                        Grabber.setOverlayPosition(0, 0, h_screen, w / 2, 1);
                        ChangeWindowForZoomText(true);
                        Grabber.setOverlaySize(w / 2, h_screen);

                        break;

                    case e_Splitscreen_Position.Ss_Right:

                        Grabber.setOverlayPosition(w / 2, 0, h_screen, w, 1);
                        ChangeWindowForZoomText(true);
                        Grabber.setOverlaySize(w / 2, h_screen);

                        break;

                    case e_Splitscreen_Position.Ss_Full:

                        Grabber.setOverlayPosition(0, 0, h_screen, w, 1);
                        ChangeWindowForZoomText(true);
                        Grabber.setOverlaySize(w, h_screen);

                        break;

                    case e_Splitscreen_Position.Ss_SecFull:

                        // The overlay itself covers the first non-primary screen found. The
                        // one-screen check above has already turned SecFull into Off, so at least
                        // two screens exist here.
                        if (Grabber.IsMultiMonitorOverlaySupported())
                        {
                            int _top = 0;
                            int _left = 0;
                            int _height = 0;
                            int _width = 0;

                            foreach (Screen tmpscreen in Screen.AllScreens)
                            {
                                if (!tmpscreen.Primary)
                                {
                                    _top = tmpscreen.Bounds.Top;
                                    _left = tmpscreen.Bounds.Left;
                                    _height = tmpscreen.Bounds.Height;
                                    _width = tmpscreen.Bounds.Width;

                                    break;
                                }
                            }

                            Grabber.setOverlayPosition(_left, _top, _height, _width, 2);
                            ChangeWindowForZoomText(true);
                            Grabber.setOverlaySize(_width, _height);
                        }
                        else
                        {
                            // Without multi-monitor overlay support the overlay is turned off and
                            // the full window is moved to cover the second screen, docked at its
                            // top edge. The overlay size is still reset to the primary screen
                            // size.
                            ChangeWindowForZoomText(false);

                            Grabber.setOverlayPosition(0, 0, 0, 0, 1);
                            Grabber.EnableOverlay(false);

                            foreach (Screen tmpscreen in Screen.AllScreens)
                            {
                                if (!tmpscreen.Primary)
                                {
                                    shlAppBar.DockingScreen = tmpscreen;
                                    shlAppBar.DockingEdge = DockingEdges.Top;

                                    this.Top = tmpscreen.Bounds.Top;
                                    this.Left = tmpscreen.Bounds.Left;
                                    this.Height = tmpscreen.Bounds.Height;
                                    this.Width = tmpscreen.Bounds.Width;

                                    break;
                                }
                            }
                            Grabber.setOverlaySize(w, h_screen);
                        }


                        break;

                    case e_Splitscreen_Position.Ss_Off:
                        // Going back to Off restores the window from the geometry saved when Off
                        // was left and disables the overlay.
                        ChangeWindowForZoomText(false);
                        Grabber.setOverlayPosition(0, 0, 0, 0, 1);
                        Grabber.EnableOverlay(false);

                        this.Left = OldWindowPos.X;
                        this.Top = OldWindowPos.Y;
                        this.Width = OldWindowSize.Width;
                        this.Height = OldWindowSize.Height;
                        this.WindowState = OldWindowState;

                        Grabber.setOverlaySize(w, h_screen);

                        break;

                    default:
                        break;
                }

                // The overlay is enabled only after its position and size are set; a SecFull that
                // switched it off above keeps it off. Assigning PiP_Size and KameraTeilung to
                // themselves re-runs their setters so the current values are applied to the new
                // layout.
                if (SplitScreen_Position != e_Splitscreen_Position.Ss_Off && (SplitScreen_Position != e_Splitscreen_Position.Ss_SecFull || Grabber.IsMultiMonitorOverlaySupported()))
                {
                    Grabber.EnableOverlay(true);
                    MyMenu.PiP_Size = MyMenu.PiP_Size;
                    MyMenu.KameraTeilung = MyMenu.KameraTeilung;
                }

            }
            else
            {
                // Branch without an overlay: the window itself fills the chosen part of the
                // primary screen. The close button is shown in every layout except Off.
                if (SplitScreen_Position == e_Splitscreen_Position.Ss_Off)
                {
                    BT_Close.Visibility = Visibility.Collapsed;
                }
                else
                {
                    BT_Close.Visibility = Visibility.Visible;
                }

                // Convert.ToInt32 rounds to the nearest whole number, with halves going to the
                // even number. A 1080 by 1920 primary screen gives 540 and 960, and a height of
                // 1081 gives 540.5, which becomes 540.
                int heigth = Convert.ToInt32(SystemParameters.PrimaryScreenHeight / 2);
                int width = Convert.ToInt32(SystemParameters.PrimaryScreenWidth / 2);
                double _fixOffsetHeigth = 0;

                switch (this.SplitScreen_Position)
                {
                    case e_Splitscreen_Position.Ss_Off:
       
                        this.Left = OldWindowPos.X;
                        this.Top = OldWindowPos.Y;
                        this.Width = OldWindowSize.Width;
                        this.Height = OldWindowSize.Height;
                        this.WindowState = OldWindowState;

                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));
                        
                        break;

                    case e_Splitscreen_Position.Ss_Top:

                        // A taskbar on the top edge pushes the window down by the taskbar size, so
                        // the window sits below it.
                        if (GetTaskBarLocation() == TaskBarLocation.TOP)
                        {
                            this.Top = getTaskBarSize(TaskBarLocation.TOP);
                        }
                        else
                        {
                            this.Top = 0;
                        }

                        this.Height = heigth;
                        this.Left = 0;
                        shlAppBar.DockingEdge = DockingEdges.Top;

                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight / 2));

                        // If WPF has not given the window the requested height, the difference
                        // becomes a bottom margin on both grids, so their content stays inside the
                        // visible area.
                        _fixOffsetHeigth = Math.Abs(this.Height - this.ActualHeight);

                        if (_fixOffsetHeigth != 0)
                        {
                            this.ControlGrid.Margin = new Thickness(0, 0, 0, _fixOffsetHeigth);
                            this.PictureModeGrid.Margin = new Thickness(0, 0, 0, _fixOffsetHeigth);
                        }

                        break;

                    case e_Splitscreen_Position.Ss_Bottom:

                        // A bottom taskbar is taken from the height, while the top stays at screen
                        // height minus half. For example, 1080 - 540 puts the top at 540, and a
                        // 40-pixel taskbar makes the window 500 high.
                        if (GetTaskBarLocation() == TaskBarLocation.BOTTOM)
                        {
                            this.Height = heigth - getTaskBarSize(TaskBarLocation.BOTTOM);
                        }
                        else
                        {
                            this.Height = heigth;
                        }
                        this.Left = 0;
                        this.Top = SystemParameters.PrimaryScreenHeight - heigth;
                        shlAppBar.DockingEdge = DockingEdges.Bottom;

                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight / 2));

                        _fixOffsetHeigth = Math.Abs(this.Height - this.ActualHeight);

                        if (_fixOffsetHeigth != 0)
                        {
                            this.ControlGrid.Margin = new Thickness(0, 0, 0, _fixOffsetHeigth);
                            this.PictureModeGrid.Margin = new Thickness(0, 0, 0, _fixOffsetHeigth);
                        }

                        break;

                    case e_Splitscreen_Position.Ss_Left:

                        // Width is half the screen. A taskbar on the left edge moves the window
                        // right by its size instead of making it narrower.
                        this.Width = width;
                        if (GetTaskBarLocation() == TaskBarLocation.LEFT)
                        {
                            this.Left = getTaskBarSize(TaskBarLocation.LEFT);
                        }
                        else
                        {
                            this.Left = 0;
                        }
                        this.Top = 0;

                        shlAppBar.DockingEdge = DockingEdges.Left;
                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth / 2), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));

                        break;

                    case e_Splitscreen_Position.Ss_Right:

                        // A taskbar on the right edge makes the window narrower, while the left
                        // edge stays at screen width minus half. For example, 1920 - 960 = 960,
                        // and a 40-pixel taskbar leaves a width of 920.
                        if (GetTaskBarLocation() == TaskBarLocation.RIGHT)
                        {
                            this.Width = width - getTaskBarSize(TaskBarLocation.RIGHT);
                        }
                        else
                        {
                            this.Width = width;
                        }
                        this.Top = 0;
                        this.Left = SystemParameters.PrimaryScreenWidth - width;
                        shlAppBar.DockingEdge = DockingEdges.Right;

                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth / 2), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));

                        break;

                    case e_Splitscreen_Position.Ss_Full:

                        // Full screen without an overlay uses a borderless, non-resizable, topmost
                        // window that covers the whole primary screen. These settings replace the
                        // bordered defaults set above.
                        this.WindowStyle = WindowStyle.None;
                        this.ResizeMode = ResizeMode.NoResize;
                        this.Topmost = true;

                        this.Top = 0;
                        this.Left = 0;
                        this.Height = SystemParameters.PrimaryScreenHeight;
                        this.Width = SystemParameters.PrimaryScreenWidth;
                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));
                        

                        break;

                    case e_Splitscreen_Position.Ss_SecFull:

                        // The window covers the first non-primary screen and is docked at its top
                        // edge there, while the overlay size stays at the primary screen size.
                        foreach (Screen tmpscreen in Screen.AllScreens)
                        {
                            if (!tmpscreen.Primary)
                            {
                                shlAppBar.DockingScreen = tmpscreen;
                                shlAppBar.DockingEdge = DockingEdges.Top;

                                this.Top = tmpscreen.Bounds.Top;
                                this.Left = tmpscreen.Bounds.Left;
                                this.Height = tmpscreen.Bounds.Height;
                                this.Width = tmpscreen.Bounds.Width;

                                break;
                            }
                        }

                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));

                        break;
                    
                    default:
                        break;
                }
            }

            // Set only when the method has not returned early.
            Value_Change = true;
        }

        /// <summary>
        /// ändert die Fenstergröße, anpasssung an Bildschirm
        /// </summary>
        /// <param name="on">wenn auf true das Fenster anpasen, ansonsten Typ zurücksetzen</param>
        private void ChangeWindowForZoomText(bool on)
        {
            // With on set to true, the window becomes a control panel sized from MyMenu.Size and
            // the grids are made fully opaque. With MyMenu.Size 10 the width is 300 + 10 + 74 + 74
            // = 458 plus the border adjustment, and the height is 410 plus the caption and border
            // height. Both are then raised to at least 500 by 450.
            if (on)
            {
                double _heigthAdjust = 2 * SystemParameters.ResizeFrameHorizontalBorderHeight;
                double _widthAdjust = 2 * SystemParameters.ResizeFrameVerticalBorderWidth;
                double _titleheigthAdjust = SystemParameters.CaptionHeight;
                this.Width = (30 * MyMenu.Size) + 10 + (7.4 * MyMenu.Size) + (7.4 * MyMenu.Size) + _widthAdjust;
                this.Height = (30 * MyMenu.Size) + 10 + (10 * MyMenu.Size) + _titleheigthAdjust + _heigthAdjust;

                if(this.Width < 500)
                {
                    this.Width = 500;
                }
                if (this.Height < 450)
                {
                    this.Height = 450;
                }

                OSDLabel.VerticalAlignment = VerticalAlignment.Top;
                PB_OSDValue.Margin = new Thickness(0, 60, 0, 0);
                PB_OSDValue.VerticalAlignment = VerticalAlignment.Top;

                // CanMinimize also removes resizing, so the computed panel size cannot be dragged
                // larger or smaller.
                this.ResizeMode = ResizeMode.CanMinimize;

                // The flag records that the window is now the small panel beside an overlay.
                isZoomTextSplittScreen = true;

                ExpertControlGrid.Opacity = 1;

                PictureModeGrid.Opacity = 1;

                BT_Close.Opacity = 1;

                ControlGrid.Opacity = 1;
            }
            else
            {
                // Returning to normal only moves the on-screen display back to the centre and
                // restarts both leave timers. Calling Stop before Start restarts the countdown, so
                // the controls hide after a full interval.
                OSDLabel.VerticalAlignment = VerticalAlignment.Center;
                PB_OSDValue.VerticalAlignment = VerticalAlignment.Center;

                isZoomTextSplittScreen = false;

                ControlGrid_Leave_Timer.Stop();
                ControlGrid_Leave_Timer.Start();

                ExpertControl_Leave_Timer.Stop();
                ExpertControl_Leave_Timer.Start();
            }
        }
        
        /// <summary>
        /// Builds the split-screen context menu each time it opens. All checks are cleared and the
        /// items shown, then items are hidden by screen count, tablet mode and overlay type, and
        /// finally the current position is checked. Item visibility follows the same rules
        /// ShowSplitScreen uses to convert requests.
        /// </summary>
        private void BT_SplitScreen_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            this.CM_SS_Off.IsChecked = false;
            this.CM_SS_Top.IsChecked = false;
            this.CM_SS_Bottom.IsChecked = false;
            this.CM_SS_Left.IsChecked = false;
            this.CM_SS_Right.IsChecked = false;
            this.CM_SS_Full.IsChecked = false;
            this.CM_SS_SecFull.IsChecked = false;

            this.CM_SS_Off.Visibility = Visibility.Visible;
            this.CM_SS_Top.Visibility = Visibility.Visible;
            this.CM_SS_Bottom.Visibility = Visibility.Visible;
            this.CM_SS_Left.Visibility = Visibility.Visible;
            this.CM_SS_Right.Visibility = Visibility.Visible;

            // SecFull is offered only when more than one screen exists.
            if (Screen.AllScreens.Length > 1)
            {
                this.CM_SS_SecFull.Visibility = Visibility.Visible;
            }
            else
            {
                this.CM_SS_SecFull.Visibility = Visibility.Collapsed;
            }

            // Full is hidden in tablet mode with an overlay, matching ShowSplitScreen, which turns
            // that request into Top.
            if (Grabber.isOverlayavailable() && ChB_TabletModus.IsChecked.Value)
            {
                this.CM_SS_Full.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.CM_SS_Full.Visibility = Visibility.Visible;
            }

            // For this overlay type with multi-monitor support, only Off, Full and SecFull are
            // offered. A current half-screen layout is switched to Off at once as the menu opens,
            // so the check set below lands on Off.
            if (Grabber.IsMultiMonitorOverlaySupported() && (Grabber.OverlayType() == eOverlayType.OT_SuperNova))
            {
                this.CM_SS_Off.Visibility = Visibility.Visible;
                this.CM_SS_Top.Visibility = Visibility.Collapsed;
                this.CM_SS_Bottom.Visibility = Visibility.Collapsed;
                this.CM_SS_Left.Visibility = Visibility.Collapsed;
                this.CM_SS_Right.Visibility = Visibility.Collapsed;
                this.CM_SS_Full.Visibility = Visibility.Visible;
                this.CM_SS_SecFull.Visibility = Visibility.Visible;

                switch (SplitScreen_Position)
                {
                    case e_Splitscreen_Position.Ss_Top:
                    case e_Splitscreen_Position.Ss_Bottom:
                    case e_Splitscreen_Position.Ss_Right:
                    case e_Splitscreen_Position.Ss_Left:

                        WriteLine("BT_SplitScreen_ContextMenuOpening ss_Off");

                        this.ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
                        break;
                    default:
                        break;
                }
            }

            // This overlay type hides Full and SecFull unless isWindwos8_1 is set, because
            // ShowSplitScreen would turn both into Off.
            if (Grabber.OverlayType() == eOverlayType.OT_ZoomText)
            {
                if (!isWindwos8_1)
                {
                    this.CM_SS_Full.Visibility = Visibility.Collapsed;
                    this.CM_SS_SecFull.Visibility = Visibility.Collapsed;
                }
            }

            // This runs after the possible switch to Off above, so the checked item shows the
            // position actually in effect.
            switch (SplitScreen_Position)
            {
                case e_Splitscreen_Position.Ss_Off:
                    this.CM_SS_Off.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_Top:
                    this.CM_SS_Top.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_Bottom:
                    this.CM_SS_Bottom.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_Left:
                    this.CM_SS_Left.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_Right:
                    this.CM_SS_Right.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_Full:
                    this.CM_SS_Full.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_SecFull:
                    this.CM_SS_SecFull.IsChecked = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Picks the layout from the clicked item's Name. The strings must match the names of the
        /// menu items, and a name that matches none of them does nothing. Value_Change is set by
        /// ShowSplitScreen, not here.
        /// </summary>
        private void CM_SS_Click(object sender, RoutedEventArgs e)
        {
            MenuItem p = (MenuItem)sender;

            if (p.Name == "CM_SS_Off")
            {
                ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
            }
            if (p.Name == "CM_SS_Top")
            {
                ShowSplitScreen(e_Splitscreen_Position.Ss_Top);
            }
            if (p.Name == "CM_SS_Bottom")
            {
                ShowSplitScreen(e_Splitscreen_Position.Ss_Bottom);
            }
            if (p.Name == "CM_SS_Left")
            {
                ShowSplitScreen(e_Splitscreen_Position.Ss_Left);
            }
            if (p.Name == "CM_SS_Right")
            {
                ShowSplitScreen(e_Splitscreen_Position.Ss_Right);
            }
            if (p.Name == "CM_SS_Full")
            {
                ShowSplitScreen(e_Splitscreen_Position.Ss_Full);
            }
            if (p.Name == "CM_SS_SecFull")
            {
                ShowSplitScreen(e_Splitscreen_Position.Ss_SecFull);
            }
        }

        /// <summary>
        /// The same Opacity_Null_Expert rule as the split-screen button applies. Otherwise the
        /// camera split cycles None, Horizontal, Vertical, Picture in Picture, then None again.
        /// Value_Change is set even when the current value matches no case.
        /// </summary>
        private void BT_KameraTeilung_Click(object sender, RoutedEventArgs e)
        {
            if (Opacity_Null_Expert)
            {
                Opacity_Null_Expert = false;

                return;
            }

            switch (MyMenu.KameraTeilung)
            {
                case eKameraTeilung.KT_None:
                    MyMenu.KameraTeilung = eKameraTeilung.KT_Horizontal;

                    break;

                case eKameraTeilung.KT_Horizontal:
                    MyMenu.KameraTeilung = eKameraTeilung.KT_Vertical;

                    break;

                case eKameraTeilung.KT_Vertical:
                    MyMenu.KameraTeilung = eKameraTeilung.KT_Picture_in_Picture;

                    break;

                case eKameraTeilung.KT_Picture_in_Picture:
                    MyMenu.KameraTeilung = eKameraTeilung.KT_None;

                    break;

                default:
                    break;
            }

            Value_Change = true;
        }
        /// <summary>
        /// Clears all four checks and then checks only the item for the current
        /// MyMenu.KameraTeilung. A value outside the four cases leaves every item unchecked.
        /// </summary>
        private void BT_KameraTeilung_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            this.CM_KT_None.IsChecked = false;
            this.CM_KT_Horizontal.IsChecked = false;
            this.CM_KT_Vertical.IsChecked = false;
            this.CM_KT_PIP.IsChecked = false;
            switch (MyMenu.KameraTeilung)
            {
                case eKameraTeilung.KT_None:
                    this.CM_KT_None.IsChecked = true;
                    break;
                case eKameraTeilung.KT_Horizontal:
                    this.CM_KT_Horizontal.IsChecked = true; 
                    break;
                case eKameraTeilung.KT_Vertical:
                    this.CM_KT_Vertical.IsChecked = true;
                    break;
                case eKameraTeilung.KT_Picture_in_Picture:
                    this.CM_KT_PIP.IsChecked = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Sets the split mode from the clicked item's Name, with the same rule about matching
        /// names. Value_Change is set on every click, even when no name matched.
        /// </summary>
        private void CM_KT_Click(object sender, RoutedEventArgs e)
        {
            MenuItem p = (MenuItem)sender;

            if (p.Name == "CM_KT_None")
            {
                MyMenu.KameraTeilung = eKameraTeilung.KT_None;
            }
            if (p.Name == "CM_KT_Horizontal")
            {
                MyMenu.KameraTeilung = eKameraTeilung.KT_Horizontal;
            }
            if (p.Name == "CM_KT_Vertical")
            {
                MyMenu.KameraTeilung = eKameraTeilung.KT_Vertical;
            }
            if (p.Name == "CM_KT_PIP")
            {
                MyMenu.KameraTeilung = eKameraTeilung.KT_Picture_in_Picture;
            }

            Value_Change = true;
        }

        
        /// <summary>
        /// Stopping the leave timer keeps the grid from hiding while the pointer is inside it.
        /// Sizes scale with MyMenu.Size: at 10 the grid is 153 by 100 and each button 74 by 100, so
        /// the two buttons side by side (148) fit in it.
        /// </summary>
        private void PictureModeGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();

            PictureModeGrid.Opacity = 1;

            PictureModeGrid.Width = 15.3 * MyMenu.Size;
            PictureModeGrid.Height = 10 * MyMenu.Size;

            BT_SplitScreen.Width = 7.4 * MyMenu.Size;
            BT_SplitScreen.Height = 10 * MyMenu.Size;

            BT_KameraTeilung.Width = 7.4 * MyMenu.Size;
            BT_KameraTeilung.Height = 10 * MyMenu.Size;
                

            // StylusDevice is null for mouse input, so only a real mouse entry clears
            // Opacity_Null_Expert. After a stylus entry the flag stays as it was.
            if (e.StylusDevice == null)
            {
                Opacity_Null_Expert = false;
            }
        }

        /// <summary>
        /// Leaving the grid restarts the countdown after which it hides again.
        /// </summary>
        private void PictureModeGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            ExpertControl_Leave_Timer.Start();
        }

        #endregion

        /// <summary>
        /// Runs start-up in a fixed order: framework version, operating system, grabber licence,
        /// grabber set-up, user interface, profile, timers, power messages, device scan and camera
        /// start. Each failed check closes the window before showing its message box, then returns
        /// so that no later step runs.
        /// </summary>
        private void Start_Vision6()
        {
            //
            //.net 4.5 Check
            //
            if (!CheckdotNetVersion(new Version(4, 5)))
            {
                // The window is closed first, and the question whether to install the framework is
                // then asked with a message box of its own.
                LisViewAdd(".net 4.5 must be installed to run this Software");

                this.Close();

                
                MessageBoxResult result = MessageBox.Show("Um die Software zu nutzen muss mindestens .net Framework Version 4.5 installiert sein.\nWollen Sie die .net Framework Version jetzt installieren?","Vision6", MessageBoxButton.YesNo, MessageBoxImage.Hand);
                
                if (result == MessageBoxResult.Yes)
                { 
                    ProcessStartInfo info = new ProcessStartInfo();
                    // The runas verb asks Windows to start the installer with elevated rights. The
                    // relative file name is resolved against the current working directory.
                    info.Verb = "runas";
                    info.FileName = @"Driver\dotNetFx45_Full_x86_x64.exe";

                    LisViewAdd(@"start dotNetFx45_Full_x86_x64.exe");

                    try
                    {
                        // A declined elevation prompt raises a Win32Exception, which derives from
                        // SystemException, so it is caught and logged here.
                        Process.Start(info);
                    }
                    catch (SystemException e)
                    {
                        LisViewAdd(e.ToString());
                    }
                }
                return;
            }
            //
            //OS Check
            //
           string[] commandLinePar = Environment.GetCommandLineArgs();

           // wOS is passed on to CheckOS, and blOS controls whether the OS check runs at all. Each
           // argument is lowered first, so the flags match in any case, and one argument can set
           // at most one of the two values.
           bool wOS = false;
           bool blOS = true;

           foreach (string tmpPar in commandLinePar)
           {
               if (String.Compare(tmpPar.ToLower(), @"\noos") == 0)
               {
                   wOS = true;
               }
               else if (String.Compare(tmpPar.ToLower(), @"\noosall") == 0)
               {
                   blOS = false;
               }
           }

           if (blOS)
           {
               // Reached only when the second flag is absent.
               if (!CheckOS(wOS))
               {
                   this.Close();

                   MessageBox.Show("Ihre Betriebssystemversion wird nicht unterstützt!", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
                   return;
               }
           }

            //
            //Licence Check
            //
            if (!Grabber.CheckLicence())
            {
                // Without a valid grabber licence the start stops here, before InitGrabber runs.
                LisViewAdd("Graber Licence failed");

                this.Close();

                MessageBox.Show("Grabber Licence failed!", "Vision6", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }


            //
            //InitGrabber
            //
            InitGrabber();


            //
            //OSD
            //
            OSDLabel.Visibility = Visibility.Hidden;
            // The on-screen display and its progress bar stay hidden until there is something to
            // show.
            PB_OSDValue.Visibility = Visibility.Hidden;


            //
            //Experten Menu
            //
            TC_ExpertControl.Visibility = Visibility.Hidden;
            // The expert tab control and the hotkey box start hidden, while the buttons that open
            // the expert menu and save an image are shown.
            TB_Hotkey.Visibility = Visibility.Hidden;

            //Button Experten Menu anzeigen
            BT_ExpertControl.Visibility = Visibility.Visible;
            //Button Bild Speichern anzeigen
            BT_SaveImage.Visibility = Visibility.Visible;
            //Office HD
            CheckForOfficeHD();
            // With Office HD present, the save button moves to the centre to make room for the
            // Office HD button.
            if (OfficeHD_available)
            {
                BT_SaveImage.HorizontalAlignment = HorizontalAlignment.Center;
                BT_OfficeHD.Visibility = Visibility.Visible;
            }


            //Standard oder letztes ProfiL laden
            if (!MyMenu.Load_Profile(1))
            {
                // Profile 1 is tried first, and profile 0 is loaded only when that fails.
                MyMenu.Load_Profile(0);
            }


            //
            //Timer starten
            //
            ControlGrid_Leave_Timer.Start();
            // Both timers start running at start-up, so the controls hide after their interval
            // unless the pointer keeps them open.
            ExpertControl_Leave_Timer.Start();

            //Shutdown Information starten
            if (MyMenu.PowerManagement)
            {
                // Power messages are turned on only when the loaded profile enables power
                // management.
                PowerMngr_Message.SetPowerMngr(true);
            }

            //
            // Check AV- Device
            //
           CheckDevices(true);


           //CCTV _ USB3
            foreach (sDevice tmp_sDevice in CB_Device_1.Items)
            {
                // The device list is read after CheckDevices; the first CCTV_USB3 entry takes the
                // USB3 path and Init_Cams is then skipped. Every item must be a sDevice or
                // the foreach cast throws.
                if (tmp_sDevice.type == eDeviceType.DT_CCTV_USB3)
                {
            //Init USBCam
                    this.Init_CCTV_USB3();

                    // Returning here means Init_Cams is not called once the USB3 path has run.
                    return;
                }
            }

            //
            //Init Cams
            //
            this.Init_Cams();
        }

        /// <summary>
        /// Sets up the first CCTV_USB3 device as the camera. It selects the device in CB_Device_1,
        /// picks a matching subtype, starts the grabber, puts an icon on the autofocus button and
        /// then disables the controls this path does not use. It is called only from Start_Vision6
        /// after such a device has been found in the list.
        /// </summary>
        private void Init_CCTV_USB3()
        {
            sDevice Cam_USB3 = null;
            foreach (sDevice tmp_sDevice in CB_Device_1.Items)
            {
                if (tmp_sDevice.type == eDeviceType.DT_CCTV_USB3)
                {
                    Cam_USB3 = tmp_sDevice;
                    break;
                }
            }

            // Selecting the device is meant to fill CB_Subtype_1, which is searched next.
            CB_Device_1.SelectedItem = Cam_USB3;

            string V4lReso = "YUY2 1920x1080 60";

            for (int i = 0; i < CB_Subtype_1.Items.Count; i++)
            {
                // The first subtype whose text contains V4lReso is chosen, and the grabber gets
                // the same index. If none matches, the subtype selection is left as it was.
                if (CB_Subtype_1.Items[i].ToString().Contains(V4lReso) && V4lReso != "")
                {
                    CB_Subtype_1.SelectedIndex = i;
                    Grabber.setSubtype(1, i);
                    break;
                }
            }

            // The control device is set up before the grabber is started.
            MyMenu.ControlDevice_Init();

            this.StartGrabber();
            //
            //AF Symbol erstellen
            ImageSourceConverter ic = new ImageSourceConverter();

            // The icon is loaded from a pack URI resource in the application assembly, and the as
            // cast leaves io null if the result is not an ImageSource.
            var io = ic.ConvertFromString("pack://application:,,,/Images/AF.png") as ImageSource;

            Image _imageSource = new Image();
            _imageSource.Stretch = System.Windows.Media.Stretch.Fill;
            _imageSource.Source = io;

            BT_AutoFocus.Content = _imageSource;
            //
            //


            usingCCTV_USB3 = true;

            // On this path the normal control grid stays hidden.
            ControlGrid.Visibility = Visibility.Hidden;

            //Menu IO
            TbI_Camera.IsEnabled = false;
            // Camera and false-colour tabs, autofocus, brightness, contrast, profile and rotation
            // controls are disabled, and grayscale is unchecked and locked.
            TbI_PsuedoColor.IsEnabled = false;
            //Control
            GB_AF_PrimFkt.IsEnabled = false;
            Sl_Helligkeit.IsEnabled = false;
            Sl_Kontrast.IsEnabled = false;
            Sl_Profiles.IsEnabled = false;
            GB_Rotation.IsEnabled = false;
            ChB_Grayscale_Available.IsChecked = false;
            ChB_Grayscale_Available.IsEnabled = false;

            //
            //Start CCTV ScrollTimer
            //
            MyCCTV_Control.Start();
        }
    }
}
