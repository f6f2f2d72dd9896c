// Stand-in for the capture devices that the grabber's native part enumerates (Media Foundation video sources):
// IMFActivate, IMFMediaBuffer, _GUID and the device list read from capture-devices.txt (format in its header).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Devices, formats and activation objects come from a text file and process memory rather than
/// Media Foundation's enumeration; IMFActivate and IMFMediaBuffer, which are COM interfaces in
/// Media Foundation, are plain structs here.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct _GUID
{
    public uint Data1;
    public ushort Data2;
    public ushort Data3;
    public fixed byte Data4[8];
}

// A capture device as the enumeration hands it out; Index is its line among the listed devices.
[StructLayout(LayoutKind.Sequential)]
public struct IMFActivate
{
    public int Index;
}

// One frame as the capture source hands it to the frame callback.
[StructLayout(LayoutKind.Sequential)]
public unsafe struct IMFMediaBuffer
{
    public byte* Data;
    public int Length;
    public int Width;
    public int Height;
}

public class CaptureFormat
{
    public string FourCC;
    public int Width, Height, Fps;
    public Guid Subtype => new Guid(FourCC[0] | FourCC[1] << 8 | FourCC[2] << 16 | FourCC[3] << 24, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
    public override string ToString() => FourCC + " " + Width + "x" + Height + " " + Fps + " fps";
}

public class CaptureDevice
{
    public int Index;
    public string Name;
    public uint VID, PID;
    public List<CaptureFormat> Formats = new List<CaptureFormat>();
    public string DeviceID => string.Format("USB\\VID_{0:X4}&PID_{1:X4}\\{2}", VID, PID, Index);
    public string SymbolicLink => string.Format("\\\\?\\usb#vid_{0:x4}&pid_{1:x4}#{2}#{{e5323777-f976-4f5b-9b55-b94699c46e44}}", VID, PID, Index);

    static List<CaptureDevice> list;
    static readonly List<IntPtr> activates = new List<IntPtr>();

    // The devices listed in capture-devices.txt beside this assembly.
    public static List<CaptureDevice> All
    {
        get
        {
            lock (activates)
            {
                if (list == null)
                {
                    list = new List<CaptureDevice>();
                    string file = Path.Combine(Path.GetDirectoryName(typeof(CaptureDevice).Assembly.Location), "capture-devices.txt");
                    foreach (string line in File.ReadAllLines(file))
                    {
                        if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                        string[] f = line.Split(';');
                        var d = new CaptureDevice { Index = list.Count, Name = f[0].Trim(),
                            VID = uint.Parse(f[1].Trim(), NumberStyles.HexNumber), PID = uint.Parse(f[2].Trim(), NumberStyles.HexNumber) };
                        foreach (string fmt in f[3].Split(','))
                        {
                            string[] p = fmt.Trim().Split(' ', 'x', '@');
                            d.Formats.Add(new CaptureFormat { FourCC = p[0], Width = int.Parse(p[1]), Height = int.Parse(p[2]), Fps = int.Parse(p[3]) });
                        }
                        list.Add(d);
                    }
                }
                return list;
            }
        }
    }

    public static unsafe IMFActivate* Activate(int index)
    {
        lock (activates)
        {
            while (activates.Count <= index)
            {
                // Each activation object is unmanaged memory with no reference count, unlike Media
                // Foundation's COM objects, and it is never freed here.
                IMFActivate* a = (IMFActivate*)Marshal.AllocHGlobal(sizeof(IMFActivate));
                a->Index = activates.Count;
                activates.Add((IntPtr)a);
            }
            return (IMFActivate*)activates[index];
        }
    }

    public static unsafe CaptureDevice Of(IMFActivate* a) => a == null || a->Index < 0 || a->Index >= All.Count ? null : All[a->Index];
}
