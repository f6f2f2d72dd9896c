/*
 * Holds one editable hotkey row for the settings list and reports each change through
 * PropertyChanged, which Hotkeys listens to. Primkeys, Key and Activated notify only when the
 * value really changes, while Name and ID notify on every assignment.
 */
using System.Windows.Input;
using System;
using System.ComponentModel;

namespace Tellevio.Vision6
{
    /// <summary>
    /// The modifier combinations a hotkey can have: each value is the sum of the Win32
    /// RegisterHotKey flags (Alt 0x1, Strg 0x2, Shift 0x4, Win 0x8), as Hotkeys casts it.
    /// </summary>
    public enum HK_PrimKeys
    {
        Alt = 0x1,
        Strg = 0x2,
        Alt_Strg = 0x3,
        Shift = 0x4,
        Alt_Shift = 0x5,
        Strg_Shift = 0x6,
        Win = 0x8,
        Alt_Win = 0x9,
        Strg_Win = 0xA,
        Win_Shift = 0xC
    }

    public class HotkeysItem : INotifyPropertyChanged
    {
        private uint _ID;
        private string _Name;
        private HK_PrimKeys _PrimKeys;
        private Key _Key;
        private bool _Activated;


        public string Name
        {
            get { return _Name; }
            // Notifies even when the name is set to the same value, and after loading Hotkeys
            // treats any such notification as an edit that switches the hotkey off.
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        public HK_PrimKeys Primkeys
        {
            get { return _PrimKeys; }
            set
            {
                if (_PrimKeys != value)
                {
                    _PrimKeys = value;
                    NotifyPropertyChanged("Primkeys");
                }
            }
        }

        public Key Key
        {
            get { return _Key; }
            set
            {
                if (_Key != value)
                {
                    _Key = value;
                    NotifyPropertyChanged("Key");
                }
            }
        }

        /// <summary>
        /// Hotkeys sets Activated from inside its own handler. Without this equality check, each of
        /// those assignments would notify and re-enter the handler even when nothing changed.
        /// </summary>
        public Boolean Activated
        {
            get { return _Activated; }
            set
            {
                if (_Activated != value)
                {
                    _Activated = value;
                    NotifyPropertyChanged("Activated");
                }
            }
        }

        public uint ID
        {
            get { return _ID; }
            set { _ID = value; NotifyPropertyChanged("ID"); }
        }



        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event synchronously, so any handler such as Hotkeys.PropertyChanged runs
        /// before the property setter returns.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
