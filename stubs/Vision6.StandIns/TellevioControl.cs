// Stand-in for Tellevio.Control, the Tellevio USB keypad with LEDs; only the members Vision6
// calls. A device, so a plain stand-in: there is no keypad here, so no key is ever reported, and
// there are no LEDs to set.
using System;

namespace Tellevio.Control
{
    public enum eApp
    {
        Vision6
    }

    public enum eLED
    {
        LEDon,
        AutoFocusOn_Trigger,
        NoLED
    }

    public enum e_TellevioKey
    {
        Key_Plus_Down,
        Key_Minus_Down,
        Key_Plus_Minus_Up,
        Key_Rotate,
        Key_Menu,
        Key_SaveImage,
        Key_AutoFocus,
        Key_Modus,
        Key_Camera,
        Key_Invers
    }

    public delegate void KeyPressedEventHandler(e_TellevioKey Key);

    public class TellevioUSB : IDisposable
    {
#pragma warning disable 67 // no keypad, no key
        public event KeyPressedEventHandler KeyPressed;
#pragma warning restore 67

        public TellevioUSB(eApp application, eLED led)
        {
        }

        public void setLEDStatus(eLED led)
        {
        }

        public void Dispose()
        {
        }
    }
}
