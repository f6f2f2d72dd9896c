// Stand-in for the WLAN camera that Tellevio.Vision6Grabber.WLANCam finds and drives (not the camera itself):
// on a loopback address it answers the SSDP search (M-SEARCH), serves the device description that WLANCam parses
// and takes the JSON-RPC calls of the camera service (actZoom, setShootMode, setZoomSetting ...), keeping each
// search and call it received so that a caller can read back what reached it.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace WlanCameraStandIn
{
    /// <summary>
    /// Plays the camera on loopback. A UDP socket answers each M-SEARCH that carries MAN:
    /// "ssdp:discover" with a LOCATION pointing at /dd.xml on its own HTTP listener. That
    /// description names /api as the camera service URL, and POSTs to /api/camera are taken as
    /// JSON-RPC calls. The constructor starts both loops as background tasks, and they run until
    /// Dispose closes the socket and the listener. Searches and calls are recorded under a lock on
    /// their list. Only actZoom, setShootMode and setZoomSetting get result [0]; any other method
    /// gets error 12.
    /// </summary>
    public sealed class WlanCamera : IDisposable
    {
        private readonly UdpClient Ssdp;
        private readonly HttpListener Http;

        public string FriendlyName { get; }
        public int HttpPort { get; }
        public IPEndPoint SearchEndPoint => (IPEndPoint)Ssdp.Client.LocalEndPoint;
        public string LiveViewUrl => "http://127.0.0.1:" + HttpPort + "/liveview";

        /// <summary>M-SEARCH requests received, as sent</summary>
        public List<string> Searches { get; } = new List<string>();

        /// <summary>JSON-RPC calls received: method and its params as JSON text</summary>
        public List<(string Method, string Params)> Calls { get; } = new List<(string, string)>();

        public WlanCamera(string friendlyName, int ssdpPort = 0)
        {
            FriendlyName = friendlyName;
            Ssdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, ssdpPort));
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            HttpPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Http = new HttpListener();
            Http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
            Http.Start();
            Task.Run(AnswerSearches);
            Task.Run(Serve);
        }

        private async Task AnswerSearches()
        {
            while (true)
            {
                UdpReceiveResult packet;
                try { packet = await Ssdp.ReceiveAsync(); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { return; }
                string request = Encoding.UTF8.GetString(packet.Buffer);
                if (!request.StartsWith("M-SEARCH * HTTP/1.1") || !request.Contains("MAN: \"ssdp:discover\""))
                {
                    continue;
                }
                lock (Searches) Searches.Add(request);
                string st = request.Split("\r\n").FirstOrDefault(l => l.StartsWith("ST:"))?.Substring(3).Trim() ?? "";
                string answer = "HTTP/1.1 200 OK\r\n" +
                                "CACHE-CONTROL: max-age=1800\r\n" +
                                "EXT:\r\n" +
                                "LOCATION: http://127.0.0.1:" + HttpPort + "/dd.xml\r\n" +
                                "ST: " + st + "\r\n" +
                                "USN: uuid:00000000-0000-0000-0000-000000000001::" + st + "\r\n\r\n";
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                await Ssdp.SendAsync(bytes, bytes.Length, packet.RemoteEndPoint);
            }
        }

        private async Task Serve()
        {
            while (Http.IsListening)
            {
                HttpListenerContext context;
                try { context = await Http.GetContextAsync(); }
                catch (Exception) { return; }
                string path = context.Request.Url.AbsolutePath;
                string body;
                if (context.Request.HttpMethod == "GET" && path == "/dd.xml")
                {
                    body = Description();
                    context.Response.ContentType = "text/xml";
                }
                else if (context.Request.HttpMethod == "POST" && path == "/api/camera")
                {
                    body = Call(new StreamReader(context.Request.InputStream).ReadToEnd());
                    context.Response.ContentType = "application/json";
                }
                else
                {
                    context.Response.StatusCode = 404;
                    body = "";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Description()
        {
            string baseUrl = "http://127.0.0.1:" + HttpPort;
            return "<?xml version=\"1.0\"?>\n" +
                   "<root xmlns=\"urn:schemas-upnp-org:device-1-0\" xmlns:av=\"urn:schemas-stand-in:av\">\n" +
                   "  <device>\n" +
                   "    <friendlyName>" + FriendlyName + "</friendlyName>\n" +
                   "    <av:X_ScalarWebAPI_DeviceInfo>\n" +
                   "      <av:X_ScalarWebAPI_ServiceList>\n" +
                   "        <av:X_ScalarWebAPI_Service>\n" +
                   "          <av:X_ScalarWebAPI_ServiceType>camera</av:X_ScalarWebAPI_ServiceType>\n" +
                   "          <av:X_ScalarWebAPI_ActionList_URL>" + baseUrl + "/api</av:X_ScalarWebAPI_ActionList_URL>\n" +
                   "        </av:X_ScalarWebAPI_Service>\n" +
                   "      </av:X_ScalarWebAPI_ServiceList>\n" +
                   "      <av:X_ScalarWebAPI_ImagingDevice>\n" +
                   "        <av:X_ScalarWebAPI_LiveView_URL>" + LiveViewUrl + "</av:X_ScalarWebAPI_LiveView_URL>\n" +
                   "      </av:X_ScalarWebAPI_ImagingDevice>\n" +
                   "    </av:X_ScalarWebAPI_DeviceInfo>\n" +
                   "  </device>\n" +
                   "</root>\n";
        }

        private string Call(string request)
        {
            using JsonDocument doc = JsonDocument.Parse(request);
            JsonElement root = doc.RootElement;
            string method = root.GetProperty("method").GetString();
            string id = root.TryGetProperty("id", out JsonElement idEl) ? idEl.GetRawText() : "0";
            lock (Calls) Calls.Add((method, root.TryGetProperty("params", out JsonElement p) ? p.GetRawText() : "[]"));
            switch (method)
            {
                case "actZoom":
                case "setShootMode":
                case "setZoomSetting":
                    return "{\"result\": [0], \"id\": " + id + "}";
                default:
                    return "{\"error\": [12, \"No Such Method\"], \"id\": " + id + "}";
            }
        }

        public void Dispose()
        {
            Ssdp.Dispose();
            Http.Close();
        }
    }
}
