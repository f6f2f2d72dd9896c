/*
 * Declares two types nested in MainWindow: an enum of split-screen positions with fixed numeric
 * values, and a struct that holds device details and formats them as one pipe-separated line.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Runtime.ExceptionServices;

using vb = Microsoft.VisualBasic;
using Tellevio.Update;
using Tellevio.Message;

namespace Tellevio.Vision6
{
    public partial class MainWindow : System.Windows.Window, ITellevioUpdateable, ITellevioMessage
    {
        public enum e_Splitscreen_Position
        {
            Ss_Off = 0,
            Ss_Top = 1,
            Ss_Bottom = 2,
            Ss_Left = 3,
            Ss_Right = 4,
            Ss_Full = 5,
            Ss_SecFull = 6
        }

        public struct HardwareDetails
        {
            public string Description;
            public string DeviceId;
            public string Caption;
            public uint Vid;
            public uint Pid;

            /// <summary>
            /// Joins the fields in the order Description, Caption, Vid, Pid, DeviceId. X2 pads each
            /// number to at least two hex digits without cutting longer ones, so Vid 5 and Pid
            /// 0x1A2B give "…|05|1A2B|…".
            /// </summary>
            public override string ToString()
            {
                string str = Description;
                str += "|";
                str += Caption;
                str += "|";
                str += Vid.ToString("X2");
                str += "|";
                str += Pid.ToString("X2");
                str += "|";
                str += DeviceId;
                return str;
            }
        }
    }
}
