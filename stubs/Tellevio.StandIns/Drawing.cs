// Stand-in for the grabber's native part (the Direct3D renderer and the Media Foundation capture preview):
// the static Drawing functions, DrawDevice, CPreview, HWND__, IDirect3DSurface9, _D3DXIMAGE_FILEFORMAT and the
// WM_DEVICECHANGE broadcast structs. It renders nothing: it keeps per camera the values it is set to, counts the
// frames it is handed, and writes a plain grey still image of the frame size when asked.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Nothing is drawn or captured. A DrawDevice is a zeroed block of unmanaged memory that records
/// the per-camera values it is set to and counts the frames passed in through DrawFrame or
/// DrawBitmap. A CPreview is a GCHandle to a Source whose timer hands the frame callback the same
/// allocated buffer of width × height × 2 bytes at the chosen rate, for example every 1000 / 30 =
/// 33 ms at 30 frames a second. Device lists, names and formats are read from CaptureDevice instead
/// of Media Foundation.
/// </summary>
public struct HWND__ { public int unused; }

/// <summary>
/// Direct3D 9 declares IDirect3DSurface9 as a COM interface whose size is read through GetDesc;
/// this stub makes it a plain struct holding only Width and Height, which CreateDevice fills and
/// StillImageTaken falls back on.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct IDirect3DSurface9
{
    public int Width;
    public int Height;
}

public enum _D3DXIMAGE_FILEFORMAT
{
    D3DXIFF_BMP = 0, D3DXIFF_JPG = 1, D3DXIFF_TGA = 2, D3DXIFF_PNG = 3, D3DXIFF_DDS = 4,
    D3DXIFF_PPM = 5, D3DXIFF_DIB = 6, D3DXIFF_HDR = 7, D3DXIFF_PFM = 8,
}

