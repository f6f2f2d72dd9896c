using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Tellevio.Vision6Grabber;
using Xunit;

namespace Vision6.Tests
{
    // VideoControl as Grabber.setHWND makes it (no licence can be made here), started on the listed capture devices;
    // each test reads back from the grabber's native stand-in what reached it.
    public unsafe class VideoControlTests : IDisposable
    {
        static int nextWindow = 0x5100;
        /// <summary>
        /// Interlocked keeps the numbers unique even when instances are made at the same time; the
        /// first test gets 0x5101.
        /// </summary>
        readonly IntPtr window = new IntPtr(Interlocked.Increment(ref nextWindow));
        readonly VideoControl vc;

        public VideoControlTests()
        {
            vc = new VideoControl(_ => { }, window, null);
        }

        public void Dispose()
        {
            vc.Stop_Capture();
            vc.CloseDevice();
        }

        // A listed capture device, as Grabber's device list hands it out
        static sDevice Device(int index, eDeviceType type)
        {
            // Fills sDevice as Grabber's list does: name and symbolic link come from the Drawing
            // enumeration, DevicePath repeats the link and DeviceID comes from CaptureDevice.All
            // at the same index; the count is not used.
            IMFActivate** devices;
            uint count;
            Drawing.EnumDevices(&devices, &count);
            var dev = new sDevice { IMF = devices[index], index = index, type = type,
                name = Drawing.GetFriendlyName(devices[index]), SYMBOLIC_LINK = Drawing.GetSymbolicLink(devices[index]) };
            dev.DevicePath = dev.SYMBOLIC_LINK;
            dev.DeviceID = CaptureDevice.All[index].DeviceID;
            Drawing.FreeDevices(devices);
            return dev;
        }

        static readonly sDevice Webcam = Device(1, eDeviceType.DT_MiniCam_930);   // 1280x720 first
        static readonly sDevice Cctv = Device(2, eDeviceType.DT_CCTV_USB3);
        static readonly sDevice Integrated = Device(3, eDeviceType.DT_None);       // 640x480

        DrawDevice* Draw => DrawDevice.ForWindow(window);

        /// <summary>
        /// Webcam is camera 1 and Integrated camera 2; the capture must start, shown by a non-zero
        /// handle.
        /// </summary>
        void StartTwo() => Assert.NotEqual(IntPtr.Zero, vc.StartCapture(Webcam, null, Integrated, null));

        [Fact]
        public void ImageSetting_ReachesTheCameraItIsFor()
        {
            StartTwo();
            vc.SendVideoCommand(2, eVideoCommand.VC_Helligkeit, 30);
            vc.SendVideoCommand(eVideoCommand.VC_Kontrast, 40);        // the active camera, 1
            vc.SendVideoCommand(2, eVideoCommand.VC_PseudoColor, 5);   // on/off settings pass on 1 for any non-zero value

            // Brightness sent for camera 2 leaves camera 1 at 0.
            Assert.Equal(30, Draw->Cam(2)->Helligkeit);
            Assert.Equal(0, Draw->Cam(1)->Helligkeit);
            Assert.Equal(40, Draw->Cam(1)->Kontrast);
            Assert.Equal(1, Draw->Cam(2)->PseudoColor);
        }

        [Fact]
        public void ImageSetting_CctvUsb3AsCamera1_ForcesTheNeutralValue()
        {
            Assert.NotEqual(IntPtr.Zero, vc.StartCapture(Cctv, null, null, null));
            vc.SendVideoCommand(eVideoCommand.VC_Helligkeit, 30);
            vc.SendVideoCommand(eVideoCommand.VC_Spiegeln, 1);

            // With a CCTV USB3 device as camera 1, brightness stays 25 although 30 was sent, and
            // mirroring stays 0 although 1 was sent.
            Assert.Equal(25, Draw->Cam(1)->Helligkeit);
            Assert.Equal(0, Draw->Cam(1)->Spiegeln);
        }

