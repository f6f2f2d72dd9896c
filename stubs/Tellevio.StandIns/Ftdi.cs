// Stand-in for the FTDI D2XX driver module (Module1.FT_*): a plain device whose handle keeps the CBUS bit mode it is set to.
// The devices listed are the descriptions in FTDI_DEVICES (';' between them), none when unset; nothing answers on their UART.
using System;
using System.Runtime.InteropServices;

public static unsafe class Module1
{
    public const uint FT_OK = 0, FT_INVALID_HANDLE = 1, FT_DEVICE_NOT_FOUND = 2;
    public const uint FT_OPEN_BY_DESCRIPTION = 2, FT_LIST_BY_INDEX = 0x40000000, FT_LIST_NUMBER_ONLY = 0x80000000;

    static readonly string[] Devices = (Environment.GetEnvironmentVariable("FTDI_DEVICES") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

    [StructLayout(LayoutKind.Sequential)]
    public struct Device
    {
        public byte Mask;
        public byte Mode;
        public int Open;
        public uint BaudRate;
        public byte WordLength, StopBits, Parity;
        public uint Written;
    }

    public static void* ftHandle;

    public static uint FT_SetBitMode(void* handle, byte mask, byte mode)
    {
        Device* d = (Device*)handle;
        if (d == null || d->Open == 0) return FT_INVALID_HANDLE;
        d->Mask = mask;
        d->Mode = mode;
        return FT_OK;
    }

    public static uint FT_Close(void* handle)
    {
        Device* d = (Device*)handle;
        if (d == null || d->Open == 0) return FT_INVALID_HANDLE;
        d->Open = 0;
        return FT_OK;
    }

    // FT_LIST_NUMBER_ONLY: *(uint*)arg1 = count; FT_LIST_BY_INDEX | FT_OPEN_BY_DESCRIPTION: description of device (int)arg1 into arg2
    public static uint FT_ListDevices(void* arg1, void* arg2, uint flags)
    {
        if ((flags & FT_LIST_NUMBER_ONLY) != 0)
        {
            *(uint*)arg1 = (uint)Devices.Length;
            return FT_OK;
        }
        int index = (int)(long)arg1;
        if ((flags & FT_LIST_BY_INDEX) == 0 || index < 0 || index >= Devices.Length) return FT_DEVICE_NOT_FOUND;
        byte[] text = System.Text.Encoding.ASCII.GetBytes(Devices[index] + "\0");
        Marshal.Copy(text, 0, (IntPtr)arg2, text.Length);
        return FT_OK;
    }

    public static uint FT_Open(int index, void** handle)
    {
        if (index < 0 || index >= Devices.Length) return FT_DEVICE_NOT_FOUND;
        Device* d = (Device*)Marshal.AllocHGlobal(sizeof(Device));
        *d = new Device { Open = 1 };
        *handle = d;
        return FT_OK;
    }

    public static uint FT_OpenEx(void* arg1, uint flags, void** handle)
    {
        return FT_Open(Array.IndexOf(Devices, Marshal.PtrToStringAnsi((IntPtr)arg1)), handle);
    }

    public static uint FT_SetBaudRate(void* handle, uint baud)
    {
        Device* d = (Device*)handle;
        if (d == null || d->Open == 0) return FT_INVALID_HANDLE;
        d->BaudRate = baud;
        return FT_OK;
    }

    public static uint FT_SetDataCharacteristics(void* handle, byte wordLength, byte stopBits, byte parity)
    {
        Device* d = (Device*)handle;
        if (d == null || d->Open == 0) return FT_INVALID_HANDLE;
        d->WordLength = wordLength;
        d->StopBits = stopBits;
        d->Parity = parity;
        return FT_OK;
    }

    public static uint FT_SetTimeouts(void* handle, uint read, uint write) => GetOpen(handle);
    public static uint FT_Purge(void* handle, uint mask) => GetOpen(handle);

    public static uint FT_Write(void* handle, void* buffer, uint count, uint* written)
    {
        Device* d = (Device*)handle;
        if (d == null || d->Open == 0) return FT_INVALID_HANDLE;
        d->Written += count;
        *written = count;
        return FT_OK;
    }

    public static uint FT_GetQueueStatus(void* handle, uint* rxBytes)
    {
        *rxBytes = 0;
        return GetOpen(handle);
    }

    public static uint FT_Read(void* handle, void* buffer, uint count, uint* returned)
    {
        *returned = 0;
        return GetOpen(handle);
    }

    static uint GetOpen(void* handle)
    {
        Device* d = (Device*)handle;
        return (d == null || d->Open == 0) ? FT_INVALID_HANDLE : FT_OK;
    }

    public static void Sleep(int ms)
    {
        System.Threading.Thread.Sleep(ms);
    }
}
