// Stand-in for the video capture component (VidGrabNoForm.VideoGrabber): a plain device that opens one of the listed
// capture devices (or an IP camera URL) and, while previewing in burst mode, raises OnFrameBitmap for each frame.
using System;
using System.Collections.Generic;
using System.Threading;

namespace VidGrabNoForm
{
    /// <summary>
    /// Frames are only simulated: a timer raises OnFrameBitmap with a zero bitmap handle, where the
    /// real component passes a handle to the captured bitmap. The rate is FrameRate, or else the
    /// format's rate, or else 25, which gives a period of 1000 / 25 = 40 ms. An IP camera is given
    /// a fixed 640×480 size while the timer runs.
    /// </summary>
    public enum TVideoSource { vs_VideoCaptureDevice, vs_IPCamera }
    public enum TFrameCaptureDest { fc_TBitmap }

    public class TFrameBitmapEventArgs : EventArgs
    {
        public IntPtr frameBitmapHandle;
        public int bitmapWidth;
        public int bitmapHeight;
    }

    public delegate void OnFrameBitmapEventHandler(object sender, TFrameBitmapEventArgs e);

    public class VideoGrabber
    {
        static readonly string[] Inputs = { "Composite", "SVideo" };
        static readonly string[] Standards = { "NTSC M", "NTSC M J", "PAL B", "PAL D", "PAL G", "PAL H", "PAL I", "PAL M", "PAL N", "SECAM B", "SECAM D" };

        public event OnFrameBitmapEventHandler OnFrameBitmap;
        public string LicenseString { get; set; }
        public bool Display_Embedded { get; set; }
        public bool Display_Active { get; set; }
        public TVideoSource VideoSource { get; set; }
        public int VideoDevice { get; set; } = -1;
        public int VideoInput { get; set; }
        public int VideoFormat { get; set; } = -1;
        public int AnalogVideoStandard { get; set; }
        public double FrameRate { get; set; }
        public int BurstInterval { get; set; }
        public int BurstCount { get; set; }
        public TFrameCaptureDest BurstType { get; set; }
        public bool BurstMode { get; set; }
        public string IPCameraURL { get; set; }
        Timer timer;

        CaptureDevice Device => VideoDevice >= 0 && VideoDevice < CaptureDevice.All.Count ? CaptureDevice.All[VideoDevice] : null;
        CaptureFormat Format => Device == null ? null : VideoFormat >= 0 && VideoFormat < Device.Formats.Count ? Device.Formats[VideoFormat] : Device.Formats[0];

        // The device IDs of the listed devices, one a line, without '&' as the component writes them.
        public string VideoDevicesId => string.Join("\n", CaptureDevice.All.ConvertAll(d => d.DeviceID.Replace("&", "")).ToArray());
        // The open device's interface name, which VideoControl compares with a removal's dbcc_name.
        public string VideoDeviceName => Device?.SymbolicLink ?? "";
        public int VideoWidth => VideoSource == TVideoSource.vs_IPCamera ? (timer != null ? 640 : 0) : Format?.Width ?? 0;
        public int VideoHeight => VideoSource == TVideoSource.vs_IPCamera ? (timer != null ? 480 : 0) : Format?.Height ?? 0;

        public int FindIndexInListByName(string list, string name, bool subString, bool ignoreCase)
        {
            string[] items = list.Split('\n');
            StringComparison cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (int i = 0; i < items.Length; i++)
                if (subString ? items[i].IndexOf(name, cmp) >= 0 : string.Equals(items[i], name, cmp)) return i;
            return -1;
        }

        public int VideoInputIndex(string name) => Array.IndexOf(Inputs, name);
        public int AnalogVideoStandardIndex(string name) => Array.IndexOf(Standards, name);
        public int VideoFormatIndex(string name) => Device == null ? -1 : Device.Formats.FindIndex(f => f.ToString() == name);

        public bool StartPreview()
        {
            StopPreview();
            int w, h;
            double fps = FrameRate;
            if (VideoSource == TVideoSource.vs_IPCamera)
            {
                if (string.IsNullOrEmpty(IPCameraURL)) return false;
                w = 640; h = 480;
            }
            else
            {
                if (Format == null) return false;
                w = Format.Width; h = Format.Height;
                if (fps <= 0) fps = Format.Fps;
            }
            if (fps <= 0) fps = 25;
            timer = new Timer(_ =>
            {
                if (BurstMode && BurstType == TFrameCaptureDest.fc_TBitmap)
                {
                    OnFrameBitmap?.Invoke(this, new TFrameBitmapEventArgs { bitmapWidth = w, bitmapHeight = h });
                }
            }, null, 0, (int)(1000 / fps));
            return true;
        }

        public void StopPreview()
        {
            if (timer != null) timer.Dispose();
            timer = null;
        }
    }
}
