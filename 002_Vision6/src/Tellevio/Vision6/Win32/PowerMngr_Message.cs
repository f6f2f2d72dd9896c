using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;

namespace Tellevio.Vision6.Win32
{
    /// <summary>
    /// Summary description for PowerMngr.
    /// </summary>
    public class PowerMngr_Message
    {
        #region WinApi Constants

        /// <summary>
        /// Version 0 and the simple-string flag tell PowerCreateRequest to read only
        /// SimpleReasonString from the context.
        /// </summary>
        private const int POWER_REQUEST_CONTEXT_VERSION = 0;
        private const int POWER_REQUEST_CONTEXT_SIMPLE_STRING = 0x1;
        private const int POWER_REQUEST_CONTEXT_DETAILED_STRING = 0x2;

        /// <summary>
        /// Thread execution state enumerations used by SetThreadExecutionState - Declared in winbase.h
        /// </summary>
        private const uint ES_CONTINUOUS = 0x80000000;
        /// <summary>
        /// Combined with ES_CONTINUOUS, the flag stays in force until another call with
        /// ES_CONTINUOUS replaces it.
        /// </summary>
        private const uint ES_DISPLAY_REQUIRED = 0x2;

        #endregion

        #region Enums

        /// <summary>
        /// Power request types used by SetPowerRequest - Declared in winnt.h
        /// </summary>
        private enum PowerRequestType
        {
            /// <summary>
            /// The values are passed straight to the native API, so their order must match the
            /// native enumeration, starting with display at 0.
            /// </summary>
            PowerRequestDisplayRequired = 0,
            PowerRequestSystemRequired,
            PowerRequestAwayModeRequired,
            PowerRequestExecutionRequired
        }

        #endregion

        #region Structs

        /// <summary>
        /// Power setting structure - Declared in winnt.h
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct POWER_REQUEST_CONTEXT
        {
            /// <summary>
            /// Sequential layout passes these fields in declaration order, so reordering them
            /// breaks the native call.
            /// </summary>
            public UInt32 Version;
            public UInt32 Flags;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string SimpleReasonString;
        }

        #endregion

        #region Imports

        /// <summary>
        /// Creates a power request from a POWER_REQUEST_CONTEXT.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr PowerCreateRequest(ref POWER_REQUEST_CONTEXT Context);

        /// <summary>
        /// Sets a power request of the given type.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool PowerSetRequest(IntPtr PowerRequestHandle, PowerRequestType RequestType);

        /// <summary>
        /// Clears a power request of the given type.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool PowerClearRequest(IntPtr PowerRequestHandle, PowerRequestType RequestType);

        /// <summary>
        /// The execution state belongs to the calling thread, so setting and clearing it should
        /// happen on the same long-lived thread.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern UInt32 SetThreadExecutionState(UInt32 esFlags);

        /// <summary>
        /// Closes a power request handle.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        #endregion

        #region Externals

        /// <summary>
        /// Returns the address of an exported function.
        /// </summary>
        /// <param name="hModule">Handle to the DLL module to examine.</param>
        /// <param name="procName">Procedure name to get address from.</param>
        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        /// <summary>
        /// Loads a DLL and returns its module handle.
        /// </summary>
        /// <param name="dllToLoad"></param>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        #endregion

        #region Static Variables

        /// <summary>
        /// Holds the current power request the system has requested so that we may clear it later.
        /// </summary>
        /// <remarks>
        /// IntPtr means any pointer (or handle).
        /// </remarks>
        private static IntPtr currentStandbyPowerRequest;

        /// <summary>
        /// Holds the display request handle, or zero when no display request is held.
        /// </summary>
        private static IntPtr currentDisplayPowerRequest;

        #endregion

        #region Public Static Functions

