using System;
using Tellevio;
using Tellevio.Vision6Grabber;

// Starts the grabber as the WPF program does: a live TellevioLog in Documents/Tellevio/Vision6/, a Grabber with that log
// and the licence given as the first argument (none by default), then prints what the licence gate answers.
var log = new TellevioLog("/Tellevio/Vision6/", true);
log.Add("Example " + DateTime.Now.ToString("d.MMM yyyy HH:mm:ss"));
var grabber = new Grabber(args.Length > 0 ? args[0] : "", log.Add, null);
log.Add("Licence accepted: " + grabber.CheckLicence());
Console.WriteLine("Licence accepted: " + grabber.CheckLicence());
Console.WriteLine("Log: " + Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Tellevio/Vision6/log0.txt");
