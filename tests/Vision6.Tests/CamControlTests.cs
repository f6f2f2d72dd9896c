using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading;
using StandIns;
using Tellevio.Vision6Grabber;
using Xunit;

namespace Vision6.Tests
{
    public unsafe class CamControlTests
    {
        const string FtdiID = "a1b2c3";
        const string DevicePath = "\\\\?\\usb#vid_eb1a&pid_2820#0";

        // A VideoControl as Grabber.setHWND makes it, with the stand-in camera's port listed in Cam1_Control's
        // CCU41 devices as LookForCCU41 would list it (WMI is absent here), then joined as the program joins it.
        static VideoControl Join(ViscaCamera cam, int window)
        {
            // The log callback drops every line, and each test passes its own window value (0x4C01
            // to 0x4C05), so no two tests share one.
            var video = new VideoControl(_ => { }, new IntPtr(window), null);
            object control = typeof(VideoControl).GetField("Cam1_Control", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(video);
            Type type = typeof(CamControl).GetNestedType("sCCU41_Device", BindingFlags.NonPublic);
            object device = Activator.CreateInstance(type);
            type.GetField("Name").SetValue(device, "USB Serial Port (" + cam.PortName + ")");
            type.GetField("ComPort").SetValue(device, cam.PortName);
            type.GetField("ID").SetValue(device, FtdiID);
            ((IList)typeof(CamControl).GetField("CCU41_Devices", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control)).Add(device);
            // Pairs the same FtdiID with DevicePath, the path the tests later pass to
            // OpenContolDevice, so that path leads to the entry added above.
            video.Add_CCU41_DevicePath(FtdiID, DevicePath);
            return video;
        }

        /// <summary>
        /// Lists every public field as name=value in declaration order, so one string comparison
        /// checks all fields at once and a failure shows which ones differ; properties are not
        /// included.
        /// </summary>
        static string Fields(sCamSettings s)
        {
            return string.Join(" ", typeof(sCamSettings).GetFields().Select(f => f.Name + "=" + f.GetValue(s)));
        }

        static sCamSettings Wanted()
        {
            return new sCamSettings
            {
                CamID = (UInt16)eCamType.HK4, ZoomPosition = 0x1234, DigitalZoom = true, DigitalZoomMode = false,
                FocusPosition = 0x2345, FocusNearLimit = 0x3456, AutoFocus = false, AutoFocusMode = 2, AutoFocusSensitivity = true,
                BrightPosition = 0x11, GainPosition = 0x05, IrisPosition = 0x0A, ShutterPosition = 0x13, RGainPosition = 0x80,
                BGainPosition = 0x7F, AperturePosition = 0x0C, ExposureMode = 3, PictureEffect = 4, WhiteBalanceMode = 5,
                ColorGain = 9, ColorHue = 6, SlowShutter = true, ExposureComp = true, ExposureCompPosition = 0x0B,
                Backlight = true, Spiegeln = true, Kopfstellen = true, SpotAE = true, FreezeMode = true,
            };
        }

        [Fact]
        public void ZoomInStopAndTheOverallViewComeBackToThatPosition()
        {
            using var cam = new ViscaCamera();
            VideoControl video = Join(cam, 0x4C01);
            int index = CaptureDevice.All.FindIndex(d => d.VID == 0xEB1A && d.PID == 0x2820);
            var device = new sDevice { IMF = CaptureDevice.Activate(index), name = CaptureDevice.All[index].Name, index = index, type = eDeviceType.DT_CCU41, DevicePath = DevicePath };
            Assert.True(video.OpenContolDevice(DevicePath));
            Assert.NotEqual(IntPtr.Zero, video.StartCapture(device, null, null, null, false));

            // About 300 ms of zooming moves the zoom away from 0 before the stop.
            video.SendCamCommand(eCamCommand.CC_Zoom_In, 0);
            Thread.Sleep(300);
            video.SendCamCommand(eCamCommand.CC_Zoom_Stop, 0);
            video.SendCamCommand(eCamCommand.CC_OverallView, 0);      // reads the zoom position, then zooms fully out
            UInt16 wide = video.GetCamSettings().ZoomPosition;
            video.SendCamCommand(eCamCommand.CC_OverallView, 0);      // back to the position read
            UInt16 back = video.GetCamSettings().ZoomPosition;
            video.Stop_Capture();
            video.CloseDevice();

            // wide is 0 after the first toggle, and back lies in 0x0100..0x3FFF, so it is non-zero
            // and the second toggle returned to the position reached while zooming in.
            Assert.Equal(0, wide);
            Assert.InRange(back, 0x0100, 0x3FFF);
        }

        // Two stand-in cameras behind a CCU IV: its FTDI UART goes to the port the CBUS pins choose (the FTDI stand-in).
        [Fact]
        public void TwoCameraCCUIVZoomsTheChosenCameraAndCheckCamIDAsksBoth()
        {
            using var cam1 = new ViscaCamera();
            using var cam2 = new ViscaCamera();
            Environment.SetEnvironmentVariable("FTDI_DEVICES", "CCU IV=" + cam1.PortName + "," + cam2.PortName);
            var video = new VideoControl(_ => { }, new IntPtr(0x4C05), null);
            int index = CaptureDevice.All.FindIndex(d => d.VID == 0xEB1A && d.PID == 0x2820);
            var device = new sDevice { IMF = CaptureDevice.Activate(index), name = CaptureDevice.All[index].Name, index = index, type = eDeviceType.DT_CCUIV };
            Assert.Contains(video.CheckForContolDevices(), d => d.Type == eDeviceType.DT_CCUIV);
            Assert.True(video.OpenContolDevice(eDeviceType.DT_CCUIV));
            Assert.NotEqual(IntPtr.Zero, video.StartCapture(device, null, null, null, false));
            // Both ports listed makes this a two-camera CCU IV, which ChangeCam relies on below.
            Assert.True(video.is2CamCCUIV());

            video.WriteCamID(eCamType.TK4);                            // camera 1 only
            int id = video.CheckCamID();
            // Later camera commands and reads go to camera 2 until ChangeCam(1).
            video.ChangeCam(2);
            video.SendCamCommand(eCamCommand.CC_Zoom_In, 0);
            Thread.Sleep(300);
            video.SendCamCommand(eCamCommand.CC_Zoom_Stop, 0);
            UInt16 zoom2 = video.GetCamSettings().ZoomPosition;
            video.ChangeCam(1);
            UInt16 zoom1 = video.GetCamSettings().ZoomPosition;
            video.Stop_Capture();
            video.CloseDevice();
            Environment.SetEnvironmentVariable("FTDI_DEVICES", null);

            Assert.Equal(2, id);                                       // camera 2's ID is unknown
            Assert.InRange(zoom2, 0x0100, 0x3FFF);
            // Camera 1 was never zoomed, so its position reads 0, while camera 2 shows the zoom
            // sent to it.
            Assert.Equal(0, zoom1);
        }

        [Fact]
        public void CheckCamIDRefusesAnUnknownIDAndAcceptsAWrittenKnownOne()
        {
            using var cam = new ViscaCamera();
            VideoControl video = Join(cam, 0x4C02);
            Assert.True(video.OpenContolDevice(DevicePath));

            int fresh = video.CheckCamID();
            video.WriteCamID((UInt16)0x1234);
            int unknown = video.CheckCamID();
            video.WriteCamID(eCamType.TK4);
            int known = video.CheckCamID();

            Assert.Equal(new[] { 1, 1, 0 }, new[] { fresh, unknown, known });
        }

        [Fact]
        public void GetCamSettingsReadsBackWhatSetCamSettingsWrote()
        {
            using var cam = new ViscaCamera();
            VideoControl video = Join(cam, 0x4C03);
            Assert.True(video.OpenContolDevice(DevicePath));

            video.SetCamSettings(Wanted());
            sCamSettings read = video.GetCamSettings();

            sCamSettings expected = Wanted();
            expected.ModellTyp = cam.Model;
            expected.ROMVersion = cam.RomVersion;
            Assert.Equal(Fields(expected), Fields(read));
        }

        [Fact]
        public void ASilentCameraIsNotOpenedAndOnceOpenItsCallsGiveTheirNoAnswerValues()
        {
            using var cam = new ViscaCamera { Silent = true };
            VideoControl video = Join(cam, 0x4C04);
            Assert.False(video.OpenContolDevice(DevicePath));

            cam.Silent = false;
            Assert.True(video.OpenContolDevice(DevicePath));
            // Silenced after opening, so every later read has to fall back to its no-answer value.
            cam.Silent = true;
            int id = video.CheckCamID();
            sCamSettings read = video.GetCamSettings();

            // With no answer, the ID check gives 1, 16-bit readings give 0xFFFF except
            // FocusNearLimit at 0, flags read false and byte settings read 255.
            Assert.Equal(1, id);
            Assert.Equal(new object[] { (UInt16)0xFFFF, (UInt16)0xFFFF, (UInt16)0xFFFF, (UInt16)0xFFFF, (UInt16)0, false, (byte)255, (byte)255, (byte)255, (byte)255, false },
                new object[] { read.ModellTyp, read.ROMVersion, read.ZoomPosition, read.FocusPosition, read.FocusNearLimit, read.AutoFocus,
                    read.BrightPosition, read.ExposureMode, read.ColorGain, read.WhiteBalanceMode, read.FreezeMode });
        }
    }
}