        /// <summary>
        /// Common Power Interface
        /// </summary>
        /// <param name="enable"></param>
        public static void SetPowerMngr(bool enable)
        {
            // Only Win32Exception is swallowed; any other exception reaches the caller.
            try
            {
                if (enable)
                {
                    bool _is_newOfPMAPI = PowerAvailabilityRequestsSupported();
                    if (_is_newOfPMAPI)
                    {
                        // Display runs before standby, so if it throws, standby is not suppressed
                        // and the catch hides the failure.
                        SuppressDisplayOff();
                        SuppressStandby();
                    }
                    else
                    {
                        // Older systems get one continuous thread execution state instead of the
                        // two separate requests.
                        SetThreadExecutionState(ES_CONTINUOUS | ES_DISPLAY_REQUIRED);
                    }
                }
                else
                {
                    bool _is_newOfPMAPI = PowerAvailabilityRequestsSupported();
                    if (_is_newOfPMAPI)
                    {
                        EnableDisplayOff();
                        EnableStandby();
                    }
                    else
                    {
                        // ES_CONTINUOUS alone clears the display flag set when enabling.
                        SetThreadExecutionState(ES_CONTINUOUS);
                    }
                }
            }
            catch (Win32Exception)
            {
                // eat the exceptions - sometimes this is an expected behavior
                // (machine is configured with power schemes disabled, and the user hasn't changed them)
            }
        }

        #endregion

        #region Private Static Functions

        /// <exception cref="Win32Exception">If either PowerCreateRequest or PowerSetRequest failed.</exception>
        private static void SuppressStandby()
        {
            // If we have a power request, then we must clear it before we
            // replace it so that the Current power request doesn't get stuck
            // on in the power manage.
            if (currentStandbyPowerRequest != IntPtr.Zero)
            {
                // The old request is cleared before a new one is created, so calling this twice
                // does not leave an extra request active.
                PowerClearRequest(currentStandbyPowerRequest, PowerRequestType.PowerRequestSystemRequired);
                CloseHandle(currentStandbyPowerRequest);
                currentStandbyPowerRequest = IntPtr.Zero;
            }

            #region PowerCreateRequest

            // Initialize the reason context structure for the power request
            POWER_REQUEST_CONTEXT powerRequestContext = new POWER_REQUEST_CONTEXT();
            // With this flag the system reads only SimpleReasonString as the reason shown for the
            // request.
            powerRequestContext.Flags = POWER_REQUEST_CONTEXT_SIMPLE_STRING;
            powerRequestContext.Version = POWER_REQUEST_CONTEXT_VERSION;
            powerRequestContext.SimpleReasonString = "Standby durch Tellevio Vision 6 deaktiviert";

            // Create the power request
            currentStandbyPowerRequest = PowerCreateRequest(ref powerRequestContext);

            // Handle errors
            if (currentStandbyPowerRequest == IntPtr.Zero)
            {
                // With a last error of 0 no exception is thrown, and the zero handle goes on to
                // PowerSetRequest.
                int errorCode = Marshal.GetLastWin32Error();
                if (errorCode != 0)
                {
                    throw new Win32Exception(errorCode);
                }
            }

            #endregion

            #region PowerSetRequest

            // Set the power request
            bool success = PowerSetRequest(currentStandbyPowerRequest, PowerRequestType.PowerRequestSystemRequired);

            // Handle errors and undo everything we've done so far
            if (!success)
            {
                // The field is reset on failure so that EnableStandby later skips the clear.
                CloseHandle(currentStandbyPowerRequest);
                currentStandbyPowerRequest = IntPtr.Zero;
                int errorCode = Marshal.GetLastWin32Error();
                if (errorCode != 0)
                {
                    throw new Win32Exception(errorCode);
                }
            }

            #endregion
        }

        /// <summary>
        /// Does nothing when no standby request is held, so it is safe to call repeatedly.
        /// </summary>
        private static void EnableStandby()
        {
            #region PowerClearRequest

            // Clear the power request
            if (currentStandbyPowerRequest != IntPtr.Zero)
            {
                bool success = PowerClearRequest(currentStandbyPowerRequest, PowerRequestType.PowerRequestSystemRequired);
                CloseHandle(currentStandbyPowerRequest);

                // Handle errors and undo everything we've done so far
                if (!success)
                {
                    // The field is reset even when clearing fails, so a later call never retries
                    // the same handle.
                    currentStandbyPowerRequest = IntPtr.Zero;
                    int errorCode = Marshal.GetLastWin32Error();
                    if (errorCode != 0)
                    {
                        throw new Win32Exception(errorCode);
                    }
                }
                else
                {
                    // Null Out the current Power Request
                    // to ensure it isn't messed with again
                    currentStandbyPowerRequest = IntPtr.Zero;
                }
            }

            #endregion
        }

