/*
 * Checks Grabber without a licence, where each call returns its refusal value and nothing reaches
 * the DrawDevice for its window, and checks VideoControl capture from the listed device
 * 0xEB1A/0x2820, whose frames reach camera 1 of that window's DrawDevice.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Tellevio.Vision6Grabber;
using Xunit;

namespace Vision6.Tests
{
    public unsafe class GrabberStartTests
    {
        [Fact]
        public void WithoutLicenceGrabberRefusesAndLeavesThePreviewAlone()
        {
            var log = new List<string>();
            var grabber = new Grabber("0123456789abcdef", log.Add, null);
            IntPtr window = new IntPtr(0x3A01);
            grabber.setHWND(window);
            grabber.SendVideoCommand(1, eVideoCommand.VC_Helligkeit, 30);
            grabber.setOverlaySize(640, 480);

            // Refusal values without a licence: null lists, 0 fps, -1 from RenderFrame, a zero
            // handle from ResetDirectX and 3 from CheckCamID.
            Assert.False(grabber.CheckLicence());
            Assert.Null(grabber.getDeviceList());
            Assert.Null(grabber.getcurrentSubtype());
            Assert.Equal(0, grabber.getFPS());
            Assert.Equal(-1, grabber.RenderFrame());
            Assert.Equal(IntPtr.Zero, grabber.ResetDirectX());
            Assert.Equal(3, grabber.CheckCamID());
            // The brightness and overlay size sent before the licence check never reached the
            // window's DrawDevice, and nothing was created on it.
            DrawDevice* draw = DrawDevice.ForWindow(window);
            Assert.Equal(0, draw->Cam1.Helligkeit);
            Assert.Equal(0, draw->OverlayWidth);
            Assert.Equal(0, draw->Created);
        }

        [Fact]
        public void CaptureFromAListedDeviceHandsFramesToTheDrawDevice()
        {
            IntPtr window = new IntPtr(0x3A02);
            var video = new VideoControl(_ => { }, window, null);
            int index = CaptureDevice.All.FindIndex(d => d.VID == 0xEB1A && d.PID == 0x2820);
            var device = new sDevice { IMF = CaptureDevice.Activate(index), name = CaptureDevice.All[index].Name, index = index, type = eDeviceType.DT_CCUIV };

            Assert.NotEqual(IntPtr.Zero, video.StartCapture(device, null, null, null, false));
            DrawDevice* draw = DrawDevice.ForWindow(window);
            // Polls every 20 ms for up to 3 s until two frames have arrived; Interlocked.Read
            // reads the 64-bit counter in one step while capture writes it.
            var clock = Stopwatch.StartNew();
            while (Interlocked.Read(ref draw->Cam1.Frames) < 2 && clock.ElapsedMilliseconds < 3000) Thread.Sleep(20);
            video.Stop_Capture();
            video.CloseDevice();

            // Frames arrive at 720x576, and camera 2 got none because only one device was started.
            Assert.True(draw->Cam1.Frames >= 2);
            Assert.Equal(720, draw->Cam1.Width);
            Assert.Equal(576, draw->Cam1.Height);
            Assert.Equal(0, draw->Cam2.Frames);
        }
    }
}
