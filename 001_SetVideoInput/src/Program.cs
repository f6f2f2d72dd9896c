/*
 * Sets a DWORD named VideoInput to 3 for one USB device under two device class keys in
 * HKEY_LOCAL_MACHINE, then starts Vision6.exe from the program's own folder. Main scans each class
 * key's numbered subkeys, matches MatchingDeviceId exactly against one device ID and writes into
 * that subkey's settings\CommonProperties. The two passes are identical and separately guarded, so
 * a failure in the first does not stop the second.
 */
using System;
using Microsoft.Win32;
using System.Threading; 

namespace SetVideoInput
{
    class Program
    {
        static void Main(string[] args)
        {
            Thread.Sleep(2500);
            try
            {
                Console.WriteLine("SetVideoInputs...");
                   
                Console.WriteLine("For Audio-,Video- & Gamecontroller...");
                RegistryKey BaseRegistryKey;
                try 
                {
                    BaseRegistryKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{4D36E96C-E325-11CE-BFC1-08002BE10318}");
                    // Subkeys are opened by index formatted as four digits, so i = 7 opens "0007";
                    // the loop covers indices 0 through SubKeyCount - 2, e.g. 0000 to 0003 when
                    // the class key has five subkeys.
                    for (int i = 0; i <= BaseRegistryKey.SubKeyCount - 2; i++)
                    {
                        // A subkey that is absent or lacks MatchingDeviceId yields null, so the
                        // dereference throws; this catch prints it and the loop moves on to the
                        // next index.
                        try
                        {
                            using (RegistryKey DeviceKey = BaseRegistryKey.OpenSubKey(i.ToString("0000")))
                            {
                                // The comparison is case-sensitive, so the stored ID must match
                                // this casing exactly.
                                if (string.Compare(DeviceKey.GetValue("MatchingDeviceId").ToString(), "usb\\vid_eb1a&pid_2820") == 0)
                                {
                                    Console.WriteLine("Device: " + i.ToString());
                                    // Opened writable; a missing settings key or denied write
                                    // access throws here and is caught per device.
                                    using (RegistryKey CommonPropertiesKey = DeviceKey.OpenSubKey(@"settings\CommonProperties", true))
                                    {
                                        //write value
                                        CommonPropertiesKey.SetValue("VideoInput", 3, RegistryValueKind.DWord);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.Write(ex.ToString());
                            Console.WriteLine();
                        }
                    }
                    BaseRegistryKey.Close();
                }
                catch (Exception ex)
                {
                    // If the class key cannot be opened, SubKeyCount throws and this whole pass is
                    // skipped, but the second pass still runs.
                    Console.Write(ex.ToString());
                    Console.WriteLine();
                }

                Console.WriteLine("For Bildverarbeitungsgeräte...");
                try
                {
                    BaseRegistryKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}");
                    // Same scan and write as the first pass, applied to the second class key.
                    for (int i = 0; i <= BaseRegistryKey.SubKeyCount - 2; i++)
                    {
                        try
                        {
                            using (RegistryKey DeviceKey = BaseRegistryKey.OpenSubKey(i.ToString("0000")))
                            {
                                if (string.Compare(DeviceKey.GetValue("MatchingDeviceId").ToString(), "usb\\vid_eb1a&pid_2820") == 0)
                                {
                                    Console.WriteLine("Device: " + i.ToString());
                                    using (RegistryKey CommonPropertiesKey = DeviceKey.OpenSubKey(@"settings\CommonProperties", true))
                                    {
                                        //write value
                                        CommonPropertiesKey.SetValue("VideoInput", 3, RegistryValueKind.DWord);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.Write(ex.ToString());
                            Console.WriteLine();
                        }
                    }
                    BaseRegistryKey.Close();
                }
                catch (Exception ex)
                {
                    Console.Write(ex.ToString());
                    Console.WriteLine();
                }


                Console.WriteLine("done.");
            }
            catch (Exception ex)
            {
                // Reaching this handler skips the launch below; ReadLine holds the console open
                // until Enter is pressed.
                Console.WriteLine("Global exeption");
                Console.Write(ex.ToString());
                Console.Write(ex.Message);
                Console.WriteLine();
                Console.ReadLine();
                return;
            }

            //Restart Vision6.exe
            Thread.Sleep(2500);
            try
            {
                // A launch failure is only printed; registry values already written stay in place.
                System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + @"\Vision6.exe");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to Restart Vision6...");
                Console.Write(ex.Message);
                Console.WriteLine();
            }
        }
    }
}
