using System;
using System.Threading;
using System.Windows;

namespace Tellevio.Vision6
{
    /// <summary>
    /// The start: a log under Documents\Tellevio\Vision6\, the window that logs into it, its
    /// run, and after it closes the wait the window asks for and the log written out.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            TellevioLog Log = new TellevioLog("\\Tellevio\\Vision6\\", false);
            App Vision6 = new App();
            MainWindow Window = new MainWindow(Log.Add);
            // "\log" on the command line shows the log tab (InitVision6Window) and logs every input.
            foreach (string cmdLine in Environment.GetCommandLineArgs())
                if (string.Compare(cmdLine.ToLower(), "\\log") == 0)
                    Window.LogAllInput = true;
            Window.InitVision6Window();
            Vision6.Run(Window);
            // An active control unit (or a CCU3_2) still shuts down after the grabber is closed;
            // the process stays until it has done so, so a new start finds it free.
            if (Window.waitafterclose)
                Thread.Sleep(3000);
            Log.WriteAll(false);
        }
    }
}
