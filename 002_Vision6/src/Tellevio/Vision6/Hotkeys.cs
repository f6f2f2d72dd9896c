/*
 * Loads the user's hotkey definitions from an XML file, registers the active ones as system-wide
 * hotkeys on a window handle, and exposes them as a bindable list of HotkeysItem objects for
 * editing. Each edit comes back through PropertyChanged: changing a key or its modifiers switches
 * the hotkey off, and switching it on copies the item into the file model and registers it. If
 * that registration fails, a text block is shown for four seconds. MyHotkeys is what registration
 * reads, so an item is copied into it before it is registered, and only SaveHotkeys() writes it
 * back to disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Data;
using Tellevio.Vision6Grabber;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Tellevio.Vision6
{
    /// <summary>
    /// The hotkey ids: each is the id of its entry in Hotkeys.xml and the id it is registered
    /// under, which WM_HOTKEY hands back to MainWindow.ExcuteHotkeyFunktion.
    /// </summary>
    public enum eHotkey_ID
    {
        Focus,
        Zoom_Plus,
        Zoom_Minus,
        AutoFocus,
        ChangeCam,
        ChangeMode,
        InverseImage,
        TurnImage,
        SaveImage_Direct,
        SaveImage,
        Copy_Zwischenablage,
        Profil_1,
        Profil_2,
        Profil_3,
        SplitScreen_Off,
        SplitScreen_Top,
        SplitScreen_Bottom,
        SplitScreen_Links,
        SplitScreen_Rechts,
        SplitScreen_Voll,
        SplitScreen_SecFull,
        SplitScreen_Change_Pos,
        AuflApp,
        CloseVision
    }

    class Hotkeys
    {
        /// <summary>
        /// Deserialized contents of the hotkey file; the id of each entry is used directly as its
        /// RegisterHotKey id.
        /// </summary>
        private Vision6_Hotkeys MyHotkeys;
        private TellevioLogWirteLine WriteLine;
        public ICollectionView MyHotkeyList{ get; private set;}
        private TextBlock MyHotkeyTextBlock;
        /// <summary>
        /// Hides the failure text block four seconds after a failed activation shows it.
        /// </summary>
        private DispatcherTimer Hotkey_TextBlock_Timer;
        /// <summary>
        /// Win32 RegisterHotKey modifier flags; MOD_NOREPEAT stops repeated WM_HOTKEY messages
        /// while the combination is held down.
        /// </summary>
        const int MOD_ALT = 0x1;
        const int MOD_CONTROL = 0x2;
        const int MOD_SHIFT = 0x4;
        const int MOD_WIN = 0x8;
        const int MOD_NOREPEAT = 0x4000;
        /// <summary>
        /// Message id that Windows posts to Win_Handle when a registered combination is pressed.
        /// </summary>
        public static int WM_HOTKEY = 0x0312;
        string Filename;
        IntPtr Win_Handle;

        /// <summary>
        /// True while the constructor fills the item list, so the notifications raised by that
        /// filling do not unregister and save each hotkey. It also stays true if loading fails, and
        /// every later edit is then ignored.
        /// </summary>
        Boolean Init_HK;

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        public Hotkeys(IntPtr p_Handle, String p_Filename, TextBlock TB, TellevioLogWirteLine p_WriteLine)
        {
            this.WriteLine = p_WriteLine;
            this.Win_Handle = p_Handle;
            this.Filename = p_Filename;
            this.Init_HK = true;

            // On first run the user's file does not exist yet, so the default Hotkeys.xml from the
            // application folder is copied there and then loaded.
            if (!System.IO.File.Exists(Filename))
                System.IO.File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Hotkeys.xml", Filename);

            WriteLine("Load Hotkeys...");

            MyHotkeyTextBlock = TB;
            Hotkey_TextBlock_Timer = new DispatcherTimer();
            Hotkey_TextBlock_Timer.Tick += new EventHandler(Hotkey_TextBlock_Timer_Tick);
            Hotkey_TextBlock_Timer.Interval = new TimeSpan(0, 0, 4);

            try
            {
                System.Xml.Serialization.XmlSerializer reader =
                    new System.Xml.Serialization.XmlSerializer(typeof(Vision6_Hotkeys));
                using System.IO.Stream reads = new System.IO.FileStream(Filename, System.IO.FileMode.Open);
                MyHotkeys = (Vision6_Hotkeys)reader.Deserialize(reads);
                reads.Close();
                WriteLine("Load Hotkeys done");
            }
            catch (Exception ex)
            {
                WriteLine("Load Hotkeys failed");
                WriteLine(ex.ToString());
                // Returning here leaves MyHotkeys and MyHotkeyList null and Init_HK true.
                return;
            }

            // Registration runs before the item list exists, so the SaveHotkeys() it may call
            // writes the file model as loaded, without copying any items over it.
            this.RegisterHotkeys();

            List<HotkeysItem> colv = new List<HotkeysItem>();
            HotkeysItem HI;
            int Mod;
            foreach (Vision6_HotkeysHotkey hk in this.MyHotkeys.Hotkey)
            {
                HI = new HotkeysItem();
                // The handler is attached before the properties are set, which is why Init_HK has
                // to be true at this point.
                HI.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(PropertyChanged);
                HI.Name = hk.Name;
                HI.ID = hk.id;
                HI.Key = (System.Windows.Input.Key)hk.Key;
                HI.Activated = hk.Aktivated;
                // The stored flags include MOD_NOREPEAT, which HK_PrimKeys has no value for, so it
                // is subtracted. For example, Alt, Shift and no-repeat give 0x1 | 0x4 | 0x4000 =
                // 0x4005, leaving 0x5, which is Alt_Shift.
                Mod = CalcMod(hk.Modifier);
                if (Mod >= MOD_NOREPEAT)
                    Mod -=MOD_NOREPEAT;
                HI.Primkeys = (HK_PrimKeys)Mod;
                colv.Add(HI);
            }

            this.MyHotkeyList = CollectionViewSource.GetDefaultView(colv);
            this.Init_HK = false;
        }

        void Hotkey_TextBlock_Timer_Tick(object sender, EventArgs e)
        {
            // Fires once per shown message and then stops itself, so it does not fire again until
            // the next failure starts it.
            this.MyHotkeyTextBlock.Visibility = System.Windows.Visibility.Hidden;
            Hotkey_TextBlock_Timer.Stop();
        }
       
        /// <summary>
        /// Reacts to edits of one item after loading. A change to any property other than Activated
        /// counts as an edit of the key combination, and a change of Activated registers or
        /// unregisters the hotkey.
        /// </summary>
        public void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!this.Init_HK)
            {
                if (sender is HotkeysItem)
                {
                    HotkeysItem P_HI = (HotkeysItem)sender;
                    if (e.PropertyName != "Activated")
                    {                        
                        // Switching the item off raises an Activated notification that re-enters
                        // this handler. If the hotkey was active, that call unregisters it and
                        // copies the item before returning here, so the user has to switch it on
                        // again to register the new combination.
                        P_HI.Activated = false;
                        UnregisterHotKey(this.Win_Handle, (int)P_HI.ID);
                        // Copies into the in-memory model only; the file is written by
                        // SaveHotkeys().
                        SaveHotkeys(P_HI);
                    }
                    else
                    {
                        for (byte i = 0; i < MyHotkeys.Hotkey.Length; i++)
                            if (MyHotkeys.Hotkey[i].id == P_HI.ID)
                            {
                                if (P_HI.Activated && !MyHotkeys.Hotkey[i].Aktivated)//Activate Hotkeys
                                {
                                    // The item is copied first because RegisterHotkeys(i) reads
                                    // the key and modifiers from the file model, not from the
                                    // item, and the copy also marks the entry active.
                                    SaveHotkeys(P_HI);
                                    if (!this.RegisterHotkeys(i))//failed
                                    {
                                        // This re-enters the handler through the deactivate branch
                                        // below, which hides the text block and stops the timer.
                                        // That is why the block is shown and the timer started
                                        // only afterwards, so it stays visible for four seconds.
                                        P_HI.Activated = false;
                                        SaveHotkeys(P_HI);
                                        MyHotkeyTextBlock.Visibility = System.Windows.Visibility.Visible; 
                                        Hotkey_TextBlock_Timer.Start();
                                    }
                                }
                                // Also reached through re-entry when an edit or a failed
                                // activation switches the item off. The entry is still marked
                                // active at that point, so it is unregistered and updated here.
                                if (!P_HI.Activated && MyHotkeys.Hotkey[i].Aktivated)//Deactivate Hotkeys
                                {
                                    this.MyHotkeyTextBlock.Visibility = System.Windows.Visibility.Hidden;
                                    Hotkey_TextBlock_Timer.Stop();
                                    UnregisterHotKey(this.Win_Handle, (int)P_HI.ID);
                                    SaveHotkeys(P_HI);
                                }
                            }
                    }
                }
            }
        }
        
        /// <summary>
        /// Unregisters each hotkey still marked active in the file model when the object is
        /// finalized; nothing happens if loading failed.
        /// </summary>
        ~Hotkeys()
        {
            if (MyHotkeys != null)
                foreach (Vision6_HotkeysHotkey hk in this.MyHotkeys.Hotkey)
                    if (hk.Aktivated)
                        UnregisterHotKey(this.Win_Handle, hk.id);
        }

       

        /// <summary>
        /// ORs the Win32 flag of each listed modifier: an empty array gives 0, repeated entries
        /// change nothing, and values outside the switch are ignored. For example, MOD_CONTROL and
        /// MOD_NOREPEAT give 0x2 | 0x4000 = 0x4002.
        /// </summary>
        private int CalcMod( Modifiers[] Modifier)
        {
            int mod =0;
            foreach (Modifiers Mod in Modifier)
            {
                switch (Mod)
                {
                    case Modifiers.MOD_ALT:
                        mod = mod | MOD_ALT;
                        break;
                    case Modifiers.MOD_CONTROL:
                        mod = mod | MOD_CONTROL;
                        break;
                    case Modifiers.MOD_Shift:
                        mod = mod | MOD_SHIFT;
                        break;
                    case Modifiers.MOD_Window:
                        mod = mod | MOD_WIN;
                        break;
                    case Modifiers.MOD_NOREPEAT:
                        mod = mod | MOD_NOREPEAT;
                        break;

                }                
            }
            return mod;
        }

        /// <summary>
        /// Registers each entry marked active at load time. Any that Windows refuses are marked
        /// inactive and listed by name in one warning box, and the file is rewritten so they stay
        /// off on the next start.
        /// </summary>
        private void RegisterHotkeys()
        {
            WriteLine("Register Hotkeys ...");

            System.Collections.Generic.List<Vision6_HotkeysHotkey> fails = new System.Collections.Generic.List<Vision6_HotkeysHotkey>();
           
            for (byte i = 0; i < MyHotkeys.Hotkey.Length; i++)
            {
                if (MyHotkeys.Hotkey[i].Aktivated)
                {
                    if (!this.RegisterHotkeys(i))
                    {
                        MyHotkeys.Hotkey[i].Aktivated = false;
                        fails.Add(MyHotkeys.Hotkey[i]);
                    }
                }
            }

            if (fails.Count > 0)
            {
                String s = "";
                foreach (Vision6_HotkeysHotkey hk in fails)
                {
                    s = s + hk.Name + "\n";
                }
                System.Windows.MessageBox.Show("Die folgenden Hotkeys konnten nicht aktiviert werden.\n" + s + "\nDie Hotkeys wurden deaktiviert.", "Warnung", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                this.SaveHotkeys();
            }
            WriteLine("Register Hotkeys done");
        }


        /// <summary>
        /// Registers one file-model entry under its own id. The stored key is a WPF Key value, so
        /// it is converted to a Win32 virtual key first, and a refusal returns false after logging
        /// the Win32 error code.
        /// </summary>
        private bool RegisterHotkeys(byte index)
        {
            if (!RegisterHotKey(this.Win_Handle, MyHotkeys.Hotkey[index].id, this.CalcMod(MyHotkeys.Hotkey[index].Modifier), KeyInterop.VirtualKeyFromKey((System.Windows.Input.Key)MyHotkeys.Hotkey[index].Key)))
            {
                int error = Marshal.GetLastWin32Error();
                WriteLine("Failed to Register Hotkey " + MyHotkeys.Hotkey[index].Name + " Fehler: " + error.ToString() );              
                return false;
            }
            return true;
        }

       

        /// <summary>
        /// Copies one item into the file-model entry with the same id, turning its Primkeys value
        /// back into a modifier list; if no entry has that id, nothing changes.
        /// </summary>
        private void SaveHotkeys(HotkeysItem HKI)
        {
            Modifiers[] Md;
            foreach (Vision6_HotkeysHotkey hk in this.MyHotkeys.Hotkey)
                if (HKI.ID == hk.id)
                {
                    hk.Name = HKI.Name;
                    hk.Key = (byte)HKI.Key;
                    // Stays as this one-element default if Primkeys matches none of the cases
                    // below.
                    Md = new Modifiers[1];
                    // Zoom_Plus and Zoom_Minus are stored without MOD_NOREPEAT, so holding their
                    // keys keeps producing WM_HOTKEY messages; every other hotkey gets
                    // MOD_NOREPEAT added as the last modifier.
                    if (HKI.ID == (uint)eHotkey_ID.Zoom_Plus || HKI.ID == (uint)eHotkey_ID.Zoom_Minus)
                        switch (HKI.Primkeys)
                        {
                            case HK_PrimKeys.Alt:
                                Md = new Modifiers[1];
                                Md[0] = Modifiers.MOD_ALT;
                                break;
                            case HK_PrimKeys.Alt_Shift:
                                Md = new Modifiers[2];
                                Md[0] = Modifiers.MOD_ALT;
                                Md[1] = Modifiers.MOD_Shift;
                                break;
                            case HK_PrimKeys.Alt_Strg:
                                Md = new Modifiers[2];
                                Md[0] = Modifiers.MOD_ALT;
                                Md[1] = Modifiers.MOD_CONTROL;
                                break;
                            case HK_PrimKeys.Alt_Win:
                                Md = new Modifiers[2];
                                Md[0] = Modifiers.MOD_ALT;
                                Md[1] = Modifiers.MOD_Window;
                                break;
                            case HK_PrimKeys.Shift:
                                Md = new Modifiers[1];
                                Md[0] = Modifiers.MOD_Shift;
                                break;
                            case HK_PrimKeys.Strg:
                                Md = new Modifiers[1];
                                Md[0] = Modifiers.MOD_CONTROL;
                                break;
                            case HK_PrimKeys.Strg_Shift:
                                Md = new Modifiers[2];
                                Md[0] = Modifiers.MOD_CONTROL;
                                Md[1] = Modifiers.MOD_Shift;
                                break;
                            case HK_PrimKeys.Strg_Win:
                                Md = new Modifiers[2];
                                Md[0] = Modifiers.MOD_CONTROL;
                                Md[1] = Modifiers.MOD_Window;
                                break;
                            case HK_PrimKeys.Win:
                                Md = new Modifiers[1];
                                Md[0] = Modifiers.MOD_Window;
                                break;
                            case HK_PrimKeys.Win_Shift:
                                Md = new Modifiers[2];
                                Md[0] = Modifiers.MOD_Window;
                                Md[1] = Modifiers.MOD_Shift;
                                break;
                        }
                    else
                    {
                        switch (HKI.Primkeys)
                        {
                            case HK_PrimKeys.Alt:
                                Md = new Modifiers[2];
                                Md[0] = Modifiers.MOD_ALT;
                                Md[1] = Modifiers.MOD_NOREPEAT;
                                break;
                            case HK_PrimKeys.Alt_Shift:
                                Md = new Modifiers[3];
                                Md[0] = Modifiers.MOD_ALT;
                                Md[1] = Modifiers.MOD_Shift;
                                Md[2] = Modifiers.MOD_NOREPEAT;
                                break;
                            case HK_PrimKeys.Alt_Strg:
                                Md = new Modifiers[3];
                                Md[0] = Modifiers.MOD_ALT;
                                Md[1] = Modifiers.MOD_CONTROL;
                                Md[2] = Modifiers.MOD_NOREPEAT;
                                break;
                            case HK_PrimKeys.Alt_Win:
                                Md = new Modifiers[3];
                                Md[0] = Modifiers.MOD_ALT;
                                Md[1] = Modifiers.MOD_Window;
                                Md[2] = Modifiers.MOD_NOREPEAT;
                                break;
                            case HK_PrimKeys.Shift:
                                Md = new Modifiers[2];
                                Md[0] = Modifiers.MOD_Shift;
                                Md[1] = Modifiers.MOD_NOREPEAT;
                                break;
                            case HK_PrimKeys.Strg:
                                Md = new Modifiers[2];
                                Md[0] = Modifiers.MOD_CONTROL;
                                Md[1] = Modifiers.MOD_NOREPEAT;
                                break;
                            case HK_PrimKeys.Strg_Shift:
                                Md = new Modifiers[3];
                                Md[0] = Modifiers.MOD_CONTROL;
                                Md[1] = Modifiers.MOD_Shift;
                                Md[2] = Modifiers.MOD_NOREPEAT;
                                break;
                            case HK_PrimKeys.Strg_Win:
                                Md = new Modifiers[3];
                                Md[0] = Modifiers.MOD_CONTROL;
                                Md[1] = Modifiers.MOD_Window;
                                Md[2] = Modifiers.MOD_NOREPEAT;
                                break;
                            case HK_PrimKeys.Win:
                                Md = new Modifiers[2];
                                Md[0] = Modifiers.MOD_Window;
                                Md[1] = Modifiers.MOD_NOREPEAT;
                                break;
                            case HK_PrimKeys.Win_Shift:
                                Md = new Modifiers[3];
                                Md[0] = Modifiers.MOD_Window;
                                Md[1] = Modifiers.MOD_Shift;
                                Md[2] = Modifiers.MOD_NOREPEAT;
                                break;
                        }
                    }
                    // For example, Strg_Shift on the SaveImage entry is stored as MOD_CONTROL,
                    // MOD_Shift and MOD_NOREPEAT, which CalcMod later turns into 0x4006.
                    hk.Modifier = Md;
                    hk.Aktivated = HKI.Activated;
                }
        }

        /// <summary>
        /// Copies every item back into the file model when the list exists, then serializes the
        /// whole model to the user's file. A failure is only logged, and the in-memory model keeps
        /// the copied values.
        /// </summary>
        public void SaveHotkeys()
        {
            WriteLine("Save Hotkeys ...");
            if (this.MyHotkeyList != null)
            {
                foreach (HotkeysItem hki in this.MyHotkeyList.SourceCollection)
                    SaveHotkeys(hki);
            }
            try
            {
                System.Xml.Serialization.XmlSerializer writer = new System.Xml.Serialization.XmlSerializer(typeof(Vision6_Hotkeys));
                // Creates or overwrites the file, so the serialized model replaces its whole
                // content.
                System.IO.TextWriter Filestream = new System.IO.StreamWriter(Filename);
                writer.Serialize(Filestream, this.MyHotkeys);
                Filestream.Close();
                WriteLine("Save Hotkeys done.");
            }
            catch (Exception ex)
            {
                WriteLine("Save Hotkeys failed");
                WriteLine(ex.ToString());
            }
        }
    }
}