[StructLayout(LayoutKind.Sequential)]
public struct _DEV_BROADCAST_HDR
{
    public uint dbch_size;
    public uint dbch_devicetype;
    public uint dbch_reserved;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct _DEV_BROADCAST_DEVICEINTERFACE_W
{
    public uint dbcc_size;
    public uint dbcc_devicetype;
    public uint dbcc_reserved;
    public _GUID dbcc_classguid;
    public char dbcc_name;
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct DrawDevice
{
    public enum eKT_PIP { PIP_Left_Top, PIP_Left_Bottom, PIP_Right_Top, PIP_Right_Bottom }
    public enum eKameraTeilung { KT_None, KT_Horizontal, KT_Vertical, KT_Picture_in_Picture }

    [StructLayout(LayoutKind.Sequential)]
    public struct Camera
    {
        public byte Schwelle, Steilheit, Abweichung, Toleranz, Correction;
        public int Helligkeit, Kontrast, PseudoColor, HelligkeitPseudo, KontrastPseudo;
        public int Graustufen, HelligkeitGraustufen, KontrastGraustufen, Spiegeln, Kopfstellen, Stabilisator;
        public uint CCUOffsetTop, CCUOffsetLeft, ForeColor, BackColor;
        public eKameraTeilung KameraTeilung;
        public eKT_PIP PIPPosition;
        public byte PIPSize;
        public int ZoomText, SuperNova, ZoomLevel, TableCalculated, TableUpdated;
        public int Width, Height;
        public long Frames;
    }

    public Camera Cam1, Cam2;
    public HWND__* Window;
    public IDirect3DSurface9 Surface;
    public int Created;
    public byte ActiveCam;
    public int OverlayWidth, OverlayHeight, OverlayLeft, OverlayTop, OverlayMonitor, OverlayCreated, OverlayEnabled;
    public int StillTaken;
    public long AllFrames, FramesAtRender;

    public Camera* Cam(byte camid)
    {
        fixed (DrawDevice* d = &this) return camid == 2 ? &d->Cam2 : &d->Cam1;
    }

    static readonly List<IntPtr> devices = new List<IntPtr>();

    public static DrawDevice* New(HWND__* window)
    {
        DrawDevice* d = (DrawDevice*)Marshal.AllocHGlobal(sizeof(DrawDevice));
        *d = default(DrawDevice);
        d->Window = window;
        d->ActiveCam = 1;
        lock (devices) devices.Add((IntPtr)d);
        return d;
    }

    // The draw device created for the given window handle, for a caller that wants to read back what reached it.
    public static DrawDevice* ForWindow(IntPtr hwnd)
    {
        lock (devices)
            foreach (IntPtr p in devices)
                if ((IntPtr)((DrawDevice*)p)->Window == hwnd) return (DrawDevice*)p;
        return null;
    }
}

// A capture preview: a device opened in one format that hands each frame to the frame callback while started.
[StructLayout(LayoutKind.Sequential)]
public struct CPreview
{
    public IntPtr State;

    internal class Source
    {
        public IntPtr OnFrame; // int (IMFMediaBuffer*)
        public IntPtr Log;     // void (wchar_t*)
        public CaptureDevice Device;
        public CaptureFormat Format;
        public Timer Timer;
        public IntPtr Buffer;
        public bool Started;
        public int Fps;
    }

    internal Source Get() => State == IntPtr.Zero ? null : (Source)GCHandle.FromIntPtr(State).Target;
}

public static unsafe partial class Drawing
{
    const int S_OK = 0, E_FAIL = unchecked((int)0x80004005);

    // ---- draw device ----
    public static int CreateDevice(DrawDevice* d, HWND__* hwnd, int width, int height)
    {
        d->Window = hwnd;
        d->Surface.Width = width;
        d->Surface.Height = height;
        d->Created = 1;
        return S_OK;
    }
    public static int ResetDirect3D(DrawDevice* d) => d->Created != 0 ? S_OK : E_FAIL;
    public static void DestroyDirect3D(DrawDevice* d) { d->Created = 0; }
    public static IDirect3DSurface9* DestDirect3D9_Surf(DrawDevice* d) => d->Created != 0 ? &d->Surface : null;
    public static int RenderFrame(DrawDevice* d, byte camid)
    {
        if (d->Created == 0) return E_FAIL;
        // 1: a new frame since the last render, 2: and a still image taken since then, 0: no new frame
        long frames = Interlocked.Read(ref d->AllFrames);
        if (frames == d->FramesAtRender) return S_OK;
        d->FramesAtRender = frames;
        return Interlocked.Exchange(ref d->StillTaken, 0) != 0 ? 2 : 1;
    }
    // The running count of frames drawn: the caller shows the change from one second to the next.
    public static uint GetFPS(DrawDevice* d) => (uint)Interlocked.Read(ref d->AllFrames);
    public static int DrawFrame(DrawDevice* d, byte camid, IMFMediaBuffer* pBuffer)
    {
        if (pBuffer == null) return E_FAIL;
        return CountFrame(d, camid, pBuffer->Width, pBuffer->Height);
    }
    // A frame from the capture component (a bitmap of the given size).
    public static int DrawBitmap(DrawDevice* d, byte camid, IntPtr hBitmap, int width, int height) => CountFrame(d, camid, width, height);
    static int CountFrame(DrawDevice* d, byte camid, int width, int height)
    {
        DrawDevice.Camera* c = d->Cam(camid);
        c->Width = width;
        c->Height = height;
        Interlocked.Increment(ref d->AllFrames);
        Interlocked.Increment(ref c->Frames);
        return S_OK;
    }
    public static void SetDeviceCapabilities(DrawDevice* d, byte camid, int width, int height, int flags)
    {
        d->Cam(camid)->Width = width;
        d->Cam(camid)->Height = height;
    }
    public static void ChangeCamera(DrawDevice* d, byte camid) { d->ActiveCam = camid; }

    // ---- image settings, per camera ----
    public static void SetSchwelle(DrawDevice* d, byte camid, byte v) { d->Cam(camid)->Schwelle = v; }
    public static void SetSteilheit(DrawDevice* d, byte camid, byte v) { d->Cam(camid)->Steilheit = v; }
    public static void SetHelligkeit(DrawDevice* d, byte camid, int v) { d->Cam(camid)->Helligkeit = v; }
    public static void SetKontrast(DrawDevice* d, byte camid, int v) { d->Cam(camid)->Kontrast = v; }
    public static void SetPseudoColor(DrawDevice* d, byte camid, int v) { d->Cam(camid)->PseudoColor = v; }
    public static void SetHelligkeitPseudo(DrawDevice* d, byte camid, int v) { d->Cam(camid)->HelligkeitPseudo = v; }
    public static void SetKontrastPseudo(DrawDevice* d, byte camid, int v) { d->Cam(camid)->KontrastPseudo = v; }
    public static void SetGraustufen(DrawDevice* d, byte camid, int v) { d->Cam(camid)->Graustufen = v; }
    public static void SetHelligkeitGraustufen(DrawDevice* d, byte camid, int v) { d->Cam(camid)->HelligkeitGraustufen = v; }
    public static void SetKontrastGraustufen(DrawDevice* d, byte camid, int v) { d->Cam(camid)->KontrastGraustufen = v; }
    public static void SetSpiegeln(DrawDevice* d, byte camid, int v) { d->Cam(camid)->Spiegeln = v; }
    public static void SetKopfstellen(DrawDevice* d, byte camid, int v) { d->Cam(camid)->Kopfstellen = v; }
    public static void SetAbweichung(DrawDevice* d, byte camid, byte v) { d->Cam(camid)->Abweichung = v; }
    public static void SetToleranz(DrawDevice* d, byte camid, byte v) { d->Cam(camid)->Toleranz = v; }
    public static void SetStabilisator(DrawDevice* d, byte camid, int v) { d->Cam(camid)->Stabilisator = v; }
    public static void SetCorrection(DrawDevice* d, byte camid, byte v) { d->Cam(camid)->Correction = v; }
    public static void SetCCUOffsetTop(DrawDevice* d, byte camid, uint v) { d->Cam(camid)->CCUOffsetTop = v; }
    public static void SetCCUOffsetLeft(DrawDevice* d, byte camid, uint v) { d->Cam(camid)->CCUOffsetLeft = v; }
    public static void SetColor(DrawDevice* d, byte camid, uint fore, uint back) { d->Cam(camid)->ForeColor = fore; d->Cam(camid)->BackColor = back; }
    public static void CalcTable(DrawDevice* d, byte camid) { d->Cam(camid)->TableCalculated++; }
    public static void UpdateTable(DrawDevice* d, byte camid) { d->Cam(camid)->TableUpdated++; }

    // ---- split view and picture in picture ----
    public static void SetKameraTeilung(DrawDevice* d, byte camid, DrawDevice.eKameraTeilung kt) { d->Cam(camid)->KameraTeilung = kt; }
    public static void SetPIPPosition(DrawDevice* d, byte camid, DrawDevice.eKT_PIP pos) { d->Cam(camid)->PIPPosition = pos; }
    public static void SetPIPSize(DrawDevice* d, byte camid, byte size) { d->Cam(camid)->PIPSize = size; }

    // ---- digital zoom ----
    public static void ZoomIn(DrawDevice* d, byte camid) { d->Cam(camid)->ZoomLevel++; }
    public static void ZoomOut(DrawDevice* d, byte camid) { if (d->Cam(camid)->ZoomLevel > 0) d->Cam(camid)->ZoomLevel--; }
    public static int GetZoomLevel(DrawDevice* d, byte camid) => d->Cam(camid)->ZoomLevel;

    // ---- overlay ----
    public static void SetOverlaySize(DrawDevice* d, int height, int width) { d->OverlayHeight = height; d->OverlayWidth = width; }
    public static void SetOverlayPosition(DrawDevice* d, int left, int top, int height, int width, int monitor)
    {
        d->OverlayLeft = left; d->OverlayTop = top; d->OverlayHeight = height; d->OverlayWidth = width; d->OverlayMonitor = monitor;
    }
    public static int CreateOverlay(DrawDevice* d)
    {
        if (d->Created == 0) return E_FAIL;
        d->OverlayCreated = 1;
        return S_OK;
    }
    public static void EnableOverlay(DrawDevice* d, int on) { d->OverlayEnabled = on; }
    public static int DestroyOverlay(DrawDevice* d)
    {
        int was = d->OverlayCreated;
        d->OverlayCreated = 0;
        d->OverlayEnabled = 0;
        return was;
    }
    public static int IsOverlayAvailable(DrawDevice* d) => d->Created;
    public static int IsOverlayInUse(DrawDevice* d) => d->OverlayCreated != 0 && d->OverlayEnabled != 0 ? 1 : 0;
    public static int IsMultiMonitorOverlaySupported(DrawDevice* d) => 0;
    public static void ZoomTextOnOff(DrawDevice* d, int on, byte camid) { d->Cam(camid)->ZoomText = on; }
    public static void SuperNovaOnOff(DrawDevice* d, int on, byte camid) { d->Cam(camid)->SuperNova = on; }
    // the overlay follows the magnifier, whichever camera it was switched on for
    public static int OverlayType(DrawDevice* d)
    {
        return (d->Cam1.ZoomText | d->Cam2.ZoomText) != 0 ? 1 : (d->Cam1.SuperNova | d->Cam2.SuperNova) != 0 ? 2 : 0;
    }

    // ---- still image: a plain grey image of the camera's frame size ----
    public static int StillImageTaken(DrawDevice* d, char* filename, _D3DXIMAGE_FILEFORMAT format, int memcopy, byte camid)
    {
        DrawDevice.Camera* c = d->Cam(camid);
        int w = c->Width > 0 ? c->Width : d->Surface.Width, h = c->Height > 0 ? c->Height : d->Surface.Height;
        if (filename == null || w <= 0 || h <= 0) return E_FAIL;
        try
        {
            byte[] data;
            string ext;
            switch (format)
            {
                case _D3DXIMAGE_FILEFORMAT.D3DXIFF_BMP:
                case _D3DXIMAGE_FILEFORMAT.D3DXIFF_DIB: data = StillImage.Bmp(w, h); ext = ".bmp"; break;
                case _D3DXIMAGE_FILEFORMAT.D3DXIFF_JPG: data = StillImage.Jpg(w, h); ext = ".jpg"; break;
                case _D3DXIMAGE_FILEFORMAT.D3DXIFF_PNG: data = StillImage.Png(w, h); ext = ".png"; break;
                default: return E_FAIL;
            }
            // the callers hand a name without extension (the format's is added) or one with it
            string path = new string(filename);
            if (!path.EndsWith(ext, StringComparison.OrdinalIgnoreCase)) path += ext;
            if (memcopy == 0) System.IO.File.WriteAllBytes(path, data);   // memcopy: to the clipboard, which this stand-in has not
            Interlocked.Exchange(ref d->StillTaken, 1);
            return S_OK;
        }
        catch (Exception)
        {
            return E_FAIL;
        }
    }

    // ---- capture preview ----
    public static CPreview* CreatePreview(HWND__* hwnd, IntPtr drawFrame, IntPtr log)
    {
        var s = new CPreview.Source { OnFrame = drawFrame, Log = log };
        CPreview* p = (CPreview*)Marshal.AllocHGlobal(sizeof(CPreview));
        p->State = GCHandle.ToIntPtr(GCHandle.Alloc(s));
        return p;
    }

    // Opens the device in the format with the given subtype and size (the device's first format where subtype is null),
    // at most at maxFps frames a second (0: the format's rate).
    public static int SetDevice(CPreview* p, IMFActivate* device, _GUID* subtype, uint width, uint height, uint maxFps)
    {
        CPreview.Source s = p->Get();
        CaptureDevice dev = CaptureDevice.Of(device);
        if (s == null || dev == null) return E_FAIL;
        CaptureFormat f = dev.Formats[0];
        if (subtype != null)
        {
            Guid g = *(Guid*)subtype;
            f = dev.Formats.Find(x => x.Subtype == g && x.Width == width && x.Height == height);
            if (f == null) return unchecked((int)0xC00D36B4); // MF_E_INVALIDMEDIATYPE
        }
        s.Device = dev;
        s.Format = f;
        s.Fps = maxFps > 0 && maxFps < f.Fps ? (int)maxFps : f.Fps;
        Log(s, "CPreview: " + dev.Name + " opened, " + f);
        return S_OK;
    }

    public static int GetCurrentSubtype(CPreview* p, _GUID* subtype, uint* width, uint* height, uint* numerator, uint* denominator)
    {
        CPreview.Source s = p == null ? null : p->Get();
        if (s == null || s.Format == null) return E_FAIL;
        *(Guid*)subtype = s.Format.Subtype;
        *width = (uint)s.Format.Width;
        *height = (uint)s.Format.Height;
        *numerator = (uint)s.Fps;
        *denominator = 1;
        return S_OK;
    }

    public static void Start(CPreview* p)
    {
        CPreview.Source s = p->Get();
        if (s == null || s.Format == null || s.Started) return;
        s.Started = true;
        if (s.Buffer == IntPtr.Zero) s.Buffer = Marshal.AllocHGlobal(s.Format.Width * s.Format.Height * 2);
        s.Timer = new Timer(_ => Deliver(s), null, 0, 1000 / s.Fps);
    }

    public static void Pause(CPreview* p)
    {
        CPreview.Source s = p->Get();
        if (s == null) return;
        lock (s)
        {
            s.Started = false;
            if (s.Timer != null) s.Timer.Dispose();
            s.Timer = null;
        }
    }

    public static int CloseDevice(CPreview* p)
    {
        Pause(p);
        CPreview.Source s = p->Get();
        if (s == null) return S_OK;
        lock (s)
        {
            if (s.Buffer != IntPtr.Zero) Marshal.FreeHGlobal(s.Buffer);
            s.Buffer = IntPtr.Zero;
            if (s.Device != null) Log(s, "CPreview: " + s.Device.Name + " closed");
            s.Device = null;
            s.Format = null;
        }
        GCHandle.FromIntPtr(p->State).Free();
        p->State = IntPtr.Zero;
        Marshal.FreeHGlobal((IntPtr)p);
        return S_OK;
    }

    static void Deliver(CPreview.Source s)
    {
        lock (s)
        {
            if (!s.Started || s.OnFrame == IntPtr.Zero) return;
            IMFMediaBuffer b = new IMFMediaBuffer { Data = (byte*)s.Buffer, Length = s.Format.Width * s.Format.Height * 2, Width = s.Format.Width, Height = s.Format.Height };
            ((delegate* unmanaged[Stdcall]<IMFMediaBuffer*, int>)s.OnFrame)(&b);
        }
    }

    // A device change broadcast: lost when the removed interface is the preview's device.
    public static void OnDeviceChanged(CPreview* p, _DEV_BROADCAST_DEVICEINTERFACE_W* pDevInf, int* pbDeviceLost)
    {
        CPreview.Source s = p->Get();
        if (s != null && s.Device != null && string.Compare(new string(&pDevInf->dbcc_name), s.Device.SymbolicLink, true) == 0)
        {
            *pbDeviceLost = 1;
        }
    }

    // Camera controls of the capture device (zoom and the like): the listed devices have none.
    public static bool SendCamCommand(CPreview* p, uint deviceType, uint command, int value) => false;

    // ---- device enumeration ----
    public static int EnumDevices(IMFActivate*** pppDevices, uint* pCount)
    {
        int n = CaptureDevice.All.Count;
        IMFActivate** a = (IMFActivate**)Marshal.AllocHGlobal(IntPtr.Size * Math.Max(n, 1));
        for (int i = 0; i < n; i++) a[i] = CaptureDevice.Activate(i);
        *pppDevices = a;
        *pCount = (uint)n;
        return S_OK;
    }
    public static void FreeDevices(IMFActivate** ppDevices) { Marshal.FreeHGlobal((IntPtr)ppDevices); }
    public static string GetFriendlyName(IMFActivate* a) => CaptureDevice.Of(a)?.Name;
    public static string GetSymbolicLink(IMFActivate* a) => CaptureDevice.Of(a)?.SymbolicLink;
    public static int GetMediaTypeCount(IMFActivate* a) => CaptureDevice.Of(a)?.Formats.Count ?? 0;
    /// <summary>
    /// Frame rates come back as the whole number Fps over a denominator of 1, where Media
    /// Foundation gives a numerator and denominator pair, such as 30000 over 1001.
    /// </summary>
    public static int GetMediaType(IMFActivate* a, int index, _GUID* subtype, uint* width, uint* height, uint* numerator, uint* denominator)
    {
        CaptureDevice dev = CaptureDevice.Of(a);
        if (dev == null || index < 0 || index >= dev.Formats.Count) return unchecked((int)0xC00D36B9); // MF_E_NO_MORE_TYPES
        CaptureFormat f = dev.Formats[index];
        *(Guid*)subtype = f.Subtype;
        *width = (uint)f.Width;
        *height = (uint)f.Height;
        *numerator = (uint)f.Fps;
        *denominator = 1;
        return S_OK;
    }

    static void Log(CPreview.Source s, string text)
    {
        if (s.Log == IntPtr.Zero) return;
        fixed (char* t = text) ((delegate* unmanaged[Stdcall]<char*, void>)s.Log)(t);
    }
}