        [Fact]
        public void PseudoColours_AndTable_ReachTheCamera()
        {
            StartTwo();
            vc.setColor(2, Color.Yellow, Color.Blue);
            // Without a camera number the colours go to the active camera 1; CalcTable sets both
            // TableCalculated and TableUpdated there.
            vc.setColor(Color.White, Color.Black);
            vc.CalcTable();

            Assert.Equal((uint)Color.Yellow.ToArgb(), Draw->Cam(2)->ForeColor);
            Assert.Equal((uint)Color.Blue.ToArgb(), Draw->Cam(2)->BackColor);
            Assert.Equal((uint)Color.White.ToArgb(), Draw->Cam(1)->ForeColor);
            Assert.Equal(1, Draw->Cam(1)->TableCalculated);
            Assert.Equal(1, Draw->Cam(1)->TableUpdated);
        }

        [Fact]
        public void SplitViewAndPip_OfTwoCameras_ReachTheRenderer()
        {
            StartTwo();
            Assert.True(vc.is2PreviewSystem());
            Assert.Equal(2, vc.getCamAnz());

            vc.setKameraTeilung(eKameraTeilung.KT_Horizontal);
            vc.setPIPPostion(eKT_PIP.PIP_Right_Bottom);
            vc.setPIPSize(30);
            vc.ChangeCam(2);

            // Split view and PiP settings are kept on camera 1's record, while ChangeCam(2) shows
            // up as ActiveCam.
            Assert.Equal(DrawDevice.eKameraTeilung.KT_Horizontal, Draw->Cam(1)->KameraTeilung);
            Assert.Equal(DrawDevice.eKT_PIP.PIP_Right_Bottom, Draw->Cam(1)->PIPPosition);
            Assert.Equal(30, Draw->Cam(1)->PIPSize);
            Assert.Equal(2, Draw->ActiveCam);
        }

        [Fact]
        public void SplitView_OfOneCamera_ReachesNothing()
        {
            Assert.NotEqual(IntPtr.Zero, vc.StartCapture(Webcam, null, null, null));
            vc.setKameraTeilung(eKameraTeilung.KT_Vertical);
            vc.setPIPSize(30);

            // With a single camera the split view and PiP size are dropped, so the record keeps
            // KT_None and 0.
            Assert.False(vc.is2PreviewSystem());
            Assert.Equal(1, vc.getCamAnz());
            Assert.Equal(DrawDevice.eKameraTeilung.KT_None, Draw->Cam(1)->KameraTeilung);
            Assert.Equal(0, Draw->Cam(1)->PIPSize);
        }

        [Fact]
        public void MiniCamZoom_RisesWhileZoomingIn_HoldsAfterStop_FallsOnZoomOut()
        {
            Assert.NotEqual(IntPtr.Zero, vc.StartCapture(Webcam, null, null, null));
            vc.SendCamCommand(1, eCamCommand.CC_Zoom_In, 0);
            // Waits up to 5 s for the zoom level to reach 3 while zooming in.
            Assert.True(SpinWait.SpinUntil(() => Draw->Cam(1)->ZoomLevel >= 3, 5000));
            vc.SendCamCommand(1, eCamCommand.CC_Zoom_Stop, 0);
            Thread.Sleep(150);                      // a timer tick already under way may still land
            int held = Draw->Cam(1)->ZoomLevel;
            Thread.Sleep(400);
            // No further change over 400 ms shows the stop held the level.
            Assert.Equal(held, Draw->Cam(1)->ZoomLevel);

            vc.SendCamCommand(1, eCamCommand.CC_Zoom_Out, 0);
            // Zooming out must bring the level at least two steps below the held value within 5 s.
            Assert.True(SpinWait.SpinUntil(() => Draw->Cam(1)->ZoomLevel < held - 1, 5000));
        }

        [Fact]
        public void Overlay_SizeGoesOnWidthAndHeight_AndItsStateComesBack()
        {
            StartTwo();
            vc.setOverlaySize(1920, 1080);
            Assert.Equal(1920, Draw->OverlayWidth);
            Assert.Equal(1080, Draw->OverlayHeight);

            Assert.True(vc.isOverlayavailable());
            // CreateOverlay returns 0 here and DestroyOverlay returns 1 below.
            Assert.Equal(0, vc.CreateOverlay());
            vc.EnableOverlay(true);
            vc.setOverlayPosition(10, 20, 300, 400, 1);
            vc.SuperNovaStateChange(true);
            Assert.True(vc.isOverlayInUse());
            Assert.Equal(eOverlayType.OT_SuperNova, vc.OverlayType());
            // setOverlayPosition(10, 20, 300, 400, 1) lands as Left 10, Top 20, Height 300, Width
            // 400 and Monitor 1, so its third argument is the height.
            Assert.Equal(new[] { 10, 20, 300, 400, 1 }, new[] { Draw->OverlayLeft, Draw->OverlayTop, Draw->OverlayHeight, Draw->OverlayWidth, Draw->OverlayMonitor });

            Assert.Equal(1, vc.DestroyOverlay());
            Assert.False(vc.isOverlayInUse());
        }