        /// <exception cref="Win32Exception">If either PowerCreateRequest or PowerSetRequest failed.</exception>
        private static void SuppressDisplayOff()
        {
            // If we have a power request, then we must clear it before we
            // replace it so that the Current power request doesn't get stuck
            // on in the power manage.
            if (currentDisplayPowerRequest != IntPtr.Zero)
            {
                // Same rule as for standby: clear the old display request before creating a new
                // one.
                PowerClearRequest(currentDisplayPowerRequest, PowerRequestType.PowerRequestDisplayRequired);
                CloseHandle(currentDisplayPowerRequest);
                currentDisplayPowerRequest = IntPtr.Zero;
            }

            #region PowerCreateRequest

            // Initialize the reason context structure for the power request
            POWER_REQUEST_CONTEXT powerRequestContext = new POWER_REQUEST_CONTEXT();
            powerRequestContext.Flags = POWER_REQUEST_CONTEXT_SIMPLE_STRING;
            powerRequestContext.Version = POWER_REQUEST_CONTEXT_VERSION;
            powerRequestContext.SimpleReasonString = "Display ausschalten durch Tellevio Vision 6 deaktiviert";

            // Create the power request
            currentDisplayPowerRequest = PowerCreateRequest(ref powerRequestContext);

            // Handle errors
            if (currentDisplayPowerRequest == IntPtr.Zero)
            {
                int errorCode = Marshal.GetLastWin32Error();
                if (errorCode != 0)
                {
                    throw new Win32Exception(errorCode);
                }
            }

            #endregion

            #region PowerSetRequest

            // Set the power request
            bool success = PowerSetRequest(currentDisplayPowerRequest, PowerRequestType.PowerRequestDisplayRequired);

            // Handle errors and undo everything we've done so far
            if (!success)
            {
                // The field is reset on failure so that EnableDisplayOff later skips the clear.
                CloseHandle(currentDisplayPowerRequest);
                currentDisplayPowerRequest = IntPtr.Zero;
                int errorCode = Marshal.GetLastWin32Error();
                if (errorCode != 0)
                {
                    throw new Win32Exception(errorCode);
                }
            }

            #endregion
        }

        /// <summary>
        /// Does nothing when no display request is held.
        /// </summary>
        private static void EnableDisplayOff()
        {
            #region PowerClearRequest

            // Clear the power request
            if (currentDisplayPowerRequest != IntPtr.Zero)
            {
                bool success = PowerClearRequest(currentDisplayPowerRequest, PowerRequestType.PowerRequestDisplayRequired);
                CloseHandle(currentDisplayPowerRequest);

                // Handle errors and undo everything we've done so far
                if (!success)
                {
                    currentDisplayPowerRequest = IntPtr.Zero;
                    int errorCode = Marshal.GetLastWin32Error();
                    if (errorCode != 0)
                    {
                        throw new Win32Exception(errorCode);
                    }
                }
                else
                {
                    // Null Out the current Power Request
                    // to ensure it isn't messed with again
                    currentDisplayPowerRequest = IntPtr.Zero;
                }
            }

            #endregion
        }

        /// <summary>
        /// Checks to see if Power Manager Availability Requests are Supported.
        /// TRUE = Requests Supported.
        /// </summary>
        /// <returns></returns>
        private static bool PowerAvailabilityRequestsSupported()
        {
            // kernel32 is already loaded in every process, so this only fetches its module handle.
            IntPtr Vista_PMAPI = LoadLibrary("kernel32.dll");
            // If PowerSetRequest is not exported, SetPowerMngr falls back to
            // SetThreadExecutionState.
            IntPtr HAS_PMAPI = GetProcAddress(Vista_PMAPI, "PowerSetRequest");
            if (HAS_PMAPI == IntPtr.Zero)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion
    }
}
