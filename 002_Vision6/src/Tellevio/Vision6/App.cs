using System;
using System.Windows;

namespace Tellevio.Vision6
{
    /// <summary>
    /// The start: a log under Documents\Tellevio\Vision6\ whose Add is the window's log, the
    /// window, its run; after it closes the wait it asks for, then the log is written out.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            TellevioLog Log = new TellevioLog("\\Tellevio\\Vision6\\", false);
            App app = new App();
            // Ends on Shutdown below, so the wait window can still follow the main window.
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            MainWindow Window = new MainWindow(Log.Add);
            // "\log" shows the log tab (InitVision6Window) and logs every input as well.
            foreach (string cmdLine in Environment.GetCommandLineArgs())
                if (string.Compare(cmdLine.ToLower(), "\\log") == 0)
                    Window.LogAllInput = true;
            Window.InitVision6Window();
            Window.Closed += delegate
            {
                // Close_Vision6 sets waitafterclose while a control unit still shuts down: the
                // splash counts its time down before the program ends, so a new start finds the
                // unit free.
                if (Window.waitafterclose)
                {
                    splash Wait = new splash();
                    Wait.Closed += delegate { app.Shutdown(); };
                    Wait.Show();
                }
                else
                    app.Shutdown();
            };
            app.Run(Window);
            Log.WriteAll(false);
        }
    }
}
