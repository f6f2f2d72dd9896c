using System;
using System.Runtime.InteropServices;

namespace Tellevio.Vision6Grabber
{
    internal partial class VideoControl
    {
        /// <summary>
        /// Saves the still image of the current camera; Grabber.ImageFormat and the D3DX file formats are numbered
        /// differently, so they are matched by name
        /// </summary>
        unsafe public void SaveImage(String FileName, Grabber.ImageFormat Format, [MarshalAs(UnmanagedType.U1)] bool memcopy)
        {
            _D3DXIMAGE_FILEFORMAT FileFormat;

            switch (Format)
            {
                case Grabber.ImageFormat.IF_PNG:
                    FileFormat = _D3DXIMAGE_FILEFORMAT.D3DXIFF_PNG;
                    break;

                case Grabber.ImageFormat.IF_JPG:
                    FileFormat = _D3DXIMAGE_FILEFORMAT.D3DXIFF_JPG;
                    break;

                default:
                    FileFormat = _D3DXIMAGE_FILEFORMAT.D3DXIFF_BMP;
                    break;
            }

            fixed (char* name = FileName)
            {
                SaveImage(name, FileFormat, memcopy);
            }
        }

        /// <summary>
        /// WM_DEVICECHANGE: true when the broadcast (lParam) tells that a device in use was removed
        /// </summary>
        unsafe public bool CheckDeviceLost(IntPtr lParam)
        {
            Int32 DeviceLost = 0;

            CheckDeviceLost((_DEV_BROADCAST_HDR*)lParam, &DeviceLost);

            return DeviceLost != 0;
        }
    }
}
