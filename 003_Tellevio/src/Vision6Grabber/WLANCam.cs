/*
 * Keeps a WLAN camera found and reachable: Start creates a WLAN client on the first adapter and a
 * one-shot timer, and each tick asks the adapter to scan. Scan results reach OnWlanNotification,
 * which hands over to LookForWLAN, while connection events reach OnWlanConnectionNotification.
 * When the adapter connects to the SSID stored in CameraSSID, SendSSDPBroadcast runs an SSDP
 * search over every local IPv4 address, fetches each device description and parses out the control
 * and live-view URLs. Only when both URLs are found does CamConnected become true and the camera
 * get its setup commands. The flags WLANConnected and CamConnected decide which interval
 * ReStartTimer uses and which state the WirelessNotification event reports.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Timers;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.IO;
using System.Net.NetworkInformation;
using Tellevio.Wireless;
using Tellevio.Wireless.Wlan;
using System.ComponentModel;



namespace Tellevio.Vision6Grabber
{
    /// <summary>
    /// Cameraname kann auch auslesen und überprüfen werden, ob ein Kamera gefunden wird
    /// Beispiel Kamera "DSC-QX30"
    /// 
    /// Es gibt auch eine change notification
    /// </summary>

    partial class WLANCam
    {

        /// <summary>
        /// Subscribers get WS_Aktive from Start, WS_Inaktive from Stop, and WS_Connected or
        /// WS_Disconnected from OnWirelessStateChange, which stays silent while inactive.
        /// </summary>
        public delegate void WirelessNotificationEventHandler(eWirelessCamState State);
        public event WirelessNotificationEventHandler WirelessNotification;

        /// <summary>
        /// Logging sink that is invoked without a null check in almost every method, including
        /// Start and Stop, so the constructor needs a non-null delegate.
        /// </summary>
        private TellevioLogWirteLine WriteLine;

        /// <summary>
        /// Should the WLANCam be running
        /// </summary>
        private bool Aktive;

        /// <summary>
        /// Time to Search for WLAN Networks
        /// </summary>
        private System.Timers.Timer SearchNetworkTimer;

        /// <summary>
        /// a background worker to handel UDP request
        /// </summary>
        private BackgroundWorker myWorker;

        /// <summary>
        /// The Tellevio.Wirless WLAN Client to handel SSID
        /// </summary>
        private WlanClient MyWlanClient;

        /// <summary>
        /// First WiFi Adapter found on System
        /// </summary>
        private WlanClient.WlanInterface MyWlanInterface;

        /// <summary>
        /// Current logged SSID
        /// </summary>
        private ValueType CameraSSID;

        /// <summary>
        /// Indicates whether WLAN is connected
        /// </summary>
        private bool WLANConnected;

        /// <summary>
        /// Address for Cam communication
        /// </summary>
        private string CameraControlURI;

        /// <summary>
        /// URI from LiveStream
        /// </summary>
        private string CameraLiveStreamUri;

        /// <summary>
        /// Camera IP addresses
        /// </summary>
        private List<Uri> XMLlocations;

        /// <summary>
        /// List of Sockets created for the different IP adresses
        /// </summary>
        private List<Socket> MySockets;

        /// <summary>
        /// CamName to search
        /// </summary>
        private string CameraName;

        /// <summary>
        /// Is the Camera connected and found
        /// </summary>
        private bool CamConnected;

        /// <summary>
        /// Scan Intervall when CamConnected
        /// </summary>
        private uint ConnectedSacnIntervall;

        /// <summary>
        /// Scan interall when not CamConnected - default: 5000
        /// </summary>
        private uint DisconnectedScanIntervall;

        /// <summary>
        /// Should try to autoconnect
        /// </summary>
        private bool AutoConnect;

        /// <summary>
        /// SSID Password
        /// </summary>
        private string WlanNetworkKey;

        /// <summary>
        /// Address and port the SSDP search is sent to
        /// </summary>
        private string SsdpHost;
        /// <summary>
        /// Default 1900, paired with SsdpHost; both form the endpoint the M-SEARCH is sent to.
        /// </summary>
        private int SsdpPort;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logWL"></param>
        /// <param name="ssdpHost">address the SSDP search is sent to</param>
        /// <param name="ssdpPort">port the SSDP search is sent to</param>
        public WLANCam(TellevioLogWirteLine logWL, string ssdpHost = "239.255.255.250", int ssdpPort = 1900)
        {
            WriteLine = logWL;
            SsdpHost = ssdpHost;
            SsdpPort = ssdpPort;
            XMLlocations = new List<Uri>();
            MySockets = new List<Socket>();
            // Zero means ReStartTimer does not re-arm the timer while connected, so there are no
            // periodic rescans until SetConnectedSacnIntervall is called.
            ConnectedSacnIntervall = 0;
            // Milliseconds; gives one scan attempt about every five seconds while no camera is
            // connected.
            DisconnectedScanIntervall = 5000;
            // Compared as a case-sensitive substring of the device's friendlyName in ParseXML.
            CameraName = "DSC-QX30";
            AutoConnect = true;
            WLANConnected = false;
            CamConnected = false;
            Aktive = false;
            CameraControlURI = "";
            CameraLiveStreamUri = "";
            WlanNetworkKey = "";

            // Holds a boxed Dot11Ssid; the empty value means no camera network has been chosen.
            // OnWlanConnectionNotification compares the connected SSID against it.
            CameraSSID = new Dot11Ssid();
        }

        /// <summary>
        /// Starts the WLAN Cam by creating a timer and trying to find Cam or connect to Cam if SSID present
        /// </summary>
        public void Start()
        {
            // A repeated Start while already active skips all setup but still raises WS_Aktive at
            // the end.
            if (!Aktive)
            {
                Aktive = true;

                // Both are null on the first call and after Stop, which sets both to null.
                if (SearchNetworkTimer == null && MyWlanClient == null)
                {
                    SearchNetworkTimer = new System.Timers.Timer();
                    SearchNetworkTimer.Elapsed += new System.Timers.ElapsedEventHandler(SearchNetworkTimer_Tick);
                    // One-shot timer: every scan cycle has to be re-armed explicitly through
                    // ReStartTimer, usually from a notification handler.
                    SearchNetworkTimer.AutoReset = false;

                    MyWlanClient = new WlanClient();

                    // Without any adapter the timer is created but never started, so nothing is
                    // scanned, yet WS_Aktive is still raised.
                    if (MyWlanClient.Interfaces.Length >= 1)
                    {
                        MyWlanInterface = MyWlanClient.Interfaces[0];
                        MyWlanInterface.WlanNotification += OnWlanNotification;
                        MyWlanInterface.WlanConnectionNotification += OnWlanConnectionNotification;

                        try
                        {
                            // Drops any existing connection so that the search starts from the
                            // disconnected state; a failure here is only logged and does not stop
                            // the start.
                            MyWlanInterface.Disconnect();
                        }

                        catch (Exception ex1)
                        {
                            WriteLine("Tellevio.Wireless: failed to Disconnect " + ex1.ToString());
                        }

                        // Both flags are false here, so the first scan follows after
                        // DisconnectedScanIntervall, 5000 ms by default.
                        ReStartTimer();
                        WriteLine("StartNetworkTimer");
                    }
                }
                else
                {
                    // Reuses the existing client and timer, and attaches the first interface and
                    // its handlers only if none is attached yet.
                    if (MyWlanClient.Interfaces.Length >= 1 && MyWlanInterface == null)
                    {
                        MyWlanInterface = MyWlanClient.Interfaces[0];
                        MyWlanInterface.WlanNotification += OnWlanNotification;
                        MyWlanInterface.WlanConnectionNotification += OnWlanConnectionNotification;
                    }

                    try
                    {
                        MyWlanInterface.Disconnect();
                    }

                    catch (Exception ex1)
                    {
                        WriteLine("Tellevio.Wireless: failed to Disconnect " + ex1.ToString());
                    }

                    ReStartTimer();
                    WriteLine("StartNetworkTimer");
                }
            }

            WirelessNotification?.Invoke(eWirelessCamState.WS_Aktive);
        }

        /// <summary>
        /// Stops the WLANCam and deleted all timers
        /// </summary>
        public void Stop()
        {
            WriteLine("WLANCam::Stop()");

            // When already inactive, Stop only logs and raises WS_Inaktive.
            if (Aktive)
            {
                Aktive = false;

                if (SearchNetworkTimer != null && MyWlanClient != null)
                {
                    SearchNetworkTimer.Stop();
                    // Removing a new delegate instance works because delegates compare equal by
                    // target and method.
                    SearchNetworkTimer.Elapsed -= new System.Timers.ElapsedEventHandler(SearchNetworkTimer_Tick);

                    if (SearchNetworkTimer != null)
                    {
                        SearchNetworkTimer.Dispose();
                    }
                    SearchNetworkTimer = null;

                    if (MyWlanInterface != null)
                    {
                        // Handlers are removed before Disconnect, so a notification caused by this
                        // disconnect does not reach OnWlanConnectionNotification.
                        MyWlanInterface.WlanNotification -= OnWlanNotification;
                        MyWlanInterface.WlanConnectionNotification -= OnWlanConnectionNotification;

                        try
                        {
                            MyWlanInterface.Disconnect();
                        }
                        catch (Exception ex1)
                        {
                            WriteLine("Tellevio.Wireless: failed to Disconnect " + ex1.ToString());
                        }
                    }

                    MyWlanInterface = null;

                    // The client is disposed only if its type implements IDisposable.
                    if (MyWlanClient as IDisposable != null)
                    {
                        ((IDisposable)MyWlanClient).Dispose();
                    }
                    MyWlanClient = null;

                }

                // Resets all discovery state so that a later Start runs the whole search again
                // from scratch.
                WLANConnected = false;
                CamConnected = false;
                CameraControlURI = "";
                CameraLiveStreamUri = "";

                CameraSSID = new Dot11Ssid();
            }

            WirelessNotification?.Invoke(eWirelessCamState.WS_Inaktive);
        }

        /// <summary>
        /// Is cam active
        /// </summary>
        /// <returns></returns>
        public bool isAktive()
        {
            return Aktive;
        }

        /// <summary>
        /// Is cam connected
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            return CamConnected;
        }

        /// <summary>
        /// Set autoconnect
        /// </summary>
        /// <param name="value"></param>
        public void SetAutoConnect(bool value)
        {
            AutoConnect = value;
        }

        /// <summary>
        /// Set WifiCam name
        /// </summary>
        /// <param name="name"></param>
        public void SetCameraName(string name)
        {
            CameraName = name;
        }

        /// <summary>
        /// Get the live stream form the WifiCam
        /// </summary>
        /// <returns></returns>
        public string GetCameraLiveStreamUri()
        {
            return CameraLiveStreamUri;
        }

        /// <summary>
        /// Set ScansIntervall for connected state
        /// </summary>
        /// <param name="intervall"></param>
        public void SetConnectedSacnIntervall(uint intervall)
        {
            // The input is in minutes: 2 gives 120000 ms, and 0 gives 60000 ms. Because of this, a
            // zero interval (no rescans while connected) cannot be set again through this method.
            // The uint product wraps for inputs above 71582; for example, 71583 gives 12704 ms.
            if (intervall > 0)
            {
                ConnectedSacnIntervall = intervall * 60000;
            }
            else
            {
                ConnectedSacnIntervall = 60000;
            }

            WriteLine("ConnectedSacnIntervall: " + ConnectedSacnIntervall);
            // Applies the new value at once if the timer exists; before Start the timer is null
            // and this call does nothing.
            ReStartTimer();
        }

        /// <summary>
        /// Set scannIintervall for disconnected state
        /// </summary>
        /// <param name="intervall"></param>
        public void SetDisconnectedScanIntervall(uint intervall)
        {
            if (intervall > 0)
            {
                // The input is in seconds: 10 gives 10000 ms, and 0 falls back to 5000 ms.
                DisconnectedScanIntervall = intervall * 1000;
            }
            else
            {
                DisconnectedScanIntervall = 5000;
            }

            WriteLine("DisconnectedScanIntervall: " + DisconnectedScanIntervall);
            ReStartTimer();
        }

        /// <summary>
        /// Set SSID password
        /// </summary>
        /// <param name="key"></param>
        public void SetWlanNetworkKey(string key)
        {
            WlanNetworkKey = key;
        }

        /// <summary>
        /// Starts ZoomOut and ZoomOut Stop is stop is not called the wificam keeps zooming out
        /// </summary>
        public void ZoomOutStart()
        {
            string JsonCmdResponse = null;
            string message = null;

            // JSON-RPC body for the control URI; SendJSONRequest returns an empty string when no
            // camera is known, and that empty string is what gets logged.
            message = "{\n" +
                        "\"method\": \"actZoom\",\n" +
                        "\"params\": [\"out\",\"start\"],\n" +
                        "\"id\": 1,\n" +
                        "\"version\": \"1.0\"\n" +
                        "}";

            JsonCmdResponse = SendJSONRequest(message);

            WriteLine(JsonCmdResponse);


        }

        /// <summary>
        /// Start ZoomIN and ZoomIn stop has to be called to for zooming
        /// </summary>
        public void ZoomInStart()
        {
            string JsonCmdResponse = null;
            string message = null;

            // Zooming continues until ZoomStop sends the stop action.
            message = "{\n" +
                        "\"method\": \"actZoom\",\n" +
                        "\"params\": [\"in\",\"start\"],\n" +
                        "\"id\": 1,\n" +
                        "\"version\": \"1.0\"\n" +
                        "}";

            JsonCmdResponse = SendJSONRequest(message);

            WriteLine(JsonCmdResponse);

        }

        /// <summary>
        /// Stops
        /// </summary>
        public void ZoomStop()
        {
            string JsonCmdResponse = null;
            string message = null;

            // The stop uses the "in" direction and is the only stop command this class sends,
            // after zooming in or out.
            message = "{\n" +
                        "\"method\": \"actZoom\",\n" +
                        "\"params\": [\"in\",\"stop\"],\n" +
                        "\"id\": 1,\n" +
                        "\"version\": \"1.0\"\n" +
                        "}";

            JsonCmdResponse = SendJSONRequest(message);

            WriteLine(JsonCmdResponse);
        }

        /// <summary>
        /// Wlan Notification event handler
        /// </summary>
        /// <param name="notifyData"></param>
        private void OnWlanNotification(WlanNotificationData notifyData)
        {
            // Only notifications from the ACM source are handled here; the MSM source is handled
            // in OnWlanConnectionNotification.
            if (notifyData.notificationSource == WlanNotificationSource.ACM)
            {
                switch (notifyData.notificationCode)
                {
                    case (int)WlanNotificationCodeAcm.ScanComplete:
                        WriteLine("Scan for Networks complete");
                        // The scan results are evaluated here; LookForWLAN decides which network
                        // to join.
                        LookForWLAN();
                        break;

                    case (int)WlanNotificationCodeAcm.ScanFail:
                        WriteLine("Scan for Networks failed");
                        // Because the timer is one-shot, a failed scan must re-arm it, or scanning
                        // would stop for good.
                        ReStartTimer();
                        break;

                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Wlan Connection notification event handler
        /// </summary>
        /// <param name="notifyData"></param>
        /// <param name="connNotifyData"></param>
        private void OnWlanConnectionNotification(WlanNotificationData notifyData, WlanConnectionNotificationData connNotifyData)
        {


            WlanClient.WlanInterface[] interfaces = null;

            WlanClient.WlanInterface myInterface = null;


           

            switch (notifyData.notificationSource)
            {

                case WlanNotificationSource.ACM:
                    // A failed connection attempt only re-arms the timer, so the next scan cycle
                    // can try again.
                    if (notifyData.notificationCode == (int)WlanNotificationCodeAcm.ConnectionAttemptFail)
                    {
                        ReStartTimer();
                    }
                    break;

                case WlanNotificationSource.MSM:

                    switch (notifyData.notificationCode)
                    {


                        case ((int)WlanNotificationCodeMsm.Connected):

                            // A separate client instance is created just to read the interfaces'
                            // current connections.
                            WlanClient WlanClient = new WlanClient();
                            interfaces = WlanClient.Interfaces;

                            // The break at the end of the try leaves the loop after the first
                            // interface that reports a connection. A mismatching SSID ends the
                            // loop too, and an exception moves on to the next interface.
                            for (int ndx = 0; ndx < interfaces.Length; ++ndx)
                            {
                                myInterface = interfaces[ndx];

                                try
                                {

                                    WlanConnectionAttributes connAttr;
                                    connAttr = myInterface.CurrentConnection;
                                    Dot11Ssid SSID = connAttr.wlanAssociationAttributes.dot11Ssid;

                                    // Only a connection to the SSID stored in CameraSSID starts
                                    // discovery; any other network is left connected without
                                    // further action.
                                    if (GetStringForSSID(SSID) == GetStringForSSID(this.CameraSSID))
                                    {
                                        WriteLine("Connecting to Networks done.");

                                        WLANConnected = true;

                                        // Runs synchronously on the notification thread and blocks
                                        // it for at least one second per local IPv4 address, plus
                                        // the description downloads.
                                        SendSSDPBroadcast();

                                        // Reports Connected only if discovery set CamConnected;
                                        // after a successful discovery SendSSDPBroadcast has
                                        // already reported once, so subscribers see Connected
                                        // twice.
                                        OnWirelessStateChange();
                                    }

                                    break;
                                }
                                catch (Exception ex)
                                {
                                    WriteLine("Tellevio.Wireless: " + ex.Message);
                                    try
                                    {
                                        // Reading the current connection failed, so the adapter is
                                        // disconnected and the scan cycle starts again.
                                        MyWlanInterface.Disconnect();
                                    }

                                    catch (Exception ex3)
                                    {
                                        WriteLine("Tellevio.Wireless: failed to Disconnect " + ex3.ToString());
                                    }

                                    ReStartTimer();
                                }
                            }

                            break;
                        case ((int)WlanNotificationCodeMsm.Disconnected):

                            WriteLine("Network Disconnected");

                            // The flags are cleared before ReStartTimer, so the timer uses the
                            // disconnected interval and the next report is Disconnected.
                            CamConnected = false;
                            WLANConnected = false;

                            CameraSSID = new Dot11Ssid();

                            ReStartTimer();

                            OnWirelessStateChange();
                            break;

                        default:
                            break;
                    }

                    break;

                default:
                    WriteLine("Tellevio.Wireless: irrelevant notification " + notifyData.notificationSource.ToString() + " code: " + notifyData.notificationCode.ToString());


                    break;
            }
        }

        /// <summary>
        /// Reports the current connection state while active
        /// </summary>
        private void OnWirelessStateChange()
        {
            // Nothing is reported while inactive; Connected needs both the WLAN link and a parsed
            // camera description.
            if (Aktive)
            {
                if (WLANConnected && CamConnected)
                {
                    WirelessNotification?.Invoke(eWirelessCamState.WS_Connected);
                }
                else
                {
                    WirelessNotification?.Invoke(eWirelessCamState.WS_Disconnected);
                }
            }
        }

        /// <summary>
        /// Search WLAN Timer handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchNetworkTimer_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            WriteLine("Scanning for Networks");

            // The scan runs asynchronously; its result arrives as ScanComplete or ScanFail in
            // OnWlanNotification, and these re-arm the timer.
            MyWlanInterface.Scan();

            SearchNetworkTimer.Stop();


        }

        /// <summary>
        /// Start the Timer with the apropiate intervall depending on the wlan state
        /// </summary>
        private void ReStartTimer()
        {
            // Does nothing before Start and after Stop, when the timer is null.
            if (SearchNetworkTimer != null)
            {
                if (WLANConnected && CamConnected)
                {
                    // With ConnectedSacnIntervall at 0 the timer stays disarmed while connected,
                    // so scanning pauses until the connection drops.
                    if (ConnectedSacnIntervall > 0)
                    {
                        SearchNetworkTimer.Interval = ConnectedSacnIntervall;
                        SearchNetworkTimer.Start();
                    }
                }
                else
                {
                    // System.Timers.Timer rejects an interval of zero or less, so 5000 ms is
                    // restored here.
                    if (DisconnectedScanIntervall == 0)
                    {
                        DisconnectedScanIntervall = 5000;
                    }

                    SearchNetworkTimer.Interval = DisconnectedScanIntervall;
                    SearchNetworkTimer.Start();
                }

                WriteLine("RestartTimer");
                // The interval is logged even when the timer was not re-armed.
                WriteLine("TimerIntervall: " + SearchNetworkTimer.Interval);
            }

        }

        // ************************** SSDP INTEGRATION START **************************

        /// <summary>
        /// Create an 8-bit unicode string byte array for a SSDP message with the requested format and device name.
        /// </summary>
        /// <param name="authority"></param>
        /// <returns></returns>
        private byte[] CreateSsdpRequest(string authority)
        {
            System.Text.Encoding encoding = null;

            string message = "M-SEARCH * HTTP/1.1" + "\r\n" +
                                                     "HOST: " + authority + "\r\n" +
                                                     "ST: urn:schemas-sony-com:service:ScalarWebAPI:1" + "\r\n" +
                                                     "MAN: \"ssdp:discover\"" + "\r\n" +
                                                     "MX: 1" + "\r\n" +
                                                     "" + "\r\n";
            encoding = new System.Text.UTF8Encoding();
            return encoding.GetBytes(message);
        }

        /// <summary>
        /// Parse the received response packet to find the IXML location.
        /// </summary>
        /// <param name="responsebuf"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private Uri ParseSsdpResponse(byte[] responsebuf, int len)
        {
            System.Text.Encoding encoding = null;

            encoding = new System.Text.UTF8Encoding();
            String data = encoding.GetString(responsebuf, 0, len);
            char[] delimiters = new char[] { '\r', '\n' };
            // Splitting on CR and LF separately leaves empty entries between them, which simply
            // fail the prefix test.
            string[] lines = data.Split(delimiters);

            for (int ndx = 0; ndx < lines.Length; ++ndx)
            {
                String line = lines[ndx];
                // The header name is matched in any case; Substring(9) drops the nine characters
                // of "location:", and Trim removes the spaces before the URL.
                if (line.ToLowerInvariant().StartsWith("location:"))
                {
                    return new Uri(line.Substring(9).Trim());
                }
            }

            // Null means the datagram carried no Location header, and DoWork then skips it.
            return null;
        }

        /// <summary>
        /// Retrieve the XML
        /// </summary>
        /// <param name="myXML"></param>
        private void getXML(Uri myXML)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            Stream receiveStream = null;

            // Synchronous HTTP GET; exceptions from the request are not caught here and reach
            // SendSSDPBroadcast.
            request = (HttpWebRequest)HttpWebRequest.Create(myXML);
            response = (HttpWebResponse)request.GetResponse();
            receiveStream = response.GetResponseStream();

            // Parse the resulting XML...
            ParseXML(receiveStream);
            receiveStream.Close();
            response.Close();
        }

        /// <summary>
        /// Reads one device description and writes CameraControlURI and CameraLiveStreamUri.
        /// CamConnected is set only if both end up non-empty.
        /// </summary>
        private void ParseXML(Stream XMLStream)
        {
            XmlReader myReader = null;
            XmlReaderSettings mySettings = null;
            string Tagname = null;
            string ServiceType = null;

            WriteLine("Parsing CamInformation...");

            myReader = null;
            try
            {
                mySettings = new XmlReaderSettings();
                mySettings.ValidationType = ValidationType.None;
                myReader = XmlReader.Create(XMLStream, mySettings);

                while (myReader.Read())
                {
                    if (string.Compare(myReader.Name, "friendlyName") == 0)
                    {
                        // ReadElementContentAsString moves the reader past the element, so the
                        // checks below already see the next node.
                        Tagname = myReader.ReadElementContentAsString();
                        // A device whose friendlyName does not contain CameraName clears both URIs
                        // and stops parsing this document, so a non-matching device cannot leave
                        // partial results.
                        if (!Tagname.Contains(CameraName))
                        {
                            CameraControlURI = "";
                            CameraLiveStreamUri = "";
                            break;
                        }
                    }

                    // Walks one service block. The ActionList URL counts only if a service type
                    // containing "camera" came before it in the same block, and the block ends at
                    // an end element whose name contains the service tag.
                    if (string.Compare(myReader.Name, "av:X_ScalarWebAPI_Service") == 0)
                    {
                        bool CamMatch = false;

                        while (myReader.Read())
                        {
                            if (string.Compare(myReader.Name, "av:X_ScalarWebAPI_ServiceType") == 0)
                            {
                                ServiceType = myReader.ReadElementContentAsString();
                                if (ServiceType.Contains("camera"))
                                {
                                    CamMatch = true;
                                }
                            }

                            if (string.Compare(myReader.Name, "av:X_ScalarWebAPI_ActionList_URL") == 0 && CamMatch)
                            {
                                CameraControlURI = myReader.ReadElementContentAsString();

                                // The control URI is the action-list URL with "/camera" appended;
                                // SendJSONRequest posts all commands to it.
                                CameraControlURI = CameraControlURI + "/camera";
                            }

                            if (myReader.Name.Contains("av:X_ScalarWebAPI_Service") && myReader.NodeType == XmlNodeType.EndElement)
                            {
                                break;
                            }

                        }

                    }

                    if (string.Compare(myReader.Name, "av:X_ScalarWebAPI_ImagingDevice") == 0)
                    {
                        // Takes the first LiveView URL after the imaging-device tag and stops
                        // looking for more.
                        while (myReader.Read())
                        {
                            if (string.Compare(myReader.Name, "av:X_ScalarWebAPI_LiveView_URL") == 0)
                            {
                                CameraLiveStreamUri = myReader.ReadElementContentAsString();
                                break;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Parse errors are only logged; URIs read before the error stay set and can still
                // satisfy the check below.
                WriteLine(ex.ToString());
            }
            finally
            {
                if (myReader != null)
                {
                    myReader.Close();
                }
            }

            // CamConnected is only ever set to true here; it is cleared in Stop and on a
            // Disconnected notification.
            if (CameraControlURI != "" && CameraLiveStreamUri != "")
            {
                CamConnected = true;
                WriteLine("CamInformation succesfully parsed.");
            }

            WriteLine("Parsing CamInformation done.");
        }


        /// <summary>
        /// Receives SSDP responses on all sockets and collects the XML locations
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            Uri url = null;

            byte[] responsebuf = null;
            int bytesIn;


            EndPoint senderEP = null;

            // One receive buffer is shared by all sockets; each datagram is parsed before the next
            // receive overwrites it.
            responsebuf = new byte[51201];

            // each socket is read until it is closed after its search; the worker ends when all are closed
            int open = MySockets.Count;
            // Each pass calls ReceiveFrom on every socket in turn and counts the calls that
            // returned data. A socket closed by SendSSDPBroadcast throws instead and is not
            // counted, so the loop ends on the first pass in which no socket delivered anything.
            // An empty socket list ends the worker at once.
            while (open > 0)
            {
                open = 0;
                foreach (Socket MySocket in MySockets)
                {
                    try
                    {
                        senderEP = new IPEndPoint(IPAddress.Any, 0);

                        // Blocks until a datagram arrives or the socket is closed, so a quiet
                        // socket holds up the sockets after it in the list.
                        bytesIn = MySocket.ReceiveFrom(responsebuf, ref senderEP);
                        open++;

                        url = ParseSsdpResponse(responsebuf, bytesIn);

                        if (url != null)
                        {
                            // Shared with SendSSDPBroadcast, which reads the list only after the
                            // worker has finished; duplicate responses add duplicate URLs, and
                            // each one is fetched.
                            XMLlocations.Add(url);
                        }

                    }
                    catch (SocketException socketEx)
                    {
                        WriteLine("Locking for WirelessCam BGworker Exeption: " + socketEx.Message);
                        WriteLine("Type: " + socketEx.GetType().ToString());
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }

        }

        #region DigitalZoom

        /// <summary>
        /// Sends an SSDP search on all network interfaces and reads the camera information
        /// </summary>
        private void SendSSDPBroadcast()
        {
            Socket mySocket = null;

            int Ndx;

            IEnumerator<UnicastIPAddressInformation> enu_ip;
            NetworkInterface NetI;

            IPEndPoint multicastEp = null;

            UnicastIPAddressInformation ip;

            NetworkInterface[] NetIs = null;
            List<IPAddress> IPList = null;

            byte[] sendbuf = null;

            WriteLine("Locking for WirelessCam...");

            // SsdpHost must be a literal IP address; IPAddress.Parse throws on anything else.
            multicastEp = new IPEndPoint(IPAddress.Parse(SsdpHost), SsdpPort);

            // Clears the results of any earlier search before new sockets and responses are
            // collected.
            XMLlocations.Clear();
            MySockets.Clear();

            IPList = new List<IPAddress>();

            // a search sent to this machine goes out on loopback only
            if (IPAddress.IsLoopback(multicastEp.Address))
            {
                IPList.Add(IPAddress.Loopback);
            }

            // For a loopback target, no real interfaces are enumerated, so exactly one socket is
            // created.
            NetIs = IPAddress.IsLoopback(multicastEp.Address) ? new NetworkInterface[0] : NetworkInterface.GetAllNetworkInterfaces();

            for (Ndx = 0; Ndx < NetIs.Length; Ndx++)
            {
                NetI = NetIs[Ndx];

                // Only interfaces that are up and not loopback contribute addresses, and only
                // their IPv4 addresses, matching the InterNetwork sockets below.
                if (NetI.OperationalStatus == OperationalStatus.Up && NetI.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    enu_ip = NetI.GetIPProperties().UnicastAddresses.GetEnumerator();

                    try
                    {
                        while (enu_ip.MoveNext())
                        {
                            ip = enu_ip.Current;

                            if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                IPList.Add(ip.Address);
                            }
                        }
                    }
                    finally
                    {
                        enu_ip.Dispose();
                    }
                }
            }

            foreach (IPAddress IP in IPList)
            {
                // One UDP socket per local IPv4 address, bound to an ephemeral port, so each
                // search goes out from that address and its answers come back to the same socket.
                mySocket = new Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, ProtocolType.Udp);
                mySocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                if (!IPAddress.IsLoopback(multicastEp.Address))
                {
                    // Joins the multicast group; loopback targets are unicast and skip this step.
                    mySocket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.IP, System.Net.Sockets.SocketOptionName.AddMembership, new System.Net.Sockets.MulticastOption(multicastEp.Address));
                }
                // TTL 1 keeps the search on the local subnet.
                mySocket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.IP, System.Net.Sockets.SocketOptionName.MulticastTimeToLive, 1);
                mySocket.Bind(new IPEndPoint(IP, 0));

                MySockets.Add(mySocket);
            }

            // The worker is started before any send, so receiving runs while the searches go out
            // one after another.
            myWorker = new BackgroundWorker();
            myWorker.DoWork += new DoWorkEventHandler(DoWork);
            myWorker.RunWorkerAsync();

            sendbuf = CreateSsdpRequest(multicastEp.ToString());

            foreach (Socket OnSocket in MySockets)
            {
                try
                {
                    // After the send, the one-second wait gives devices time to answer within MX
                    // 1. Close then ends this socket's receive in DoWork, so three addresses take
                    // about three seconds in total.
                    OnSocket.SendTo(sendbuf, multicastEp);//UDP muticast available
                    System.Threading.Thread.Sleep(1000);
                }
                catch (SocketException ex)
                {
                    WriteLine("Locking for WirelessCam send Exeption: " + ex.Message);
                }
                OnSocket.Close();
            }


            // Polls until DoWork has finished, so XMLlocations is complete before it is read.
            while (myWorker.IsBusy)
            {

                Thread.Sleep(100);
            }

            if (myWorker != null)
            {
                myWorker.Dispose();
            }

            myWorker = null;

            //Search CameraURI
            foreach (Uri on_url in XMLlocations)
            {
                getXML(on_url);
            }


            if (WLANConnected && CamConnected)
            {
                // Setup commands go to the new control URI before the state is reported; the sleep
                // gives the camera time to apply them.
                DigitalZoomOn();
                ShootModeStill();
                System.Threading.Thread.Sleep(1000);
                OnWirelessStateChange();
                // The flags are both true here, so the timer gets the connected interval, or stays
                // disarmed if that interval is 0.
                ReStartTimer();
            }
            else
            {
                try
                {
                    // No matching camera answered, so the network is dropped and the scan cycle
                    // restarts with the disconnected interval.
                    MyWlanInterface.Disconnect();
                }

                catch (Exception ex2)
                {
                    WriteLine("Tellevio.Wireless: failed to Disconnect " + ex2.ToString());
                }

                ReStartTimer();
            }

            WriteLine("Locking for WirelessCam done.");
        }

        /// <summary>
        /// Sending JSON Command to control Camera
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private string SendJSONRequest(string message)
        {
            HttpWebRequest Request;
            StreamWriter RequestWriter;
            StreamReader ResponseStream;

            string Response = null;

            Request = null;
            RequestWriter = null;

            HttpWebResponse webResponse = null;
            ResponseStream = null;

            Response = "";

            // Without a discovered control URI no request is made and an empty string is returned.
            if (CameraControlURI != "")
            {

                try
                {
                    Request = (HttpWebRequest)WebRequest.Create(CameraControlURI);
                    Request.ContentType = "text/json";
                    Request.Method = "POST";

                    // The request stream must be written and closed before GetResponse sends the
                    // POST.
                    RequestWriter = new StreamWriter(Request.GetRequestStream());

                    RequestWriter.Write(message);
                    RequestWriter.Flush();
                    RequestWriter.Close();

                    webResponse = (HttpWebResponse)Request.GetResponse();


                    ResponseStream = new StreamReader(webResponse.GetResponseStream());

                    Response = ResponseStream.ReadToEnd();
                    ResponseStream.Close();

                }
                catch (Exception ex)
                {
                    // A failure is only logged; the caller then receives an empty string.
                    WriteLine("SendComman to WirelessCam faield: " + ex.Message);
                }



            }

            return Response;
        }

        /// <summary>
        /// Switch camera to Still shoot mode
        /// </summary>
        private void ShootModeStill()
        {
            string JsonCmdResponse = null;
            string message = null;

            // Sent once after each successful discovery.
            message = "{\n" +
                        "\"method\": \"setShootMode\",\n" +
                        "\"params\": [\"still\"],\n" +
                        "\"id\": 1,\n" +
                        "\"version\": \"1.0\"\n" +
                        "}";

            JsonCmdResponse = SendJSONRequest(message);

            WriteLine(JsonCmdResponse);
        }

        /// <summary>
        /// Turns Cameras Digitalzoom on.
        /// </summary>
        private void DigitalZoomOn()
        {
            string JsonCmdResponse = null;
            string message = null;

            // Sent once after each successful discovery, before the shoot mode is set.
            message = "{\n" +
                        "\"method\": \"setZoomSetting\",\n" +
                        "\"params\": [\n" +
                        "{\n" +
                        "\"zoom\" : \"On:Clear Image Zoom\"" + "\n" +
                        "}\n" +
                        "],\n" +
                        "\"id\": 1,\n" +
                        "\"version\": \"1.0\"\n" +
                        "}";

            JsonCmdResponse = SendJSONRequest(message);

            WriteLine(JsonCmdResponse);
        }
        #endregion
    }

    
}
