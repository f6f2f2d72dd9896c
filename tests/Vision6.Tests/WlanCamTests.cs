using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Tellevio.Vision6Grabber;
using Tellevio.Wireless;
using WlanCameraStandIn;
using Xunit;

namespace Vision6.Tests
{
    [CollectionDefinition(nameof(WlanCamTests), DisableParallelization = true)]
    public class WlanCamCollection { }

    // WLANCam against the WLAN stand-in (the camera's network is in stubs/wlan-networks.txt) and the stand-in camera,
    // whose SSDP search goes to a loopback port instead of the multicast address. WLANCam listens for the camera's
    // answer for one second, so these tests run alone, not beside the other classes.
    [Collection(nameof(WlanCamTests))]
    public class WlanCamTests
    {
        const string CameraName = "WLAN stand-in camera";

        /// <summary>
        /// These lists are written from WLANCam's callbacks and read by the test, so each access
        /// takes the list's lock.
        /// </summary>
        readonly List<eWirelessCamState> states = new List<eWirelessCamState>();
        readonly List<string> log = new List<string>();
        readonly ManualResetEventSlim searchDone = new ManualResetEventSlim();

        string Log()
        {
            lock (log) return string.Join("\n", log);
        }

        eWirelessCamState[] States()
        {
            lock (states) return states.ToArray();
        }

        WLANCam Start(int ssdpPort)
        {
            var cam = new WLANCam(line =>
            {
                lock (log) log.Add(line);
                // Only this exact log line releases Start, marking the end of the search.
                if (line == "Locking for WirelessCam done.") searchDone.Set();
            }, "127.0.0.1", ssdpPort);
            cam.WirelessNotification += s => { lock (states) states.Add(s); };
            cam.SetCameraName(CameraName);
            cam.SetWlanNetworkKey("standin-key");
            cam.SetDisconnectedScanIntervall(1);
            cam.Start();
            // Fails after 20 s, with everything WLANCam logged so far as the message.
            Assert.True(searchDone.Wait(TimeSpan.FromSeconds(20)), Log());
            return cam;
        }

        [Fact]
        public void CameraIsFoundOnLoopback_AndZoomInSendsActZoom()
        {
            using var camera = new WlanCamera(CameraName);
            WLANCam cam = Start(camera.SearchEndPoint.Port);
            try
            {
                Assert.True(cam.IsConnected(), Log());
                Assert.Contains(eWirelessCamState.WS_Connected, States());
                Assert.Equal(camera.LiveViewUrl, cam.GetCameraLiveStreamUri());
                Assert.Single(camera.Searches);
                string profile = new WlanClient().Interfaces[0].GetProfileXml("DIRECT-Tv6s:" + CameraName);
                Assert.Contains("<keyMaterial>standin-key</keyMaterial>", profile);
                Assert.Contains("<connectionMode>auto</connectionMode>", profile);

                cam.ZoomInStart();

                lock (camera.Calls)
                {
                    Assert.Equal(new[] { "setZoomSetting", "setShootMode", "actZoom" }, camera.Calls.Select(c => c.Method));
                    Assert.Equal("[\"still\"]", camera.Calls[1].Params);
                    Assert.Equal("[\"in\",\"start\"]", camera.Calls[2].Params);
                }

                // started again after a stop, it searches and finds the camera again
                cam.Stop();
                // Reset first, so the wait below ends on the second search and not on the first.
                searchDone.Reset();
                cam.Start();
                Assert.True(searchDone.Wait(TimeSpan.FromSeconds(20)), Log());
                Assert.True(cam.IsConnected(), Log());
            }
            finally
            {
                cam.Stop();
            }
        }

        [Fact]
        public void NoCameraAnswersTheSearch_StaysDisconnected()
        {
            int port;
            // Takes a free loopback UDP port and closes the socket at once, so no one answers a
            // search sent there.
            using (var free = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                port = ((IPEndPoint)free.Client.LocalEndPoint).Port;
            }
            WLANCam cam = Start(port);
            try
            {
                Assert.False(cam.IsConnected());
                // Without a camera the live stream address is an empty string, and WS_Disconnected
                // is reported while WS_Connected never is.
                Assert.Equal("", cam.GetCameraLiveStreamUri());
                Assert.DoesNotContain(eWirelessCamState.WS_Connected, States());
                Assert.Contains(eWirelessCamState.WS_Disconnected, States());
            }
            finally
            {
                cam.Stop();
            }
        }
    }
}
