/*
 * Drives cameras through one of several controllers (CCUIV, CCU41, USB3, USB2 Aivion) by writing
 * byte packets to them and reading their replies back as hex text. CheckForContolDevices looks for
 * attached controllers, using WMI searches for the serial ones, and lists them. Open then opens
 * one, checks that a camera answers a fixed probe packet, and only after that records the
 * controller type in MyDevice. The camera commands build packets that begin with 0x81 and end with
 * 0xFF and pass them to SendCommand, which dispatches on MyDevice to the matching writer and,
 * before any query, first reads away what is pending. Replies come back as two uppercase hex
 * digits per byte and are taken apart by fixed character positions, with fallback values when a
 * reply is missing or malformed. MyCamSettings mirrors the camera state: GetCamSettings fills it
 * from the camera, SetCamSettings writes it back, and Close returns the object to DT_None.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Management;

namespace Tellevio.Vision6Grabber
{
    partial class CamControl
    {
        #region <<<<<<<<<< Declarations >>>>>>>>>>

        /// <summary>
        /// Display name used for the DT_CCUIV entry that CheckForContolDevices returns; the
        /// constructor clears it to null.
        /// </summary>
        private String CCUIV_FDTI;

        /// <summary>
        /// One controller found by LookForCCU41. Name is the WMI caption and ComPort the COM name
        /// cut out of it. ID is the lowercase key used to skip duplicates and to match
        /// Add_CCU41_DevicePath. DevicePath is supplied by the caller and is what Open(String) and
        /// Open_CCU41 search for.
        /// </summary>
        private class sCCU41_Device
        {
            public String Name;
            public String ComPort;
            public String ID;
            public String DevicePath;

            /// <summary>
            /// Returns the caption as the text form of the entry.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Controllers collected by LookForCCU41. That method appends to this list without clearing
        /// it first and skips IDs that are already present. Open(eDeviceType.DT_CCU41) tries the
        /// entries in list order.
        /// </summary>
        private List<sCCU41_Device> CCU41_Devices;
        /// <summary>
        /// Port of the open CCU41 controller; Open_CCU41 replaces it with a new SerialPort on each
        /// call, and Close_CCU41 and CheckCam_CCU41 use whatever instance it holds.
        /// </summary>
        private SerialPort serialPort_CCU41;


        /// <summary>
        /// COM name taken from the WMI DeviceID of the matched USB3 serial device. LookForUSB3Cam
        /// sets it on a match and nulls it otherwise, and OPEN_USB3 opens this port.
        /// </summary>
        private String USB3_ComPort;
        private String USB3_Name;
        private SerialPort serialPort_USB3;

        /// <summary>
        /// COM name cut out of the WMI caption of the matched adapter. LookForUSB2AivionCam nulls
        /// it when nothing matches, and OPEN_USB2AIVION opens it.
        /// </summary>
        private String USB2Aivion_ComPort;
        private String USB2Aivion_Name;
        private SerialPort serialPort_USB2Aivion;

        /// <summary>
        /// Type of the controller that is open, or DT_None when none is. It selects the writer in
        /// SendCommand and the close path in Close, and it decides which searches
        /// CheckForContolDevices runs.
        /// </summary>
        private eDeviceType MyDevice;
        /// <summary>
        /// Set to true once CheckCam_CCUIV got answers on both camera ports. It only takes effect
        /// while MyDevice is DT_CCUIV, which IsTowCamSystem and both ChangeCam overloads check.
        /// </summary>
        private bool TowCamSystem;
        /// <summary>
        /// Camera number last selected through ChangeCam_CCUIV; ChangeCam() toggles from it, and
        /// CheckCam_CCUIV resets it to 1 when fewer than two cameras answer.
        /// </summary>
        private byte AktCam;
        /// <summary>
        /// Local mirror of camera values. Direct setters such as Send_Zoom_Direct or
        /// Send_Shutter_Direct update single fields, GetCamSettings refills it from the camera, and
        /// SetCamSettings replaces it.
        /// </summary>
        private sCamSettings MyCamSettings;
        /// <summary>
        /// Holds the zoom position that OverallView saved, so the next call can go back to it.
        /// </summary>
        private sOverallView MyOverallView;

        /// <summary>
        /// Logging callback, invoked with one text line per event, including every packet sent and
        /// received as hex.
        /// </summary>
        private TellevioLogWirteLine WriteLine;

        /// <summary>
        /// State for the OverallView toggle. OverallView_On tells whether the wide view is active,
        /// and the four bytes are the saved zoom position, one hex digit (0 to 15) each, most
        /// significant first.
        /// </summary>
        private class sOverallView
        {
            public bool OverallView_On;
            public byte Byte_p;
            public byte Byte_q;
            public byte Byte_r;
            public byte Byte_s;

            public sOverallView()
            {
                OverallView_On = false;
                Byte_p = 0;
                Byte_q = 0;
                Byte_r = 0;
                Byte_s = 0;
            }
        }

        #endregion

        #region <<<<<<<<<< Public Functions >>>>>>>>>>

        /// <summary>
        /// Starts with no controller open (DT_None), camera 1 selected, a single-camera system,
        /// fresh settings and an empty CCU41 list. p_Writeline becomes the logger for everything
        /// that follows.
        /// </summary>
        public CamControl(TellevioLogWirteLine p_Writeline)
        {
            USB3_ComPort = null;
            USB2Aivion_ComPort = null;
            CCUIV_FDTI = null;
            MyDevice = eDeviceType.DT_None;
            WriteLine = p_Writeline;
            TowCamSystem = false;
            AktCam = 1;
            MyCamSettings = new sCamSettings();
            MyOverallView = new sOverallView();
            CCU41_Devices = new List<sCCU41_Device>();
        }

        //--------------------------------------------------------------------
        // Verfügbare Kameratypen prüfen
        //--------------------------------------------------------------------
        public List<sControlDevice> CheckForContolDevices()
        {
            // This local shadows the field of the same name: the switch below reads this.MyDevice,
            // and the local only holds each entry while it is built.
            sControlDevice MyDevice;
            List<sControlDevice> Devices = null;
            MyDevice = null;

            Devices = new List<sControlDevice>();
            // Which searches run depends on what is open. With nothing open all four run. With a
            // controller open, that controller is listed from its stored data without searching
            // again. A CCUIV or CCU41 case then searches only for USB3 and USB2 Aivion, and a USB3
            // or USB2 Aivion case searches for the other three kinds. The order of the entries
            // differs from case to case.
            switch (this.MyDevice)
            {
                // Order here: USB3, CCUIV, USB2 Aivion, then every CCU41 entry.
                case eDeviceType.DT_None:
                    if (LookForUSB3Cam())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = USB3_Name;
                        MyDevice.Type = eDeviceType.DT_USB3;
                        Devices.Add(MyDevice);
                    }
                    if (LookForCCUIV())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = CCUIV_FDTI;
                        MyDevice.Type = eDeviceType.DT_CCUIV;
                        Devices.Add(MyDevice);
                    }
                    if (LookForUSB2AivionCam())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = USB2Aivion_Name;
                        MyDevice.Type = eDeviceType.DT_USB2CamAivion;
                        Devices.Add(MyDevice);
                    }
                    // LookForCCU41 appends to CCU41_Devices, so this loop lists every entry the
                    // list holds, including ones found by earlier calls. LookForUSB2AivionCam
                    // searches for the same PnP ID text, so one adapter can appear here and also
                    // as the USB2 Aivion entry.
                    if (LookForCCU41())
                    {
                        foreach (sCCU41_Device sDevice in CCU41_Devices)
                        {
                            MyDevice = new sControlDevice();
                            MyDevice.Name = sDevice.Name;
                            MyDevice.Type = eDeviceType.DT_CCU41;
                            Devices.Add(MyDevice);
                        }
                    }
                    break;
                // The open CCUIV is listed last, under its stored name, after the USB3 and USB2
                // Aivion searches; no CCU41 search runs in this case.
                case eDeviceType.DT_CCUIV:
                    if (LookForUSB3Cam())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = USB3_Name;
                        MyDevice.Type = eDeviceType.DT_USB3;
                        Devices.Add(MyDevice);
                    }
                    if (LookForUSB2AivionCam())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = USB2Aivion_Name;
                        MyDevice.Type = eDeviceType.DT_USB2CamAivion;
                        Devices.Add(MyDevice);
                    }
                    MyDevice = new sControlDevice();
                    MyDevice.Name = CCUIV_FDTI;
                    MyDevice.Type = eDeviceType.DT_CCUIV;
                    Devices.Add(MyDevice);

                    break;
                // With a CCU41 open, the list collected earlier is shown unchanged without a new
                // WMI search, and no CCUIV search runs.
                case eDeviceType.DT_CCU41:
                    if (LookForUSB3Cam())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = USB3_Name;
                        MyDevice.Type = eDeviceType.DT_USB3;
                        Devices.Add(MyDevice);
                    }
                    if (LookForUSB2AivionCam())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = USB2Aivion_Name;
                        MyDevice.Type = eDeviceType.DT_USB2CamAivion;
                        Devices.Add(MyDevice);
                    }
                    foreach (sCCU41_Device sDevice in CCU41_Devices)
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = sDevice.Name;
                        MyDevice.Type = eDeviceType.DT_CCU41;
                        Devices.Add(MyDevice);
                    }
                    break;
                // The open USB3 comes first from USB3_Name; the USB3 search is not repeated.
                case eDeviceType.DT_USB3:
                    MyDevice = new sControlDevice();
                    MyDevice.Name = USB3_Name;
                    MyDevice.Type = eDeviceType.DT_USB3;
                    Devices.Add(MyDevice);
                    if (LookForCCUIV())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = CCUIV_FDTI;
                        MyDevice.Type = eDeviceType.DT_CCUIV;
                        Devices.Add(MyDevice);
                    }
                    if (LookForCCU41())
                    {
                        foreach (sCCU41_Device sDevice in CCU41_Devices)
                        {
                            MyDevice = new sControlDevice();
                            MyDevice.Name = sDevice.Name;
                            MyDevice.Type = eDeviceType.DT_CCU41;
                            Devices.Add(MyDevice);
                        }
                    }
                    if (LookForUSB2AivionCam())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = USB2Aivion_Name;
                        MyDevice.Type = eDeviceType.DT_USB2CamAivion;
                        Devices.Add(MyDevice);
                    }
                    break;
                // The open USB2 Aivion comes first from USB2Aivion_Name, followed by the CCUIV,
                // CCU41 and USB3 searches.
                case eDeviceType.DT_USB2CamAivion:
                    MyDevice = new sControlDevice();
                    MyDevice.Name = USB2Aivion_Name;
                    MyDevice.Type = eDeviceType.DT_USB2CamAivion;
                    Devices.Add(MyDevice);
                    if (LookForCCUIV())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = CCUIV_FDTI;
                        MyDevice.Type = eDeviceType.DT_CCUIV;
                        Devices.Add(MyDevice);
                    }
                    if (LookForCCU41())
                    {
                        foreach (sCCU41_Device sDevice in CCU41_Devices)
                        {
                            MyDevice = new sControlDevice();
                            MyDevice.Name = sDevice.Name;
                            MyDevice.Type = eDeviceType.DT_CCU41;
                            Devices.Add(MyDevice);
                        }
                    }
                    if (LookForUSB3Cam())
                    {
                        MyDevice = new sControlDevice();
                        MyDevice.Name = USB3_Name;
                        MyDevice.Type = eDeviceType.DT_USB3;
                        Devices.Add(MyDevice);
                    }
                    break;
            }
            // Any other MyDevice value, such as the MiniCam types, matches no case and gives an
            // empty list.
            return Devices;
        }

        //--------------------------------------------------------------------
        // Konfigurierbaren Kameratyp öffnen
        //--------------------------------------------------------------------
        public Boolean Open(eDeviceType value)
        {
            // Each branch opens the transport, waits, then checks that a camera answers. MyDevice
            // is set only after that check passes; if it fails, the transport is closed again. The
            // checks talk to their writer directly rather than through SendCommand, because
            // MyDevice does not yet name the new controller at that point.
            switch (value)
            {
                case eDeviceType.DT_CCUIV:

                    if (Open_CCUIV())
                    {
                        // The CCUIV gets 1500 ms before its check; the serial controllers below
                        // get 500 ms.
                        System.Threading.Thread.Sleep(1500);
                        if (CheckCam_CCUIV())
                        {
                            MyDevice = eDeviceType.DT_CCUIV;
                            return true;
                        }
                        else
                        {
                            Close_CCUIV();
                        }
                    }
                    break;
                case eDeviceType.DT_USB3:
                    // OPEN_USB3 uses USB3_ComPort, so LookForUSB3Cam must have found the device
                    // first.
                    if (OPEN_USB3())
                    {
                        System.Threading.Thread.Sleep(500);
                        if (CheckCam_USB3())
                        {
                            MyDevice = eDeviceType.DT_USB3;
                            return true;
                        }
                        else
                        {
                            Close_USB3();
                        }
                    }
                    break;
                case eDeviceType.DT_USB2CamAivion:
                    if (OPEN_USB2AIVION())
                    {
                        System.Threading.Thread.Sleep(500);
                        if (CheckCam_USB2AivionCam())
                        {
                            MyDevice = eDeviceType.DT_USB2CamAivion;
                            return true;
                        }
                        else
                        {
                            Close_USB2AIVION();
                        }
                    }
                    break;
                // Tries each stored CCU41 controller in list order and stops at the first one that
                // opens and answers. The list must already have been filled by LookForCCU41
                // through CheckForContolDevices; an empty list means nothing is tried and false is
                // returned.
                case eDeviceType.DT_CCU41:
                    foreach (sCCU41_Device sDevice in CCU41_Devices)
                    {
                        if (Open(sDevice.DevicePath))
                        {
                            return true;
                        }
                    }
                    break;
            }
            // Reached for a failed open or check, and for any type without a branch here, such as
            // DT_None or the MiniCam types.
            return false;
        }

        //--------------------------------------------------------------------
        // Konfigurierbaren USB Kameratyp öffnen
        //--------------------------------------------------------------------
        public Boolean Open(String name)
        {
            // name is matched against the DevicePath of the stored entries, a value that only
            // Add_CCU41_DevicePath sets.
            if (Open_CCU41(name))
            {
                System.Threading.Thread.Sleep(500);
                // Half a second after opening, the single-camera probe of CheckCam_CCU41 must
                // return the expected reply; otherwise the port is closed and false is returned.
                if (CheckCam_CCU41())
                {
                    MyDevice = eDeviceType.DT_CCU41;
                    return true;
                }
                else
                {
                    Close_CCU41();
                }
            }
            return false;
        }

        //--------------------------------------------------------------------
        // Kamera schliessen in Abhängigkeit vom kofigurierten Kameratyp
        //--------------------------------------------------------------------
        public void Close()
        {

            // The MiniCam types have no transport here, so they only reset the state.
            switch (MyDevice)
            {
                case eDeviceType.DT_CCUIV:
                    Close_CCUIV();
                    break;
                case eDeviceType.DT_CCU41:
                    Close_CCU41();
                    break;
                case eDeviceType.DT_USB3:
                    Close_USB3();
                    break;
                case eDeviceType.DT_MiniCam_920:
                    break;
                case eDeviceType.DT_MiniCam_922:
                    break;
                case eDeviceType.DT_MiniCam_930:
                    break;
                case eDeviceType.DT_USB2CamAivion:
                    Close_USB2AIVION();
                    break;
            }
            // Once this is set, SendCommand returns an empty string without sending anything until
            // the next successful Open. TowCamSystem and AktCam keep their values.
            MyDevice = eDeviceType.DT_None;
        }

        //--------------------------------------------------------------------
        // Am TowCamSystem die Kameras wechseln
        //--------------------------------------------------------------------
        public void ChangeCam()
        {
            // Toggles the camera: AktCam 1 selects camera 2, and any other value selects camera 1.
            // Any other controller, or a single-camera CCUIV, leaves everything unchanged.
            if (MyDevice == eDeviceType.DT_CCUIV && TowCamSystem)
            {                                   // 2 Cam System
                if (AktCam == 1)
                    ChangeCam_CCUIV(2);
                else
                    ChangeCam_CCUIV(1);
            }
        }

        //--------------------------------------------------------------------
        // Am TowCamSystem die Kameras auswählen
        //--------------------------------------------------------------------
        public void ChangeCam(byte camera)
        {
            // The byte is passed on unchecked; ChangeCam_CCUIV treats 1 as camera 1 and any other
            // value as camera 2.
            if (MyDevice == eDeviceType.DT_CCUIV && TowCamSystem)     // CCUIV und 2 Kameras
            {
                ChangeCam_CCUIV(camera);
            }
        }

        /// <summary>
        /// Attaches a path to every CCU41 entry whose ID equals DeviceID exactly. LookForCCU41
        /// stores IDs in lowercase and the == comparison is case-sensitive, so DeviceID must be
        /// given in that form. An unknown ID changes nothing.
        /// </summary>
        public void Add_CCU41_DevicePath(string DeviceID, string DevicePath)
        {
            foreach (sCCU41_Device sDevice in CCU41_Devices)
            {
                if (sDevice.ID == DeviceID)
                {
                    sDevice.DevicePath = DevicePath;
                }
            }
        }

        //--------------------------------------------------------------------
        // aktuell konfigurierter ControllerTyp
        //--------------------------------------------------------------------
        public eDeviceType GetControlType()
        {
            return MyDevice;
        }

        //--------------------------------------------------------------------
        // ist ein Zweikamerasystem aktiv
        //--------------------------------------------------------------------
        public Boolean IsTowCamSystem()
        {
            // A two-camera flag left over from an earlier CCUIV session is ignored while another
            // controller is open.
            if (MyDevice == eDeviceType.DT_CCUIV)
                return TowCamSystem;
            else
                return false;
        }

        //--------------------------------------------------------------------
        // Gets a value indicating whether the device is open.
        //--------------------------------------------------------------------
        public Boolean isOpen()
        {
            // The open state comes from MyDevice alone, not from any port. It is true for the four
            // types Open can set and false for DT_None and the MiniCam types.
            switch (MyDevice)
            {
                case eDeviceType.DT_CCUIV:
                case eDeviceType.DT_CCU41:
                case eDeviceType.DT_USB3:
                case eDeviceType.DT_USB2CamAivion:
                    return true;
                default:
                    return false;
            }
        }

        //--------------------------------------------------------------------
        public Boolean CheckCamID()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            // Reads the camera ID and returns true only if it is one of the accepted values below.
            // The ID is stored in MyCamSettings.CamID even when it is not accepted. This call
            // sends nothing; it only reads away pending bytes.
            SendCommand(new List<Byte>(), 10);

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x22);
            Parameter.Add(0xFF);

            // Receive length 7 asks for a reply; the actual read takes whatever bytes are waiting,
            // not exactly seven.
            ResultStr = SendCommand(Parameter, 7);
            if (ResultStr != null)
            {
                // A longer string means other bytes were read together with this reply. Cutting
                // from the first "9050" keeps that point and everything after it, and the result
                // only passes if exactly 14 characters (7 bytes) remain.
                if (ResultStr.Length > 14)
                {
                    int i = ResultStr.IndexOf("9050");
                    if (i >= 0)
                        ResultStr = ResultStr.Substring(i);
                }
                if (ResultStr.Length == 14)
                {
                    String hex_s;
                    UInt16 i_Dez;
                    // Characters 5, 7, 9 and 11 are the low digits of reply bytes 2 to 5, and each
                    // holds one hex digit of the ID. Example: "905001020304FF" gives "1234", i.e.
                    // 0x1234 = 4660. That value is stored but is not in the list, so the result is
                    // false.
                    Char c = ResultStr[11];
                    Char b = ResultStr[9];
                    Char a = ResultStr[7];
                    Char z = ResultStr[5];
                    hex_s = z.ToString() + a.ToString() + b.ToString() + c.ToString();
                    i_Dez = Convert.ToUInt16(hex_s, 16);
                    MyCamSettings.CamID = (UInt16)i_Dez;

                    // Sixteen IDs are accepted. Any other value gives false, as does a null reply
                    // or one that is not 14 characters long.
                    switch (i_Dez)
                    {
                        case 0x1050:
                        case 0x2050:
                        case 0x3050:
                        case 0x4050:
                        case 0x4550:
                        case 0x4650:
                        case 0x4700:
                        case 0x4800:
                        case 0x4900:
                        case 0x5050:
                        case 0x6050:
                        case 0x7050:
                        case 0x8050:
                        case 0x8550:
                        case 0x9050:
                        case 0x9550:
                            return true;

                        default:
                            return false;
                    }
                }
            }
            return false;
        }

        //--------------------------------------------------------------------
        // Schreibt die Cam ID in die Parameterbank 1 und aktiviert sie
        //--------------------------------------------------------------------
        public void WriteCamID(UInt16 CamType)
        {
            List<Byte> Parameter = null;

            // The ID is stored locally first and then sent one nibble per byte, most significant
            // first: 0x1234 goes out as 0x01, 0x02, 0x03, 0x04. Receive length 8 makes SendCommand
            // drain and then read an answer, which is thrown away here.
            MyCamSettings.CamID = CamType;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x22);
            Parameter.Add((Byte)((CamType & 0xF000) >> 12));
            Parameter.Add((Byte)((CamType & 0x0F00) >> 8));
            Parameter.Add((Byte)((CamType & 0x00F0) >> 4));
            Parameter.Add((Byte)(CamType & 0x000F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 8);

        }

        /// <summary>
        /// Same packet as the UInt16 overload, built from the enum's numeric value; SetCamSettings
        /// uses this overload.
        /// </summary>
        public void WriteCamID(eCamType CamType)
        {
            List<Byte> Parameter = null;

            MyCamSettings.CamID = (UInt16)CamType;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x22);
            Parameter.Add((Byte)(((UInt16)CamType & 0xF000) >> 12));
            Parameter.Add((Byte)(((UInt16)CamType & 0x0F00) >> 8));
            Parameter.Add((Byte)(((UInt16)CamType & 0x00F0) >> 4));
            Parameter.Add((Byte)((UInt16)CamType & 0x000F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 8);
        }

        /// <summary>
        /// Toggles a wide view. The first call saves the current zoom and then zooms to position 0;
        /// the next call zooms back to the saved position and clears the flag. If the zoom query
        /// fails it returns "FFFF", so each saved digit becomes 0x0F and the restore goes to
        /// 0xFFFF.
        /// </summary>
        public void OverallView()
        {
            String str = null;
            if (MyOverallView.OverallView_On)
            {
                Send_Zoom_Direct(MyOverallView.Byte_p, MyOverallView.Byte_q, MyOverallView.Byte_r, MyOverallView.Byte_s);
                MyOverallView.OverallView_On = false;
            }
            else
            {
                // The position is read before zooming out; read afterwards, it would only give
                // back the wide position.
                str = Send_Get_Zoom_Position();
                MyOverallView.OverallView_On = true;
                Send_Zoom_Direct(0x00, 0x00, 0x00, 0x00);
                // Each hex character becomes one digit byte, which is the four-nibble form
                // Send_Zoom_Direct expects: "1234" gives 1, 2, 3, 4. Send_Get_Zoom_Position never
                // returns null, so indexing str is always possible.
                MyOverallView.Byte_p = Convert.ToByte(str[0].ToString(), 16);
                MyOverallView.Byte_q = Convert.ToByte(str[1].ToString(), 16);
                MyOverallView.Byte_r = Convert.ToByte(str[2].ToString(), 16);
                MyOverallView.Byte_s = Convert.ToByte(str[3].ToString(), 16);
            }
        }

        /// <summary>
        /// Zoom-in command. It differs from zoom-out and zoom-stop only in its fifth byte (0x26,
        /// 0x36, 0x00). Receive length 0 means no reply is read, and SendCommand does no drain
        /// first.
        /// </summary>
        public void Send_Zoom_In()
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x07);
            Parameter.Add(0x26);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        public void Send_Zoom_Out()
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x07);
            Parameter.Add(0x36);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        public void Send_Zoom_Stop()
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x07);
            Parameter.Add(0x00);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Sends an absolute zoom as four bytes, each meant to hold one hex digit, and rebuilds
        /// MyCamSettings.ZoomPosition from them.
        /// </summary>
        public void Send_Zoom_Direct(Byte Byte_p, Byte Byte_q, Byte Byte_r, Byte Byte_s)
        {
            UInt16 i_Dez;

            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x47);
            Parameter.Add(Byte_p);
            Parameter.Add(Byte_q);
            Parameter.Add(Byte_r);
            Parameter.Add(Byte_s);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);

            // The shifts put the digits together into one 16-bit number: p=1, q=2, r=3, s=4 gives
            // 0x1000 + 0x200 + 0x30 + 4 = 0x1234. The result only matches the sent position when
            // each byte is within 0 to 15.
            i_Dez = Byte_p;
            i_Dez <<= 12;
            MyCamSettings.ZoomPosition = i_Dez;

            i_Dez = Byte_q;
            i_Dez <<= 8;
            MyCamSettings.ZoomPosition += i_Dez;

            i_Dez = Byte_r;
            i_Dez <<= 4;
            MyCamSettings.ZoomPosition += i_Dez;

            MyCamSettings.ZoomPosition += Byte_s;
        }

        /// <summary>
        /// Turns autofocus on with 0x02 and records it in MyCamSettings.AutoFocus.
        /// Send_AutoFocus_Off sends 0x03 and clears the flag. Send_AutoFocus(Boolean) sends the
        /// same packets but leaves the mirror alone.
        /// </summary>
        public void Send_AutoFocus_On()
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x38);
            Parameter.Add(0x02);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
            MyCamSettings.AutoFocus = true;
        }

        public void Send_AutoFocus_Off()
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x38);
            Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
            MyCamSettings.AutoFocus = false;
        }

        /// <summary>
        /// Step commands for setting 0x02: 0x02 steps up and 0x03 steps down. Neither one updates
        /// MyCamSettings.AperturePosition.
        /// </summary>
        public void Send_Schaerfe_Up()
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x02);
            Parameter.Add(0x02);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        public void Send_Schaerfe_Down()
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x02);
            Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Sends the value whole in the last data byte, with three zero bytes before it, and
        /// mirrors it to AperturePosition. GetCamSettings fills that same field through
        /// Send_Get_SchaerfePosition from setting 0x42.
        /// </summary>
        public void Send_Schaerfe_Direct(Byte value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x42);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add(value);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
            MyCamSettings.AperturePosition = value;
        }

        /// <summary>
        /// Writes setting 0x4F and mirrors the value into ColorHue; Send_Get_ColorHue reads the
        /// same setting back.
        /// </summary>
        public void Send_Saettigung_Direct(Byte value)
        {
            List<Byte> Parameter = null;
            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x4F);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add(value);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
            MyCamSettings.ColorHue = value;
        }

        /// <summary>
        /// Writes setting 0x49 and mirrors the value into ColorGain. Send_Get_ColorGain reads it
        /// back, but only its lowest hex digit.
        /// </summary>
        public void Send_Farbverstaerkung_Direct(Byte value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x49);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add(value);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
            MyCamSettings.ColorGain = value;
        }

        /// <summary>
        /// Shutter step up (0x02) or down (0x03) for setting 0x0A; MyCamSettings.ShutterPosition is
        /// not changed.
        /// </summary>
        public void Send_Shutter_Up()
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x0A);
            Parameter.Add(0x02);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        public void Send_Shutter_Down()
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x0A);
            Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Splits the value into a high-digit byte and a low-digit byte, which also updates
        /// ShutterPosition in the mirror. Example: 0x2A goes out as 00 00 02 0A. For values up to
        /// 15 the high byte stays 0, so 0x07 goes out as 00 00 00 07.
        /// </summary>
        public void Send_Shutter_Direct(Byte value)
        {
            List<Byte> Parameter = null;
            Byte Byte4 = 0;
            Byte Byte5 = 0;

            if (value > 15)
            {
                Byte4 = (Byte)((value & 0xF0) >> 4);
                Byte5 = (Byte)(value & 0x0F);
            }
            else
                Byte5 = value;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x4A);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add(Byte4);
            Parameter.Add(Byte5);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
            MyCamSettings.ShutterPosition = value;
        }

        /// <summary>
        /// Sets exposure mode 0x0A and records it in the mirror; Sent_AE_Full_Auto does the same
        /// with 0x00. Send_ExposureMode sends any mode byte but leaves the mirror as it is.
        /// </summary>
        public void Sent_AE_Shutter_Priority()
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x39);
            Parameter.Add(0x0A);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
            MyCamSettings.ExposureMode = 0x0A;
        }

        public void Sent_AE_Full_Auto()
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x39);
            Parameter.Add(0x00);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
            MyCamSettings.ExposureMode = 0x00;
        }
        #region <<<<<<<<<< Get Value >>>>>>>>>>

        /// <summary>
        /// Returns the zoom position as four hex characters, or "FFFF" when no valid reply arrives.
        /// The result is never null, which OverallView and GetCamSettings rely on when they index
        /// it or convert it.
        /// </summary>
        public String Send_Get_Zoom_Position()
        {
            String ResultStr, ZoomPos;
            List<Byte> Parameter = null;
            ResultStr = null;
            ZoomPos = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x47);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            ZoomPos = "FFFF";

            // Only a reply of exactly 14 characters that starts with "9050" is parsed. Characters
            // 5, 7, 9 and 11 are the low digits of bytes 2 to 5, so "905001020304FF" gives "1234".
            // A reply mixed with leftover bytes fails the length test and falls back.
            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {
                        ZoomPos = ResultStr[5].ToString();
                        ZoomPos += ResultStr[7].ToString();
                        ZoomPos += ResultStr[9].ToString();
                        ZoomPos += ResultStr[11].ToString();
                    }

            return ZoomPos;
        }

        /// <summary>
        /// Reads setting 0x06. Only the exact text "905002FF" means on. Anything else, including
        /// null, an empty string or a reply joined to leftover bytes, means off. Send_DigitalZoom
        /// writes the same setting with 0x02 for on.
        /// </summary>
        public Boolean Send_Get_DigitalZoom()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x06);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905002FF")
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Opposite sense to the other Boolean queries: "905000FF" means true. This matches
        /// Send_DigitalZoomMode, which sends 0x00 for true and 0x01 for false.
        /// </summary>
        public Boolean Send_Get_DigitalZoomMode()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x36);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905000FF")
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Same four-digit parsing as Send_Get_Zoom_Position, for setting 0x48, with the same
        /// "FFFF" fallback.
        /// </summary>
        public String Send_Get_Focus_Position()
        {
            String ResultStr, FocusPos;
            List<Byte> Parameter = null;
            ResultStr = null;
            FocusPos = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x48);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            FocusPos = "FFFF";

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {
                        FocusPos = ResultStr[5].ToString();
                        FocusPos += ResultStr[7].ToString();
                        FocusPos += ResultStr[9].ToString();
                        FocusPos += ResultStr[11].ToString();
                    }

            return FocusPos;
        }

        /// <summary>
        /// Same four-digit parsing for setting 0x28, but the fallback is "0000", so GetCamSettings
        /// stores 0 instead of 0xFFFF when the read fails.
        /// </summary>
        public String Send_Get_FocusNearLimit()
        {
            String ResultStr, NearLimit;
            List<Byte> Parameter = null;
            ResultStr = null;
            NearLimit = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x28);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            NearLimit = "0000";

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {
                        NearLimit = ResultStr[5].ToString();
                        NearLimit += ResultStr[7].ToString();
                        NearLimit += ResultStr[9].ToString();
                        NearLimit += ResultStr[11].ToString();
                    }

            return NearLimit;
        }

        /// <summary>
        /// True only for the exact reply "905002FF", which carries the same value 0x02 that
        /// Send_AutoFocus_On sends.
        /// </summary>
        public Boolean Send_Get_AutoFocus()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x38);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905002FF")
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Maps the exact replies carrying 0, 1 or 2 to that number; any other reply, or none,
        /// gives 255.
        /// </summary>
        public Byte Send_Get_AutoFocusMode()
        {
            String ResultStr;
            List<Byte> Parameter = null;
            ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x57);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);


            if (ResultStr != null)
                if (ResultStr == "905000FF")
                    return 0;
                else if (ResultStr == "905001FF")
                    return 1;
                else if (ResultStr == "905002FF")
                    return 2;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Reads setting 0x58; true only for the exact reply "905002FF".
        /// </summary>
        public Boolean Send_Get_AutoFocusSensitivity()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x58);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905002FF")
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Recognises modes 0, 3, 10, 11 and 13 and returns them as numbers, so "90500AFF" gives
        /// 10. Anything else gives 255.
        /// </summary>
        public byte Send_Get_ExposureMode()
        {
            String ResultStr;
            List<Byte> Parameter = null;
            ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x39);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905000FF")
                    return 0;
                else if (ResultStr == "905003FF")
                    return 3;
                else if (ResultStr == "90500AFF")
                    return 10;
                else if (ResultStr == "90500BFF")
                    return 11;
                else if (ResultStr == "90500DFF")
                    return 13;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Two-digit values: the low digits of reply bytes 4 and 5 (characters 9 and 11) are joined
        /// into one byte, so "905000000A0BFF" gives "AB" = 171. A missing or malformed reply gives
        /// 255.
        /// </summary>
        public byte Send_Get_BrightPosition()
        {
            String ResultStr, BrightPos;
            List<Byte> Parameter = null;
            ResultStr = null;
            BrightPos = "";

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x4D);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {

                        BrightPos += ResultStr[9].ToString();
                        BrightPos += ResultStr[11].ToString();

                        return Convert.ToByte(BrightPos, 16);
                    }
                    else
                        return 255;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Same two-digit parsing as Send_Get_BrightPosition, for setting 0x4C; Send_GainPosition
        /// writes it in the matching form.
        /// </summary>
        public byte Send_Get_GainPosition()
        {
            String ResultStr, GainPos;
            List<Byte> Parameter = null;
            ResultStr = null;
            GainPos = "";

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x4C);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {

                        GainPos += ResultStr[9].ToString();
                        GainPos += ResultStr[11].ToString();

                        return Convert.ToByte(GainPos, 16);
                    }
                    else
                        return 255;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Same two-digit parsing, for setting 0x4B; 255 when the reply is missing or malformed.
        /// </summary>
        public byte Send_Get_IrisPosition()
        {
            String ResultStr, IrisPos;
            List<Byte> Parameter = null;
            ResultStr = null;
            IrisPos = "";

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x4B);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {

                        IrisPos += ResultStr[9].ToString();
                        IrisPos += ResultStr[11].ToString();

                        return Convert.ToByte(IrisPos, 16);
                    }
                    else
                        return 255;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Same two-digit parsing, for setting 0x4A. SetCamSettings writes the result back through
        /// Send_Shutter_Direct, which uses the same digit split.
        /// </summary>
        public byte Send_Get_ShutterPosition()
        {
            String ResultStr, ShutterPos;
            List<Byte> Parameter = null;
            ResultStr = null;
            ShutterPos = "";

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x4A);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {
                        ShutterPos += ResultStr[9].ToString();
                        ShutterPos += ResultStr[11].ToString();

                        return Convert.ToByte(ShutterPos, 16);
                    }
                    else
                        return 255;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Same two-digit parsing, for setting 0x43; Send_RGainPosition writes it back.
        /// </summary>
        public byte Send_Get_RGainPosition()
        {
            String ResultStr, RGainPos;
            List<Byte> Parameter = null;
            ResultStr = null;
            RGainPos = "";

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x43);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {
                        RGainPos += ResultStr[9].ToString();
                        RGainPos += ResultStr[11].ToString();

                        return Convert.ToByte(RGainPos, 16);
                    }
                    else
                        return 255;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Same two-digit parsing, for setting 0x44; Send_BGainPosition writes it back.
        /// </summary>
        public byte Send_Get_BGainPosition()
        {
            String ResultStr, BGainPos;
            List<Byte> Parameter = null;
            ResultStr = null;
            BGainPos = "";

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x44);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {
                        BGainPos += ResultStr[9].ToString();
                        BGainPos += ResultStr[11].ToString();

                        return Convert.ToByte(BGainPos, 16);
                    }
                    else
                        return 255;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Recognises modes 0 through 8 by exact reply text; any other text, including none, gives
        /// 255.
        /// </summary>
        public byte Send_Get_WhiteBalanceMode()
        {
            String ResultStr;
            List<Byte> Parameter = null;
            ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x35);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905000FF")
                    return 0;
                else if (ResultStr == "905001FF")
                    return 1;
                else if (ResultStr == "905002FF")
                    return 2;
                else if (ResultStr == "905003FF")
                    return 3;
                else if (ResultStr == "905004FF")
                    return 4;
                else if (ResultStr == "905005FF")
                    return 5;
                else if (ResultStr == "905006FF")
                    return 6;
                else if (ResultStr == "905007FF")
                    return 7;
                else if (ResultStr == "905008FF")
                    return 8;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Reads setting 0x5A; true only for "905002FF".
        /// </summary>
        public Boolean Send_Get_SlowShutter()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x5A);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905002FF")
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Reads setting 0x3E; true only for "905002FF". The position that belongs to it is read by
        /// Send_Get_ExposureCompPosition.
        /// </summary>
        public Boolean Send_Get_ExposureComp()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x3E);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905002FF")
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Same two-digit parsing, for setting 0x4E; 255 when the reply is missing or malformed.
        /// </summary>
        public byte Send_Get_ExposureCompPosition()
        {
            String ResultStr, ExposurePos;
            List<Byte> Parameter = null;
            ResultStr = null;
            ExposurePos = "";

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x4E);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {
                        ExposurePos += ResultStr[9].ToString();
                        ExposurePos += ResultStr[11].ToString();

                        return Convert.ToByte(ExposurePos, 16);
                    }
                    else
                        return 255;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Reads setting 0x33; true only for "905002FF".
        /// </summary>
        public Boolean Send_Get_BackLight()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x33);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905002FF")
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Same two-digit parsing, for setting 0x42, which is the setting Send_Schaerfe_Direct
        /// writes; GetCamSettings stores it as AperturePosition.
        /// </summary>
        public byte Send_Get_SchaerfePosition()
        {
            String ResultStr, SchaerfePos;
            List<Byte> Parameter = null;
            ResultStr = null;
            SchaerfePos = "";

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x42);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {
                        SchaerfePos += ResultStr[9].ToString();
                        SchaerfePos += ResultStr[11].ToString();

                        return Convert.ToByte(SchaerfePos, 16);
                    }
                    else
                        return 255;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Recognises effects 0, 2 and 4 by exact reply; anything else gives 255.
        /// </summary>
        public Byte Send_Get_PictureEffect()
        {
            String ResultStr;
            List<Byte> Parameter = null;
            ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x63);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905000FF")
                    return 0;
                else if (ResultStr == "905002FF")
                    return 2;
                else if (ResultStr == "905004FF")
                    return 4;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Reads setting 0x61; true only for "905002FF".
        /// </summary>
        public Boolean Send_Get_Spiegeln()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x61);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905002FF")
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Reads setting 0x66; true only for "905002FF".
        /// </summary>
        public Boolean Send_Get_Kopfstellen()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x66);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905002FF")
                    return true;
                else
                    return false;
            else
                return false;
        }


        /// <summary>
        /// Reads setting 0x62; true only for "905002FF".
        /// </summary>
        public Boolean Send_Get_FreezeMode()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x62);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905002FF")
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Reads setting 0x59; true only for "905002FF".
        /// </summary>
        public bool Send_Get_SpotAE()
        {
            List<Byte> Parameter = null;
            String ResultStr = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x59);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            if (ResultStr != null)
                if (ResultStr == "905002FF")
                    return true;
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Takes only character 11, the last data digit, so the result is 0 to 15: "90500000000AFF"
        /// gives 10. Values written above 15 come back as their lowest digit only.
        /// </summary>
        public byte Send_Get_ColorGain()
        {
            List<Byte> Parameter = null;
            String ResultStr = null, ColorGain = null;
            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x49);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            ColorGain = "";

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {
                        ColorGain += ResultStr[11].ToString();

                        return Convert.ToByte(ColorGain, 16);
                    }
                    else
                        return 255;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Same single-digit parsing as Send_Get_ColorGain, for setting 0x4F, so the result is 0 to
        /// 15 or the fallback 255.
        /// </summary>
        public Byte Send_Get_ColorHue()
        {
            List<Byte> Parameter = null;
            String ResultStr = null, ColorHue = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x04);
            Parameter.Add(0x4F);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            ColorHue = "";

            if (ResultStr != null)
                if (ResultStr.Length == 14)
                    if (ResultStr.StartsWith("9050"))
                    {
                        ColorHue += ResultStr[11].ToString();

                        return Convert.ToByte(ColorHue, 16);
                    }
                    else
                        return 255;
                else
                    return 255;
            else
                return 255;
        }

        /// <summary>
        /// Expects a 10-byte reply (20 characters) that starts with "90500020". Characters 8 to 11
        /// are bytes 4 and 5 taken as whole bytes. Example: "9050002012340102 03FF" without the
        /// space gives "1234", i.e. 0x1234. Anything else gives 0xFFFF.
        /// </summary>
        public UInt16 Send_Get_ModellTyp()
        {
            String ResultStr, Result;
            List<Byte> Parameter = null;
            ResultStr = null;
            Result = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x00);
            Parameter.Add(0x02);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            Result = "";

            if (ResultStr != null)
                if (ResultStr.Length == 20)
                    if (ResultStr.StartsWith("90500020"))
                    {
                        Result += ResultStr[8].ToString();
                        Result += ResultStr[9].ToString();
                        Result += ResultStr[10].ToString();
                        Result += ResultStr[11].ToString();

                        return Convert.ToUInt16(Result, 16);
                    }
                    else
                        return 0xFFFF;
                else
                    return 0xFFFF;
            else
                return 0xFFFF;
        }

        /// <summary>
        /// Sends the same query as Send_Get_ModellTyp, so GetCamSettings asks twice. Here
        /// characters 12 to 15 (bytes 6 and 7) are used; the example reply above gives "0102" =
        /// 258.
        /// </summary>
        public UInt16 Send_Get_ROMVersion()
        {
            String ResultStr, Result;
            List<Byte> Parameter = null;
            ResultStr = null;
            Result = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x09);
            Parameter.Add(0x00);
            Parameter.Add(0x02);
            Parameter.Add(0xFF);

            ResultStr = SendCommand(Parameter, 7);

            Result = "";

            if (ResultStr != null)
                if (ResultStr.Length == 20)
                    if (ResultStr.StartsWith("90500020"))
                    {
                        Result += ResultStr[12].ToString();
                        Result += ResultStr[13].ToString();
                        Result += ResultStr[14].ToString();
                        Result += ResultStr[15].ToString();

                        return Convert.ToUInt16(Result, 16);
                    }
                    else
                        return 0xFFFF;
                else
                    return 0xFFFF;
            else
                return 0xFFFF;
        }


        #endregion


        #region <<<<<<<<<< Set Value >>>>>>>>>>

        /// <summary>
        /// Writes a 16-bit position as four one-digit bytes, most significant first: 0x1234 goes
        /// out as 01 02 03 04. Unlike Send_Zoom_Direct, this does not update
        /// MyCamSettings.ZoomPosition.
        /// </summary>
        public void Send_Zoom_Position(UInt16 value)
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x47);
            Parameter.Add((Byte)((value & 0xF000) >> 12));
            Parameter.Add((Byte)((value & 0x0F00) >> 8));
            Parameter.Add((Byte)((value & 0x00F0) >> 4));
            Parameter.Add((Byte)(value & 0x000F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);

        }

        /// <summary>
        /// true sends 0x02 and false sends 0x03. The other Boolean setters below use the same
        /// on/off codes, except Send_DigitalZoomMode.
        /// </summary>
        public void Send_DigitalZoom(Boolean value)
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x06);
            if (value)
                Parameter.Add(0x02);
            else
                Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);

        }

        /// <summary>
        /// Reversed codes: true sends 0x00 and false sends 0x01, which matches how
        /// Send_Get_DigitalZoomMode reads the setting.
        /// </summary>
        public void Send_DigitalZoomMode(Boolean value)
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x36);
            if (value)
                Parameter.Add(0x00);
            else
                Parameter.Add(0x01);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);

        }

        /// <summary>
        /// Same four-nibble encoding as Send_Zoom_Position, for setting 0x48.
        /// </summary>
        public void Send_Focus_Position(UInt16 value)
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x48);
            Parameter.Add((Byte)((value & 0xF000) >> 12));
            Parameter.Add((Byte)((value & 0x0F00) >> 8));
            Parameter.Add((Byte)((value & 0x00F0) >> 4));
            Parameter.Add((Byte)(value & 0x000F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);

        }

        /// <summary>
        /// Same four-nibble encoding, for setting 0x28.
        /// </summary>
        public void Send_FocusNearLimit(UInt16 value)
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x28);
            Parameter.Add((Byte)((value & 0xF000) >> 12));
            Parameter.Add((Byte)((value & 0x0F00) >> 8));
            Parameter.Add((Byte)((value & 0x00F0) >> 4));
            Parameter.Add((Byte)(value & 0x000F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);

        }

        /// <summary>
        /// Same packets as Send_AutoFocus_On and Send_AutoFocus_Off, but MyCamSettings.AutoFocus is
        /// not touched.
        /// </summary>
        public void Send_AutoFocus(Boolean value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x38);
            if (value)
                Parameter.Add(0x02);
            else
                Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// The mode byte goes out unchanged; SetCamSettings passes whatever Send_Get_AutoFocusMode
        /// produced earlier.
        /// </summary>
        public void Send_AutoFocusMode(byte value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x57);
            Parameter.Add(value);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Setting 0x58 with the usual 0x02 for on and 0x03 for off.
        /// </summary>
        public void Send_AutoFocusSensitivity(Boolean value)
        {

            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x58);
            if (value)
                Parameter.Add(0x02);
            else
                Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// The mode byte goes out unchanged, and the mirror is not updated, unlike the two Sent_AE_
        /// methods.
        /// </summary>
        public void Send_ExposureMode(byte value)
        {

            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x39);
            Parameter.Add(value);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }


        /// <summary>
        /// Writes a byte as two digit bytes after two zeros: 0xAB goes out as 00 00 0A 0B, the
        /// reverse of the parsing in Send_Get_BrightPosition.
        /// </summary>
        public void Send_BrightPosition(byte value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x4D);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add((Byte)((value & 0xF0) >> 4));
            Parameter.Add((Byte)(value & 0x0F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Same two-digit encoding, for setting 0x4C.
        /// </summary>
        public void Send_GainPosition(byte value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x4C);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add((Byte)((value & 0xF0) >> 4));
            Parameter.Add((Byte)(value & 0x0F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Same two-digit encoding, for setting 0x4B.
        /// </summary>
        public void Send_IrisPosition(byte value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x4B);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add((Byte)((value & 0xF0) >> 4));
            Parameter.Add((Byte)(value & 0x0F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Same two-digit encoding, for setting 0x43.
        /// </summary>
        public void Send_RGainPosition(byte value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x43);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add((Byte)((value & 0xF0) >> 4));
            Parameter.Add((Byte)(value & 0x0F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Same two-digit encoding, for setting 0x44.
        /// </summary>
        public void Send_BGainPosition(byte value)
        {

            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x44);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add((Byte)((value & 0xF0) >> 4));
            Parameter.Add((Byte)(value & 0x0F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// The mode byte goes out unchanged for setting 0x35.
        /// </summary>
        public void Send_WhiteBalanceMode(byte value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x35);
            Parameter.Add(value);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Setting 0x5A, with 0x02 for true and 0x03 for false.
        /// </summary>
        public void Send_SlowShutter(Boolean value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x5A);
            if (value)
                Parameter.Add(0x02);
            else
                Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Setting 0x3E, with 0x02 for true and 0x03 for false.
        /// </summary>
        public void Send_ExposureComp(Boolean value)
        {

            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x3E);
            if (value)
                Parameter.Add(0x02);
            else
                Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Same two-digit encoding, for setting 0x4E.
        /// </summary>
        public void Send_ExposureCompPosition(byte value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x4E);
            Parameter.Add(0x00);
            Parameter.Add(0x00);
            Parameter.Add((Byte)((value & 0xF0) >> 4));
            Parameter.Add((Byte)(value & 0x0F));
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Setting 0x33, with 0x02 for true and 0x03 for false.
        /// </summary>
        public void Send_BackLight(Boolean value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x33);
            if (value)
                Parameter.Add(0x02);
            else
                Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// The effect byte goes out unchanged for setting 0x63.
        /// </summary>
        public void Send_PictureEffect(byte value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x63);
            Parameter.Add(value);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Setting 0x61, with 0x02 for true and 0x03 for false.
        /// </summary>
        public void Send_Spiegeln(Boolean value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x61);
            if (value)
                Parameter.Add(0x02);
            else
                Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Setting 0x66, with 0x02 for true and 0x03 for false.
        /// </summary>
        public void Send_Kopfstellen(Boolean value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x66);
            if (value)
                Parameter.Add(0x02);
            else
                Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Setting 0x62, with 0x02 for true and 0x03 for false.
        /// </summary>
        public void Send_FreezeMode(Boolean value)
        {
            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x62);
            if (value)
                Parameter.Add(0x02);
            else
                Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Setting 0x59, with 0x02 for true and 0x03 for false.
        /// </summary>
        public void Send_SpotAE(Boolean value)
        {

            List<Byte> Parameter = null;


            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x59);
            if (value)
                Parameter.Add(0x02);
            else
                Parameter.Add(0x03);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Sends a fixed packet with code 0x3F, sub-code 0x01 and argument 0x7F; no reply is read.
        /// </summary>
        public void Send_SetCamFlash()
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x3F);
            Parameter.Add(0x01);
            Parameter.Add(0x7F);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }

        /// <summary>
        /// Whatever the name says, this sends a command-style packet (second byte 0x01, as the
        /// setters use) with sub-code 0x02. It reads no reply and returns nothing.
        /// </summary>
        public void Send_GetCamFlash()
        {
            List<Byte> Parameter = null;

            Parameter = new List<Byte>();
            Parameter.Add(0x81);
            Parameter.Add(0x01);
            Parameter.Add(0x04);
            Parameter.Add(0x3F);
            Parameter.Add(0x02);
            Parameter.Add(0x7F);
            Parameter.Add(0xFF);

            SendCommand(Parameter, 0);
        }
        #endregion


        #region <<<<<<<<<< Cam Settings >>>>>>>>>>

        /// <summary>
        /// Refreshes MyCamSettings with one query per value, in the order below, and returns it.
        /// Failed reads leave fallback values: 0xFFFF for zoom, focus, model and ROM values, 0 for
        /// the near limit, 255 for byte values, and false for flags.
        /// </summary>
        public sCamSettings GetCamSettings()
        {
            // Reads away anything pending before the first query.
            SendCommand(new List<Byte>(), 10);

            MyCamSettings.ModellTyp = Send_Get_ModellTyp();
            MyCamSettings.ROMVersion = Send_Get_ROMVersion();
            CheckCamID();                                                      // Sets the MyCamSettings.CamID and return bool if exits

            // The four-character string is converted as hex, so the "FFFF" fallback becomes 65535.
            MyCamSettings.ZoomPosition = Convert.ToUInt16(Send_Get_Zoom_Position(), 16);
            MyCamSettings.DigitalZoom = Send_Get_DigitalZoom();
            MyCamSettings.DigitalZoomMode = Send_Get_DigitalZoomMode();
            MyCamSettings.FocusPosition = Convert.ToUInt16(Send_Get_Focus_Position(), 16);
            MyCamSettings.FocusNearLimit = Convert.ToUInt16(Send_Get_FocusNearLimit(), 16);
            MyCamSettings.AutoFocus = Send_Get_AutoFocus();
            MyCamSettings.AutoFocusMode = Send_Get_AutoFocusMode();
            MyCamSettings.AutoFocusSensitivity = Send_Get_AutoFocusSensitivity();
            MyCamSettings.BrightPosition = Send_Get_BrightPosition();
            MyCamSettings.GainPosition = Send_Get_GainPosition();
            MyCamSettings.IrisPosition = Send_Get_IrisPosition();
            MyCamSettings.ShutterPosition = Send_Get_ShutterPosition();
            MyCamSettings.RGainPosition = Send_Get_RGainPosition();
            MyCamSettings.BGainPosition = Send_Get_BGainPosition();
            MyCamSettings.AperturePosition = Send_Get_SchaerfePosition();
            MyCamSettings.ExposureMode = Send_Get_ExposureMode();
            MyCamSettings.PictureEffect = Send_Get_PictureEffect();
            MyCamSettings.WhiteBalanceMode = Send_Get_WhiteBalanceMode();
            MyCamSettings.ColorGain = Send_Get_ColorGain();
            MyCamSettings.ColorHue = Send_Get_ColorHue();
            MyCamSettings.SlowShutter = Send_Get_SlowShutter();
            MyCamSettings.ExposureComp = Send_Get_ExposureComp();
            MyCamSettings.ExposureCompPosition = Send_Get_ExposureCompPosition();
            MyCamSettings.Backlight = Send_Get_BackLight();
            MyCamSettings.Spiegeln = Send_Get_Spiegeln();
            MyCamSettings.Kopfstellen = Send_Get_Kopfstellen();
            MyCamSettings.SpotAE = Send_Get_SpotAE();
            MyCamSettings.FreezeMode = Send_Get_FreezeMode();

            return MyCamSettings;
        }

        /// <summary>
        /// Replaces the mirror with settings and then writes each value to the camera with receive
        /// length 0, so no answers are read here. Anything the camera sends back stays in the input
        /// buffer until the next query's drain.
        /// </summary>
        public void SetCamSettings(sCamSettings settings)
        {
            MyCamSettings = settings;

            // The stored CamID is written first, cast to eCamType to use the enum overload.
            WriteCamID((eCamType)MyCamSettings.CamID);

            Send_Zoom_Position(MyCamSettings.ZoomPosition);
            Send_DigitalZoom(MyCamSettings.DigitalZoom);
            Send_DigitalZoomMode(MyCamSettings.DigitalZoomMode);
            Send_Focus_Position(MyCamSettings.FocusPosition);
            Send_FocusNearLimit(MyCamSettings.FocusNearLimit);
            Send_AutoFocus(MyCamSettings.AutoFocus);
            Send_AutoFocusMode(MyCamSettings.AutoFocusMode);
            Send_AutoFocusSensitivity(MyCamSettings.AutoFocusSensitivity);
            Send_ExposureMode(MyCamSettings.ExposureMode);
            Send_BrightPosition(MyCamSettings.BrightPosition);
            Send_IrisPosition(MyCamSettings.IrisPosition);
            // The shutter goes through the direct setter, which also stores ShutterPosition in the
            // mirror again.
            Send_Shutter_Direct(MyCamSettings.ShutterPosition);
            Send_GainPosition(MyCamSettings.GainPosition);
            Send_RGainPosition(MyCamSettings.RGainPosition);
            Send_BGainPosition(MyCamSettings.BGainPosition);
            Send_ExposureComp(MyCamSettings.ExposureComp);
            Send_ExposureCompPosition(MyCamSettings.ExposureCompPosition);
            Send_SlowShutter(MyCamSettings.SlowShutter);
            Send_Schaerfe_Direct(MyCamSettings.AperturePosition);
            Send_WhiteBalanceMode(MyCamSettings.WhiteBalanceMode);
            Send_PictureEffect(MyCamSettings.PictureEffect);
            Send_BackLight(MyCamSettings.Backlight);
            Send_Spiegeln(MyCamSettings.Spiegeln);
            Send_Kopfstellen(MyCamSettings.Kopfstellen);
            Send_SpotAE(MyCamSettings.SpotAE);
            Send_FreezeMode(MyCamSettings.FreezeMode);

            // Colour gain and hue are written last through the direct setters, which also put them
            // back into the mirror.
            Send_Farbverstaerkung_Direct(MyCamSettings.ColorGain);
            Send_Saettigung_Direct(MyCamSettings.ColorHue);
        }

        #endregion

        #endregion

        #region <<<<<<<<<< Privat Functions >>>>>>>>>>

        #region <<<<<<<<<< Connect/Disconnect >>>>>>>>>>

        // Closing connection -------------------------------------------------
        private void Close_CCUIV()
        {
            // Writes the bit mode with mask 0x80 and mode 0x20 before closing the handle. A
            // nonzero status is only logged, and the close runs anyway.
            unsafe
            {
                UInt32 ftStatus;
                UInt32 mask;
                UInt32 enableMask;
                enableMask = 0x20;
                mask = 0x80;

                ftStatus = Module1.FT_SetBitMode(Module1.ftHandle, (Byte)mask, (Byte)enableMask);
                if (ftStatus != 0)
                {
                    WriteLine("Failed to write data to CBUS pins.");
                }

                ftStatus = Module1.FT_Close(Module1.ftHandle);
            }
        }

        /// <summary>
        /// Stores the camera number before the write, so AktCam changes even if the write fails.
        /// Camera 1 uses mask 0xF9 and every other number uses 0xFD, both with mode 0x20. A nonzero
        /// status is only logged.
        /// </summary>
        private void ChangeCam_CCUIV(byte camera)
        {
            WriteLine("CCUIV Change Cam");
            unsafe
            {
                UInt32 ftStatus;
                byte mask;

                AktCam = camera;

                if (camera == 1)
                    mask = 0xF9;
                else
                    mask = 0xFD;

                ftStatus = Module1.FT_SetBitMode(Module1.ftHandle, mask, 0x20);
                if (ftStatus != 0)
                {
                    WriteLine("Failed to write data to CBUS pins.");
                }
            }
        }

        /// <summary>
        /// Probes both camera ports of the CCUIV with the same 4-byte packet and expects exactly
        /// "883002FF". Both answer: TowCamSystem is set and the result is true. One answers: AktCam
        /// is reset to 1 and the result is true. No answer or no handle: false. SendCommand_CCUIV
        /// is called directly because MyDevice is not yet DT_CCUIV during Open.
        /// </summary>
        private unsafe Boolean CheckCam_CCUIV()
        {
            List<Byte> Parameter = null;
            Boolean Erg1 = false;
            Boolean Erg2;
            Erg2 = false;

            if (Module1.ftHandle != null)
            {
                // Each port gets a drain call before its probe, so bytes left over from the other
                // port cannot spoil the exact string comparison.
                ChangeCam_CCUIV(1);

                SendCommand_CCUIV(new List<Byte>(), 10);

                Parameter = new List<Byte>();
                Parameter.Add(0x88);
                Parameter.Add(0x30);
                Parameter.Add(0x01);
                Parameter.Add(0xFF);

                // String.Compare gives 0 only for an identical reply; a null reply compares as
                // nonzero and counts as no camera.
                if (String.Compare(SendCommand_CCUIV(Parameter, 4), "883002FF") == 0)
                {
                    WriteLine("Kamera an Port 1 erkannt!");
                    Erg1 = true;
                }

                ChangeCam_CCUIV(2);

                SendCommand_CCUIV(new List<Byte>(), 10);

                if (String.Compare(SendCommand_CCUIV(Parameter, 4), "883002FF") == 0)
                {
                    WriteLine("Kamera an Port 2 erkannt!");
                    Erg2 = true;
                }

                // The switch goes back to camera 1 only if camera 1 answered.
                if (Erg1) ChangeCam_CCUIV(1);

                if (Erg1 && Erg2)
                {
                    TowCamSystem = true;
                    WriteLine("2 Kameras erkannt!");
                    return true;
                }
                else
                {
                    AktCam = 1;
                    if (Erg1 || Erg2) return true;
                }
            }
            WriteLine("Keine Kamera erkannt!");
            return false;
        }

        // Used USB E-Port ----------------------------------------------------
        private Boolean LookForCCU41()
        {
            // Scans every PnP entity through WMI for the FTDIBUS VID/PID text and records each
            // match that has a COM name in its caption. Returns true if at least one such device
            // was seen in this scan, even one that was already listed. An exception logs the error
            // and makes the result false.
            sCCU41_Device sDevice;
            Boolean Return_Value;
            String DeviceInfo;

            Return_Value = false;
            try
            {

                System.Management.ManagementObjectSearcher searcher =
                    new System.Management.ManagementObjectSearcher("Select * from Win32_PnPEntity");

                System.Management.ManagementObjectCollection coll = searcher.Get();


                foreach (System.Management.ManagementObject wmi_HD in coll)
                {
                    DeviceInfo = wmi_HD["PNPDeviceID"].ToString();
                    if (DeviceInfo.Contains("FTDIBUS\\VID_0403+PID_6001"))
                    {
                        sDevice = new sCCU41_Device();

                        WriteLine(DeviceInfo);
                        sDevice.ID = wmi_HD["DeviceId"].ToString();
                        // Builds the key from the device ID: strip the prefix, cut at the first
                        // backslash, lowercase the rest, then drop its last character. Example:
                        // "FTDIBUS\VID_0403+PID_6001+ABC12X\0000" becomes "ABC12X", then "abc12x",
                        // then "abc12".
                        sDevice.ID = sDevice.ID.Replace("FTDIBUS\\VID_0403+PID_6001+", "");
                        sDevice.ID = sDevice.ID.Remove(sDevice.ID.IndexOf('\\'));
                        sDevice.ID = sDevice.ID.ToLower();
                        if (sDevice.ID.Length > 0)
                        {
                            sDevice.ID = sDevice.ID.Substring(0, sDevice.ID.Length - 1);
                            sDevice.Name = wmi_HD["Caption"].ToString();
                            // The COM name is the caption from "COM" onwards with ")" removed, so
                            // "USB Serial Port (COM7)" gives "COM7". Devices whose caption has no
                            // "COM" are skipped.
                            Int32 adr = sDevice.Name.IndexOf("COM");
                            if (adr >= 0)
                            {
                                sDevice.ComPort = sDevice.Name.Substring(adr);
                                sDevice.ComPort = sDevice.ComPort.Replace(")", "");
                                String sID = sDevice.ID;
                                // The ID is copied into a local for the lambda. An ID that is
                                // already listed is not added again, so the earlier entry keeps
                                // its DevicePath and COM name.
                                if (CCU41_Devices.Exists(d => d.ID == sID) == false)
                                {
                                    CCU41_Devices.Add(sDevice);
                                }
                                Return_Value = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLine("LookForCCU41 failed");
                WriteLine(e.ToString());
                Return_Value = false;
            }
            return Return_Value;
        }

        /// <summary>
        /// Creates a new SerialPort and opens the port of the first entry whose DevicePath equals
        /// the argument, at 9600 baud with a 1 s read timeout. Returns false if no entry matches or
        /// the open throws; the exception is logged.
        /// </summary>
        private Boolean Open_CCU41(String DevicePath)
        {
            WriteLine("Open CCU41 Path: " + DevicePath);
            serialPort_CCU41 = new SerialPort();
            try
            {
                foreach (sCCU41_Device sDevice in CCU41_Devices)
                {
                    if (sDevice.DevicePath == DevicePath)
                    {
                        WriteLine("Device Found");
                        serialPort_CCU41.PortName = sDevice.ComPort;
                        serialPort_CCU41.BaudRate = 9600;
                        serialPort_CCU41.ReadTimeout = 1000;
                        if (!serialPort_CCU41.IsOpen)
                        {
                            serialPort_CCU41.Open();
                        }
                        if (serialPort_CCU41.IsOpen)
                        {
                            WriteLine("Device Open");
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLine("Open_CCU41 failed");
                WriteLine(e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Closes the port created by the last Open_CCU41.
        /// </summary>
        private void Close_CCU41()
        {
            serialPort_CCU41.Close();
        }

        /// <summary>
        /// Same probe as the CCUIV uses, on a single port: drain, send the 4-byte packet, and
        /// accept only "883002FF".
        /// </summary>
        private Boolean CheckCam_CCU41()
        {
            List<Byte> Parameter = null;

            if (serialPort_CCU41.IsOpen)
            {
                SendCommand_CCU41(new List<Byte>(), 10);

                Parameter = new List<Byte>();
                Parameter.Add(0x88);
                Parameter.Add(0x30);
                Parameter.Add(0x01);
                Parameter.Add(0xFF);

                if (String.Compare(SendCommand_CCU41(Parameter, 4), "883002FF") == 0)
                {
                    WriteLine("Kamera erkannt!");
                    return true;
                }
            }
            WriteLine("Keine Kamera erkannt!");
            return false;
        }

        /// <summary>
        /// Writes the packet and logs it as hex. If Receive_Message_Length is positive, it pauses
        /// and then reads every byte available. The length only turns reading on; it does not limit
        /// or check the read. The bytes come back as hex text, e.g. 0x90, 0x50, 0xFF gives
        /// "9050FF".
        /// </summary>
        private String SendCommand_CCU41(List<Byte> Command, Int32 Receive_Message_Length)
        {
            Int32 ind1, read_length;
            String hex;
            Int32 iout;
            Byte[] Send_Message;
            String Command_String;
            Byte[] Receive_Message;

            Command_String = null;
            Send_Message = null;
            hex = null;
            Receive_Message = null;
            try
            {
                // An empty Command writes zero bytes, so calling this with an empty list and a
                // positive length only reads what is waiting; that is how the drain calls work.
                if (serialPort_CCU41.IsOpen)
                {
                    Command_String = "";
                    Send_Message = new Byte[Command.Count];
                    for (ind1 = 0; ind1 < Command.Count; ind1++)
                    {
                        Send_Message[ind1] = Command[ind1];
                        Byte ab = Command[ind1];
                        Command_String += ab.ToString("X2");
                    }
                    WriteLine("SendCommand: " + Command_String);
                    serialPort_CCU41.Write(Send_Message, 0, Send_Message.Length);

                    // After the write, the only wait for a reply is this fixed Module1.Sleep(50)
                    // pause. Bytes that arrive later stay buffered and are taken by the next drain
                    // or read.
                    if (Receive_Message_Length > 0)
                    {
                        Module1.Sleep(50);

                        if (serialPort_CCU41.BytesToRead > 0)
                        {
                            hex = "";
                            read_length = serialPort_CCU41.BytesToRead;
                            // The buffer has room to spare; only read_length bytes are filled and
                            // converted.
                            Receive_Message = new Byte[read_length + 10];

                            serialPort_CCU41.Read(Receive_Message, 0, read_length);

                            //conversion to hex to be displayed			  
                            for (iout = 0; iout < read_length; iout++)
                            {
                                byte ab = Receive_Message[iout];
                                hex += ab.ToString("X02");
                            }
                            WriteLine("Empfange: " + hex);
                            return hex;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLine("SendCommand_Open_CCU41 failed");
                WriteLine(e.ToString());
            }

            // null means the port was closed, no reply was asked for, nothing had arrived after
            // the pause, or an exception was logged.
            return null;
        }

        //------------------------------------------------------------------------
        private Boolean LookForUSB3Cam()
        {
            // Searches the WMI serial ports for the first one whose PNPDeviceID contains the USB3
            // VID/PID/interface text, and takes its DeviceID as the COM name and its caption as
            // the display name. On no match or an exception, USB3_ComPort is cleared but USB3_Name
            // keeps its last value.
            String DeviceInfo;


            try
            {
                System.Management.ManagementObjectSearcher searcher =
                    new System.Management.ManagementObjectSearcher("Select * from Win32_SerialPort");

                System.Management.ManagementObjectCollection coll = searcher.Get();

                DeviceInfo = "";
                foreach (System.Management.ManagementObject wmi_HD in coll)
                {
                    DeviceInfo = wmi_HD["PNPDeviceID"].ToString();
                    if (DeviceInfo.Contains("USB\\VID_04B4&PID_01FC&MI_02"))
                    {
                        USB3_ComPort = wmi_HD["DeviceID"].ToString();
                        USB3_Name = wmi_HD["Caption"].ToString();
                        return true;
                    }
                }
            }
            catch (System.Exception e)
            {
                WriteLine("LookForUSB3Cam failed");
                WriteLine(e.ToString());
            }
            USB3_ComPort = null;
            return false;
        }

        /// <summary>
        /// Same flow as SendCommand_CCU41, on serialPort_USB3. A port that was never created throws
        /// inside the try, which is logged, and null is returned.
        /// </summary>
        private String SendCommand_USB3Cam(List<Byte> Command, Int32 Receive_Message_Length)
        {
            Int32 ind1, read_length;
            String hex;
            Int32 iout;
            Byte[] Send_Message;
            String Command_String;
            Byte[] Receive_Message;

            Command_String = null;
            Send_Message = null;
            hex = null;
            Receive_Message = null;
            try
            {
                if (serialPort_USB3.IsOpen)
                {
                    Command_String = "";
                    Send_Message = new Byte[Command.Count];
                    for (ind1 = 0; ind1 < Command.Count; ind1++)
                    {
                        Send_Message[ind1] = Command[ind1];
                        byte ab = Command[ind1];
                        Command_String += ab.ToString("X2");
                    }
                    WriteLine("SendCommand: " + Command_String);
                    serialPort_USB3.Write(Send_Message, 0, Send_Message.Length);

                    if (Receive_Message_Length > 0)
                    {
                        Module1.Sleep(50);

                        if (serialPort_USB3.BytesToRead > 0)
                        {
                            hex = "";
                            read_length = serialPort_USB3.BytesToRead;
                            Receive_Message = new Byte[read_length + 10];

                            serialPort_USB3.Read(Receive_Message, 0, read_length);

                            //conversion to hex to be displayed			  
                            for (iout = 0; iout < read_length; iout++)
                            {
                                byte ab = Receive_Message[iout];
                                hex += ab.ToString("X02");
                            }
                            WriteLine("Empfange: " + hex);
                            return hex;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLine("SendCommand_USB3Cam failed");
                WriteLine(e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Probe used by Open(DT_USB3): drain, send the 4-byte packet, and accept only "883002FF".
        /// </summary>
        private Boolean CheckCam_USB3()
        {
            List<Byte> Parameter = null;

            if (serialPort_USB3.IsOpen)
            {
                SendCommand_USB3Cam(new List<Byte>(), 10);

                Parameter = new List<Byte>();
                Parameter.Add(0x88);
                Parameter.Add(0x30);
                Parameter.Add(0x01);
                Parameter.Add(0xFF);

                if (String.Compare(SendCommand_USB3Cam(Parameter, 4), "883002FF") == 0)
                {
                    WriteLine("Kamera erkannt!");
                    return true;
                }
            }
            WriteLine("Keine Kamera erkannt!");
            return false;
        }

        /// <summary>
        /// Creates a fresh SerialPort for USB3_ComPort at 9600 baud with a 1 s read timeout. Any
        /// exception while setting it up or opening it is logged and gives false.
        /// </summary>
        private Boolean OPEN_USB3()
        {
            serialPort_USB3 = new SerialPort();
            try
            {
                serialPort_USB3.PortName = USB3_ComPort;
                serialPort_USB3.BaudRate = 9600;
                serialPort_USB3.ReadTimeout = 1000;
                if (!serialPort_USB3.IsOpen)
                {
                    serialPort_USB3.Open();
                }
                if (serialPort_USB3.IsOpen)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                WriteLine("OPEN_USB3 failed");
                WriteLine(e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Closes the port created by the last OPEN_USB3.
        /// </summary>
        private void Close_USB3()
        {
            serialPort_USB3.Close();
        }


        //------------------------------------------------------------------------
        private Boolean LookForUSB2AivionCam()
        {
            // Takes the first PnP entity whose ID contains the FTDIBUS VID/PID text, the same text
            // LookForCCU41 searches for. The name is the full caption, and the port is the part
            // from "COM" onwards with ")" removed. A caption without "COM" makes Substring throw,
            // which ends in the catch and returns false.
            String DeviceInfo;


            try
            {
                System.Management.ManagementObjectSearcher searcher =
                    new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity");

                System.Management.ManagementObjectCollection coll = searcher.Get();

                DeviceInfo = "";
                foreach (System.Management.ManagementObject wmi_HD in coll)
                {
                    DeviceInfo = wmi_HD["PNPDeviceID"].ToString();
                    if (DeviceInfo.Contains("FTDIBUS\\VID_0403+PID_6001"))
                    {
                        USB2Aivion_ComPort = wmi_HD["Caption"].ToString();
                        USB2Aivion_Name = wmi_HD["Caption"].ToString();
                        USB2Aivion_ComPort = USB2Aivion_ComPort.Substring(USB2Aivion_ComPort.IndexOf("COM"));
                        USB2Aivion_ComPort = USB2Aivion_ComPort.Replace(")", "");
                        return true;
                    }
                }
            }
            catch (System.Exception e)
            {
                WriteLine("LookForUSB2AivionCam failed");
                WriteLine(e.ToString());
            }
            USB2Aivion_ComPort = null;
            return false;
        }

        /// <summary>
        /// Same flow as SendCommand_CCU41, on serialPort_USB2Aivion; null when the port is closed,
        /// missing or silent.
        /// </summary>
        private String SendCommand_USB2AivionCam(List<Byte> Command, Int32 Receive_Message_Length)
        {
            Int32 ind1, read_length;
            String hex;
            Int32 iout;
            Byte[] Send_Message;
            String Command_String;
            Byte[] Receive_Message;

            Command_String = null;
            Send_Message = null;
            hex = null;
            Receive_Message = null;
            try
            {
                if (serialPort_USB2Aivion.IsOpen)
                {
                    Command_String = "";
                    Send_Message = new Byte[Command.Count];
                    for (ind1 = 0; ind1 < Command.Count; ind1++)
                    {
                        Send_Message[ind1] = Command[ind1];
                        byte ab = Command[ind1];
                        Command_String += ab.ToString("X2");
                    }
                    WriteLine("SendCommand: " + Command_String);
                    serialPort_USB2Aivion.Write(Send_Message, 0, Send_Message.Length);

                    if (Receive_Message_Length > 0)
                    {
                        Module1.Sleep(50);

                        if (serialPort_USB2Aivion.BytesToRead > 0)
                        {
                            hex = "";
                            read_length = serialPort_USB2Aivion.BytesToRead;
                            Receive_Message = new Byte[read_length + 10];

                            serialPort_USB2Aivion.Read(Receive_Message, 0, read_length);

                            //conversion to hex to be displayed			  
                            for (iout = 0; iout < read_length; iout++)
                            {
                                byte ab = Receive_Message[iout];
                                hex += ab.ToString("X02");
                            }
                            WriteLine("Empfange: " + hex);
                            return hex;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLine("SendCommand_USB2AivionCam failed");
                WriteLine(e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Probe used by Open(DT_USB2CamAivion): drain, send the 4-byte packet, and accept only
        /// "883002FF".
        /// </summary>
        private Boolean CheckCam_USB2AivionCam()
        {
            List<Byte> Parameter = null;

            if (serialPort_USB2Aivion.IsOpen)
            {
                SendCommand_USB2AivionCam(new List<Byte>(), 10);

                Parameter = new List<Byte>();
                Parameter.Add(0x88);
                Parameter.Add(0x30);
                Parameter.Add(0x01);
                Parameter.Add(0xFF);

                if (String.Compare(SendCommand_USB2AivionCam(Parameter, 4), "883002FF") == 0)
                {
                    WriteLine("Kamera erkannt!");
                    return true;
                }
            }
            WriteLine("Keine Kamera erkannt!");
            return false;
        }

        /// <summary>
        /// Creates a fresh SerialPort for USB2Aivion_ComPort at 9600 baud with a 1 s read timeout.
        /// That port name comes from LookForUSB2AivionCam. Exceptions are logged and give false.
        /// </summary>
        private Boolean OPEN_USB2AIVION()
        {
            serialPort_USB2Aivion = new SerialPort();
            try
            {
                serialPort_USB2Aivion.PortName = USB2Aivion_ComPort;
                serialPort_USB2Aivion.BaudRate = 9600;
                serialPort_USB2Aivion.ReadTimeout = 1000;
                if (!serialPort_USB2Aivion.IsOpen)
                {
                    serialPort_USB2Aivion.Open();
                }
                if (serialPort_USB2Aivion.IsOpen)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                WriteLine("OPEN_USB2Aivion failed");
                WriteLine(e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Closes the port created by the last OPEN_USB2AIVION.
        /// </summary>
        private void Close_USB2AIVION()
        {
            serialPort_USB2Aivion.Close();
        }

        /// <summary>
        /// Entry point for every camera command in this class; it routes by MyDevice. With no
        /// controller or a MiniCam type it sends nothing and returns an empty string, which the
        /// query parsers treat like a failed read.
        /// </summary>
        private String SendCommand(List<Byte> Command, Int32 Receive_Message_Length)
        {
            // Only a real query triggers the drain. The drain call has an empty command, so it
            // does not recurse again, and each query therefore reads twice: once to drain and once
            // for its own reply.
            if ((Receive_Message_Length > 0) && (Command.Count > 0))
                SendCommand(new List<Byte>(), 10);      // first read the replies that earlier commands left unread
            switch (MyDevice)
            {
                case eDeviceType.DT_CCUIV:
                    return SendCommand_CCUIV(Command, Receive_Message_Length);
                case eDeviceType.DT_CCU41:
                    return SendCommand_CCU41(Command, Receive_Message_Length);
                case eDeviceType.DT_USB3:
                    return SendCommand_USB3Cam(Command, Receive_Message_Length);
                case eDeviceType.DT_MiniCam_920:
                    break;
                case eDeviceType.DT_MiniCam_922:
                    break;
                case eDeviceType.DT_MiniCam_930:
                    break;
                case eDeviceType.DT_USB2CamAivion:
                    return SendCommand_USB2AivionCam(Command, Receive_Message_Length);
            }
            return "";
        }

        #endregion

        #endregion

    }
}
