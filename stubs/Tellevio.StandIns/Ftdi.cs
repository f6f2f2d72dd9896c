// Stand-in for the FTDI D2XX driver module (Module1.FT_*): a plain device whose handle keeps the CBUS bit mode it is set to.
using System.Runtime.InteropServices;

public static unsafe class Module1
{
    public const uint FT_OK = 0, FT_INVALID_HANDLE = 1;

    [StructLayout(LayoutKind.Sequential)]
    public struct Device
    {
        public byte Mask;
        public byte Mode;
        public int Open;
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

    public static void Sleep(int ms)
    {
        System.Threading.Thread.Sleep(ms);
    }
}
