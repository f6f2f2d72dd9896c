// Stand-in for the FTDI D2XX driver module (Module1.FT_*): a plain device that carries its UART to serial devices.
// The devices listed are the descriptions in FTDI_DEVICES (';' between them), none when unset. A description may name
// the serial device(s) behind its UART: "CCU IV=/dev/pts/3,/dev/pts/4;CCTV Commander=/dev/pts/5". With two, the CBUS
// pins set last (FT_SetBitMode) choose camera 1's (0xF9) or camera 2's (0xFD, pin 2 high) port; without one, what is
// written goes nowhere and nothing comes back.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;

public static unsafe class Module1
{
    public const uint FT_OK = 0, FT_INVALID_HANDLE = 1, FT_DEVICE_NOT_FOUND = 2;
    public const uint FT_OPEN_BY_DESCRIPTION = 2, FT_LIST_BY_INDEX = 0x40000000, FT_LIST_NUMBER_ONLY = 0x80000000;

    static string[] Devices => (Environment.GetEnvironmentVariable("FTDI_DEVICES") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

    static string Description(string device) => device.Split('=')[0];

    class Device
    {
        public SerialPort[] Ports;
        public byte Pins;                   // the CBUS pins as set last

        // The serial device the UART is routed to, null when it names none
        public SerialPort Port => Ports.Length == 0 ? null : Ports[(Ports.Length > 1 && (Pins & 0x04) != 0) ? 1 : 0];
    }

    // The open devices; a handle is its index + 1.
    static readonly List<Device> Opened = new List<Device>();

    public static void* ftHandle;

    static Device Get(void* handle)
    {
        int i = (int)(long)handle - 1;
        lock (Opened) return (i >= 0 && i < Opened.Count) ? Opened[i] : null;
    }

    public static uint FT_SetBitMode(void* handle, byte mask, byte mode)
    {
        Device d = Get(handle);
        if (d == null) return FT_INVALID_HANDLE;
        d.Pins = mask;
        return FT_OK;
    }

    public static uint FT_Close(void* handle)
    {
        Device d = Get(handle);
        if (d == null) return FT_INVALID_HANDLE;
        foreach (SerialPort p in d.Ports) p.Close();
        lock (Opened) Opened[(int)(long)handle - 1] = null;
        return FT_OK;
    }

    // FT_LIST_NUMBER_ONLY: *(uint*)arg1 = count; FT_LIST_BY_INDEX | FT_OPEN_BY_DESCRIPTION: description of device (int)arg1 into arg2
    public static uint FT_ListDevices(void* arg1, void* arg2, uint flags)
    {
        string[] devices = Devices;
        if ((flags & FT_LIST_NUMBER_ONLY) != 0)
        {
            *(uint*)arg1 = (uint)devices.Length;
            return FT_OK;
        }
        int index = (int)(long)arg1;
        if ((flags & FT_LIST_BY_INDEX) == 0 || index < 0 || index >= devices.Length) return FT_DEVICE_NOT_FOUND;
        byte[] text = System.Text.Encoding.ASCII.GetBytes(Description(devices[index]) + "\0");
        Marshal.Copy(text, 0, (IntPtr)arg2, text.Length);
        return FT_OK;
    }

    public static uint FT_Open(int index, void** handle)
    {
        string[] devices = Devices;
        if (index < 0 || index >= devices.Length) return FT_DEVICE_NOT_FOUND;
        string[] paths = devices[index].Contains("=") ? devices[index].Split('=')[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
        SerialPort[] ports = new SerialPort[paths.Length];
        for (int i = 0; i < paths.Length; i++)
        {
            ports[i] = new SerialPort(paths[i].Trim());
            ports[i].Open();
        }
        lock (Opened)
        {
            Opened.Add(new Device { Ports = ports });
            *handle = (void*)Opened.Count;
        }
        return FT_OK;
    }

    public static uint FT_OpenEx(void* arg1, uint flags, void** handle)
    {
        return FT_Open(Array.FindIndex(Devices, d => Description(d) == Marshal.PtrToStringAnsi((IntPtr)arg1)), handle);
    }

    public static uint FT_SetBaudRate(void* handle, uint baud)
    {
        Device d = Get(handle);
        if (d == null) return FT_INVALID_HANDLE;
        foreach (SerialPort p in d.Ports) p.BaudRate = (int)baud;
        return FT_OK;
    }

    // wordLength 7/8; stopBits 0 = one, 2 = two; parity 0 none, 1 odd, 2 even, 3 mark, 4 space (as SerialPort's Parity)
    public static uint FT_SetDataCharacteristics(void* handle, byte wordLength, byte stopBits, byte parity)
    {
        Device d = Get(handle);
        if (d == null) return FT_INVALID_HANDLE;
        foreach (SerialPort p in d.Ports)
        {
            p.DataBits = wordLength;
            p.StopBits = stopBits == 0 ? StopBits.One : StopBits.Two;
            p.Parity = (Parity)parity;
        }
        return FT_OK;
    }

    public static uint FT_SetTimeouts(void* handle, uint read, uint write)
    {
        Device d = Get(handle);
        if (d == null) return FT_INVALID_HANDLE;
        foreach (SerialPort p in d.Ports)
        {
            p.ReadTimeout = (int)read;
            p.WriteTimeout = (int)write;
        }
        return FT_OK;
    }

    // mask 1: receive buffer, 2: transmit buffer
    public static uint FT_Purge(void* handle, uint mask)
    {
        Device d = Get(handle);
        if (d == null) return FT_INVALID_HANDLE;
        foreach (SerialPort p in d.Ports)
        {
            if ((mask & 1) != 0) p.DiscardInBuffer();
            if ((mask & 2) != 0) p.DiscardOutBuffer();
        }
        return FT_OK;
    }

    public static uint FT_Write(void* handle, void* buffer, uint count, uint* written)
    {
        Device d = Get(handle);
        if (d == null) return FT_INVALID_HANDLE;
        byte[] data = new byte[count];
        Marshal.Copy((IntPtr)buffer, data, 0, (int)count);
        d.Port?.Write(data, 0, data.Length);
        *written = count;
        return FT_OK;
    }

    public static uint FT_GetQueueStatus(void* handle, uint* rxBytes)
    {
        Device d = Get(handle);
        if (d == null) return FT_INVALID_HANDLE;
        SerialPort port = d.Port;
        *rxBytes = port == null ? 0 : (uint)port.BytesToRead;
        return FT_OK;
    }

    public static uint FT_Read(void* handle, void* buffer, uint count, uint* returned)
    {
        Device d = Get(handle);
        if (d == null) return FT_INVALID_HANDLE;
        SerialPort port = d.Port;
        byte[] data = new byte[count];
        int n = (port == null || count == 0) ? 0 : port.Read(data, 0, (int)count);
        Marshal.Copy(data, 0, (IntPtr)buffer, n);
        *returned = (uint)n;
        return FT_OK;
    }

    public static void Sleep(int ms)
    {
        System.Threading.Thread.Sleep(ms);
    }
}