        [Fact]
        public void SaveImage_WritesTheAskedFormat_OfTheFrameSize()
        {
            StartTwo();
            string dir = Directory.CreateTempSubdirectory("v6still").FullName;
            try
            {
                vc.SaveImage(Path.Combine(dir, "a.jpg"), Grabber.ImageFormat.IF_JPG, false);
                vc.SaveImage(Path.Combine(dir, "a.png"), Grabber.ImageFormat.IF_PNG, false);
                vc.SaveImage(Path.Combine(dir, "a.bmp"), Grabber.ImageFormat.IF_BMP, false);

                byte[] jpg = File.ReadAllBytes(Path.Combine(dir, "a.jpg"));
                // A JPEG starts with FF D8; the first 0xC0 byte is taken as the start-of-frame
                // marker, where height sits at offsets +4/+5 and width at +6/+7, both big-endian,
                // giving 720 by 1280, the webcam's first format.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg[..2]);
                int sof = Array.FindIndex(jpg, i => i == 0xC0) ;
                Assert.Equal((720, 1280), (jpg[sof + 4] << 8 | jpg[sof + 5], jpg[sof + 6] << 8 | jpg[sof + 7]));
                // Latin1 turns byte 0x89 into '\x89', so the four PNG signature bytes compare as
                // one string.
                Assert.Equal("\x89PNG", System.Text.Encoding.Latin1.GetString(File.ReadAllBytes(Path.Combine(dir, "a.png")), 0, 4));
                Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(dir, "a.bmp")), 0, 2));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // A DBT_DEVTYP_DEVICEINTERFACE broadcast for the device with that symbolic link, as lParam brings it
        static IntPtr Removal(string link)
        {
            // The buffer holds the header up to dbcc_name plus the link in UTF-16 with a
            // terminating null; a 10-character link needs nameOffset + 22 bytes.
            int nameOffset = (int)Marshal.OffsetOf<_DEV_BROADCAST_DEVICEINTERFACE_W>("dbcc_name");
            int size = nameOffset + (link.Length + 1) * 2;
            IntPtr p = Marshal.AllocHGlobal(size);
            var b = (_DEV_BROADCAST_DEVICEINTERFACE_W*)p;
            *b = default;
            b->dbcc_size = (uint)size;
            // 5 is DBT_DEVTYP_DEVICEINTERFACE; zeroing the header first leaves the remaining
            // fields 0, and the caller must free the buffer with FreeHGlobal.
            b->dbcc_devicetype = 5;
            char* name = &b->dbcc_name;
            for (int i = 0; i < link.Length; i++) name[i] = link[i];
            name[link.Length] = '\0';
            return p;
        }

        [Fact]
        public void DeviceLost_OnlyWhenTheRemovedDeviceIsInUse()
        {
            StartTwo();
            IntPtr inUse = Removal(Integrated.SYMBOLIC_LINK), other = Removal(Cctv.SYMBOLIC_LINK);
            try
            {
                // Integrated is running as camera 2, so losing it counts; Cctv was never started,
                // so it does not.
                Assert.True(vc.CheckDeviceLost(inUse));
                Assert.False(vc.CheckDeviceLost(other));

                // a USB 2 camera runs through the capture component instead of the renderer's preview
                vc.Stop_Capture();
                vc.CloseDevice();
                sDevice usb2 = Device(0, eDeviceType.DT_USB2CamAivion);
                Assert.NotEqual(IntPtr.Zero, vc.StartCapture(usb2, null, null, null));
                // The first broadcast is freed before it is replaced; the finally frees whichever
                // two buffers remain.
                Marshal.FreeHGlobal(inUse);
                inUse = Removal(usb2.SYMBOLIC_LINK);
                Assert.True(vc.CheckDeviceLost(inUse));
                Assert.False(vc.CheckDeviceLost(other));
            }
            finally
            {
                Marshal.FreeHGlobal(inUse);
                Marshal.FreeHGlobal(other);
            }
        }
    }
}
