/*
 * Collects the Win32 constants, structures and user32 imports a program needs to register for and
 * decode device-change notifications. A caller fills a DEV_BROADCAST_DEVICEINTERFACE filter and
 * passes a pointer to it to RegisterDeviceNotification with a window or service handle. Windows
 * then delivers WM_DEVICECHANGE messages, or SERVICE_CONTROL_DEVICEEVENT controls for a service.
 * Their event code is one of the DBT_* values. The returned handle must later be released with
 * UnregisterDeviceNotification.
 */
using System;
using System.Runtime.InteropServices;

namespace Tellevio.Vision6.Win32
{
    // WinUser.h
    public class Device_Message
    {
        /// <summary>
        /// These mirror the DEVICE_NOTIFY enum. The flags argument names one handle type,
        /// optionally OR'd with ALL_INTERFACE_CLASSES; for example a window handle for every class
        /// gives 0 | 4 = 4.
        /// </summary>
        public const Int32 DEVICE_NOTIFY_SERVICE_HANDLE = 1;		                    // DEVICE_NOTIFY_SERVICE_HANDLE, DEVICE_NOTIFY_WINDOW_HANDLE, or DEVICE_NOTIFY_ALL_INTERFACE_CLASSES
        public const Int32 DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        public const Int32 DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 4;		            // DEVICE_NOTIFY_ALL_INTERFACE_CLASSES
        /// <summary>
        /// Service control codes reach a service's control handler, not a window procedure. That
        /// only happens when a service handle was registered.
        /// </summary>
        public const Int32 SERVICE_CONTROL_STOP = 1;		                            // SERVICE_CONTROL_STOP
        public const Int32 SERVICE_CONTROL_DEVICEEVENT = 11;		                    // SERVICE_CONTROL_DEVICEEVENT
        public const Int32 SERVICE_CONTROL_SHUTDOWN = 5;		                        // SERVICE_CONTROL_SHUTDOWN
        /// <summary>
        /// Each value is compared against the header's device-type field to decide which broadcast
        /// structure the notification pointer really holds.
        /// </summary>
        public const Int32 DBT_DEVTYP_DEVICEINTERFACE = 5;		                        // dbch_devicetype
        public const Int32 DBT_DEVTYP_HANDLE = 6;		                                // DBT_DEVTYP_HANDLE
        public const Int32 DBT_DEVTYP_OEM = 0;		                                    // dbch_devicetype
        public const Int32 DBT_DEVTYP_PORT = 3;		                                    // dbch_devicetype
        public const Int32 DBT_DEVTYP_VOLUME = 2;		                                // dbch_devicetype
        /// <summary>
        /// wParam carries the DBT_* event code. For arrival and removal, lParam points to a
        /// structure that begins with DEV_BROADCAST_HDR.
        /// </summary>
        public const Int32 WM_DEVICECHANGE = 0x0219;	                                // constants for msg.Msg
        public const Int32 DBT_DEVICEARRIVAL = 0x8000;	                                // Device is connected
        public const Int32 DBT_DEVICEQUERYREMOVE = 0x8001;	                            // Device is going to be removed
        public const Int32 DBT_DEVICEREMOVECOMPLETE = 0x8004;	                        // Device is removed
        public const Int32 DBT_DEVNODES_CHANGED = 0x0007;	

        [Flags]
        public enum DEVICE_NOTIFY : uint
        {
            DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000,               // DEVICE_NOTIFY_SERVICE_HANDLE, DEVICE_NOTIFY_WINDOW_HANDLE, or DEVICE_NOTIFY_ALL_INTERFACE_CLASSES
            DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001,              // DEVICE_NOTIFY_SERVICE_HANDLE
            DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 0x00000004        // DEVICE_NOTIFY_ALL_INTERFACE_CLASSES
        };

        public const string USBClassID = "A5DCBF10-6530-11D2-901F-00C04FB951ED";
        /// <summary>
        /// This is static rather than const, so it can be reassigned at run time. It is the kind of
        /// string passed to RegisterWindowMessage.
        /// </summary>
        public static string ZTSTATECHANGEMSG = "ZoomTextStateChangeMsg";
        public const string KSCATEGORY_CAPTURE = "{65E8773D-8F56-11D0-A3B9-00A0C9223196}";
        public const string KSCATEGORY_AUDIO = "{6994AD04-93EF-11D0-A3CC-00A0C9223196}";

        /// <summary>
        /// Returns IntPtr.Zero on failure; SetLastError lets Marshal.GetLastWin32Error report why.
        /// </summary>
        [DllImport(@"user32.dll", SetLastError = true)]
        public static extern IntPtr RegisterDeviceNotification(IntPtr intPtr, IntPtr notificationFilter, uint flags);

        [DllImport(@"user32.dll", CharSet = CharSet.Auto)]
        public static extern uint UnregisterDeviceNotification(IntPtr hHandle);

        /// <summary>
        /// The same string yields the same message number in every process.
        /// </summary>
        [DllImport(@"user32.dll",SetLastError = true,CharSet=CharSet.Auto)]
        public static extern uint RegisterWindowMessage(string lpString);

        public struct DEV_BROADCAST_HDR
        {
            public Int32 dbcc_size;
            public Int32 dbcc_devicetype;
            public Int32 dbcc_reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            /// <summary>
            /// dbcc_size must hold Marshal.SizeOf of this struct before registering. The GUID is 16
            /// raw bytes, and the name is a fixed 128-character UTF-16 buffer.
            /// </summary>
            public Int32 dbcc_size;
            public Int32 dbcc_devicetype;
            public Int32 dbcc_reserved;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
            public Byte[] dbcc_classguid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] dbcc_name;
        }

        public struct DEV_BROADCAST_HANDLE
        {
            public Int32 dbch_size;
            public Int32 dbch_devicetype;
            public Int32 dbch_reserved;
            public IntPtr dbch_handle;
            public IntPtr dbch_hdevnotify;
            public Guid dbch_eventguid;
            public Int32 dbch_nameoffset;
            public byte dbch_data;
            public byte dbch_data1;
        }

        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();
    }
}
