// Stand-in for the Windows WLAN service wrapper (Tellevio.Wireless / Tellevio.Wireless.Wlan): one plain wireless
// interface that scans (and reports the scan as done) and disconnects; it is connected to no network.
using System;
using System.Threading;
using Tellevio.Wireless.Wlan;

namespace Tellevio.Wireless.Wlan
{
    public enum WlanNotificationSource { None = 0, OneX = 0x04, ACM = 0x08, MSM = 0x10, Security = 0x20, IHV = 0x40 }
    public enum WlanNotificationCodeAcm
    {
        AutoconfEnabled = 1, AutoconfDisabled, BackgroundScanEnabled, BackgroundScanDisabled, BssTypeChange, PowerSettingChange,
        ScanComplete, ScanFail, ConnectionStart, ConnectionComplete, ConnectionAttemptFail, FilterListChange, InterfaceArrival,
        InterfaceRemoval, ProfileChange, ProfileNameChange, ProfilesExhausted, NetworkNotAvailable, NetworkAvailable, Disconnecting, Disconnected,
    }
    public enum WlanNotificationCodeMsm
    {
        Associating = 1, Associated, Authenticating, Connected, RoamingStart, RoamingEnd, RadioStateChange, SignalQualityChange,
        Disassociating, Disconnected, PeerJoin, PeerLeave, AdapterRemoval, AdapterOperationModeChange,
    }

    public struct Dot11Ssid
    {
        public uint SSIDLength;
        public byte[] SSID;
    }

    public struct WlanNotificationData
    {
        public WlanNotificationSource notificationSource;
        public int notificationCode;
        public Guid interfaceGuid;
    }

    public struct WlanAssociationAttributes
    {
        public Dot11Ssid dot11Ssid;
    }

    public struct WlanConnectionAttributes
    {
        public string profileName;
        public WlanAssociationAttributes wlanAssociationAttributes;
    }

    public struct WlanConnectionNotificationData
    {
        public string profileName;
        public Dot11Ssid dot11Ssid;
    }
}

namespace Tellevio.Wireless
{
    public class WlanClient : IDisposable
    {
        public WlanInterface[] Interfaces { get; } = { new WlanInterface() };

        public void Dispose() { }

        public class WlanInterface
        {
            public delegate void WlanNotificationEventHandler(WlanNotificationData notifyData);
            public delegate void WlanConnectionNotificationEventHandler(WlanNotificationData notifyData, WlanConnectionNotificationData connNotifyData);
            public event WlanNotificationEventHandler WlanNotification;
            public event WlanConnectionNotificationEventHandler WlanConnectionNotification;

            public Guid InterfaceGuid { get; } = Guid.NewGuid();
            bool connected;
            WlanConnectionAttributes current;

            public WlanConnectionAttributes CurrentConnection
            {
                get
                {
                    if (!connected) throw new InvalidOperationException("The wireless interface is not connected.");
                    return current;
                }
            }

            public void Scan()
            {
                ThreadPool.QueueUserWorkItem(_ => WlanNotification?.Invoke(new WlanNotificationData
                { notificationSource = WlanNotificationSource.ACM, notificationCode = (int)WlanNotificationCodeAcm.ScanComplete, interfaceGuid = InterfaceGuid }));
            }

            public void Disconnect()
            {
                if (!connected) return;
                connected = false;
                var n = new WlanNotificationData { notificationSource = WlanNotificationSource.MSM, notificationCode = (int)WlanNotificationCodeMsm.Disconnected, interfaceGuid = InterfaceGuid };
                WlanConnectionNotification?.Invoke(n, new WlanConnectionNotificationData { profileName = current.profileName, dot11Ssid = current.wlanAssociationAttributes.dot11Ssid });
            }
        }
    }
}
