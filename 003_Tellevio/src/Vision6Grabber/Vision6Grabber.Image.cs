/*
 * Forwards image saving and the device-lost check to the preview only when a preview exists and
 * the licence is valid; otherwise saving does nothing and the check returns false.
 */
using System;

namespace Tellevio.Vision6Grabber
{
    public partial class Grabber
    {
        public void SaveImage(String FileName, ImageFormat Format, Boolean memcopy)
        {
            if (preview != null && IsLicense)
            {
                preview.SaveImage(FileName, Format, memcopy);
            }
        }

        public Boolean CheckDeviceLost(IntPtr lParam)
        {
            if (preview != null && IsLicense)
            {
                return preview.CheckDeviceLost(lParam);
            }
            return false;
        }
    }
}
