// Stand-in for Tellevio.Update, the updater that fetches newer setups from the maker's update
// server; only the members Vision6 calls. The server can't be had: the update folder is a setting
// on this machine (ApplicationUpdatePath). A setup there is a file <ApplicationName>*<version>.exe
// or .msi, e.g. Vision6_Setup_6.2.0.0.exe; the newest one above the program's version is started.
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Tellevio.Message;

namespace Tellevio.Update
{
    public delegate void Delegate_AppClose();
    public delegate void Delegate_IsUpdateAvailable();

    /// <summary>
    /// What the program to be updated offers the updater.
    /// </summary>
    public interface ITellevioUpdateable
    {
        System.Reflection.Assembly ApplicationAssembly { get; }
        System.Drawing.Icon ApplicationIcon { get; }
        byte ApplicationId { get; }
        string ApplicationName { get; }
        string ApplicationUpdatePath { get; }
        Delegate_AppClose ApplicationClose { get; }
        Delegate_IsUpdateAvailable IsUpdateAvailable { get; }
        Delegate_MessageCallback ApplicationMessageCallback { get; }
        System.Windows.Window ApplicationWPF { get; }
        System.Windows.Forms.Form ApplicationForm { get; }
        string TargateApplicationName { get; }
    }

    public class TellevioUpdater
    {
        private readonly ITellevioUpdateable application;

        public TellevioUpdater(ITellevioUpdateable application)
        {
            this.application = application;
        }

        /// <summary>
        /// Looks for a newer setup in the update folder and says through the program's message
        /// callback whether there is one. If there is, it calls IsUpdateAvailable, closes the
        /// program through ApplicationClose and then starts the setup.
        /// </summary>
        public void DoUpdate()
        {
            Version current = Full(application.ApplicationAssembly.GetName().Version);
            Version newest = current;
            string setup = null;
            string folder = application.ApplicationUpdatePath;

            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, application.ApplicationName + "*"))
                {
                    string extension = Path.GetExtension(file).ToLowerInvariant();
                    Match match = Regex.Match(Path.GetFileNameWithoutExtension(file), @"\d+(\.\d+){1,3}$");
                    Version version;
                    if ((extension == ".exe" || extension == ".msi") && match.Success && Version.TryParse(match.Value, out version) && Full(version) > newest)
                    {
                        newest = Full(version);
                        setup = file;
                    }
                }
            }

            if (setup == null)
            {
                application.ApplicationMessageCallback("Update: no version newer than " + current + " in " + folder);
                return;
            }
            application.ApplicationMessageCallback("Update: version " + newest + " found, " + setup);
            application.IsUpdateAvailable();
            application.ApplicationClose();
            Process.Start(setup);
        }

        // 6.2 and 6.2.0.0 are the same version.
        private static Version Full(Version v)
        {
            return new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
        }
    }
}
