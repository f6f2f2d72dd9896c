// Stand-in for LogicNP.ShellObjects (a commercial Windows shell component): ShellPopup and
// ShellAppBarWPF with DockingEdges, only the members Vision6 calls. The application bar moves and
// sizes its host window to an edge of the docking screen's working area; reserving that space
// from the Windows shell is the shell's part and is not rebuilt.
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;

namespace LogicNP.ShellObjects
{
    public enum DockingEdges
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// A shell popup; Vision6 only hands it its licence text, which it keeps.
    /// </summary>
    public class ShellPopup
    {
        public string TextString { get; set; }
    }

    /// <summary>
    /// Docks HostWindow to DockingEdge of DockingScreen (the primary screen when none is set).
    /// The window keeps its height at the top and bottom edges and its width at the left and
    /// right edges, and spans the working area the other way. None leaves the window where it is.
    /// </summary>
    public class ShellAppBarWPF
    {
        private Window hostWindow;
        private DockingEdges dockingEdge = DockingEdges.None;
        private Screen dockingScreen;

        public Window HostWindow
        {
            get { return hostWindow; }
            set { hostWindow = value; Dock(); }
        }

        public DockingEdges DockingEdge
        {
            get { return dockingEdge; }
            set { dockingEdge = value; Dock(); }
        }

        public Screen DockingScreen
        {
            get { return dockingScreen; }
            set { dockingScreen = value; Dock(); }
        }

        private void Dock()
        {
            if (hostWindow == null || dockingEdge == DockingEdges.None)
                return;

            // The working area is in device pixels, the window's bounds in device independent units.
            System.Drawing.Rectangle area = (dockingScreen ?? Screen.PrimaryScreen).WorkingArea;
            PresentationSource source = PresentationSource.FromVisual(hostWindow);
            Matrix toWindow = source != null && source.CompositionTarget != null ? source.CompositionTarget.TransformFromDevice : Matrix.Identity;
            Point topLeft = toWindow.Transform(new Point(area.Left, area.Top));
            Point bottomRight = toWindow.Transform(new Point(area.Right, area.Bottom));

            switch (dockingEdge)
            {
                case DockingEdges.Top:
                case DockingEdges.Bottom:
                    hostWindow.Left = topLeft.X;
                    hostWindow.Width = bottomRight.X - topLeft.X;
                    hostWindow.Top = dockingEdge == DockingEdges.Top ? topLeft.Y : bottomRight.Y - Size(hostWindow.Height, hostWindow.ActualHeight);
                    break;
                case DockingEdges.Left:
                case DockingEdges.Right:
                    hostWindow.Top = topLeft.Y;
                    hostWindow.Height = bottomRight.Y - topLeft.Y;
                    hostWindow.Left = dockingEdge == DockingEdges.Left ? topLeft.X : bottomRight.X - Size(hostWindow.Width, hostWindow.ActualWidth);
                    break;
            }
        }

        // A window whose size was never set has NaN there; its laid out size stands in.
        private static double Size(double set, double actual)
        {
            return double.IsNaN(set) ? actual : set;
        }
    }
}
