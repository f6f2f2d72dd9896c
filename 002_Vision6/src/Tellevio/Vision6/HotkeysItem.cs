using System.Windows.Input;
using System;
using System.ComponentModel;

namespace Tellevio.Vision6
{
    /// <summary>
    /// One editable hotkey row. Primkeys, Key and Activated notify only on a real change. Name and
    /// ID notify on every assignment, even when the value is the same.
    /// </summary>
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
                    NotifyPropertyChanged("PrimKeys");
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

        public Boolean Activated
        {
            get { return _Activated; }
            set
            {
                if (_Activated != value)
                {
                    _Activated = value;
                    // Hotkeys handles "Activated" apart from every other property name, so this
                    // string must not change.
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
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
