/*
 * Finds, opens and talks to the CCU IV over the FTDI D2XX driver. LookForCCUIV keeps the
 * description of the first matching FTDI device in CCUIV_FDTI. Open_CCUIV opens the device by that
 * description and stores the handle in Module1.ftHandle, which SendCommand_CCUIV then uses. The
 * calls must therefore run in that order: an unset description or handle makes the later step
 * return false or null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tellevio.Vision6Grabber
{
    partial class CamControl
    {
        // CCU IV transport over FTDI D2XX: the CCU IV is the FTDI device whose description names it;
        // its UART carries the VISCA packets (9600 8N1), its CBUS pins select the camera (ChangeCam_CCUIV).
        private unsafe Boolean LookForCCUIV()
        {
            UInt32 count = 0;
            byte* desc = stackalloc byte[64];

            // With FT_LIST_NUMBER_ONLY this call only counts the devices; a nonzero status skips
            // the loop and clears the description.
            if (Module1.FT_ListDevices(&count, null, Module1.FT_LIST_NUMBER_ONLY) == 0)
            {
                for (UInt32 i = 0; i < count; i++)
                {
                    // By the D2XX ListDevices convention, the index travels in the pointer
                    // argument and the description is written into the 64-byte buffer.
                    if (Module1.FT_ListDevices((void*)i, desc, Module1.FT_LIST_BY_INDEX | Module1.FT_OPEN_BY_DESCRIPTION) == 0)
                    {
                        String name = new String((sbyte*)desc);
                        if (name.Contains("CCU IV") || name.Contains("CCUIV"))
                        {
                            // The first device whose description contains either spelling wins,
                            // and later devices are not examined.
                            CCUIV_FDTI = name;
                            return true;
                        }
                    }
                }
            }
            // Clearing the description makes Open_CCUIV refuse to open when no device was found.
            CCUIV_FDTI = null;
            return false;
        }

        private unsafe Boolean Open_CCUIV()
        {
            void* handle = null;
            UInt32 ftStatus;

            if (CCUIV_FDTI == null)
            {
                return false;
            }
            // The description is copied to unmanaged ANSI memory for FT_OpenEx and freed right
            // after the call, before the status is checked, so both paths release it.
            IntPtr name = Marshal.StringToHGlobalAnsi(CCUIV_FDTI);
            ftStatus = Module1.FT_OpenEx((void*)name, Module1.FT_OPEN_BY_DESCRIPTION, &handle);
            Marshal.FreeHGlobal(name);
            if (ftStatus != 0)
            {
                WriteLine("Open_CCUIV failed");
                return false;
            }
            // The handle is shared through Module1, which is where SendCommand_CCUIV reads it.
            Module1.ftHandle = handle;
            Module1.FT_SetBaudRate(handle, 9600);
            Module1.FT_SetDataCharacteristics(handle, 8, 0, 0);        // 8 bits, 1 stop bit, no parity
            Module1.FT_SetTimeouts(handle, 1000, 1000);
            Module1.FT_Purge(handle, 3);                               // rx and tx
            return true;
        }

        private unsafe String SendCommand_CCUIV(List<Byte> Command, Int32 Receive_Message_Length)
        {
            Byte[] Send_Message = Command.ToArray();
            UInt32 written = 0, read_length = 0, read = 0;
            String hex = null;

            if (Module1.ftHandle == null)
            {
                return null;
            }
            WriteLine("SendCommand: " + BitConverter.ToString(Send_Message).Replace("-", ""));
            fixed (Byte* p = Send_Message)
            {
                // An empty command writes nothing but still goes on to read a reply.
                if ((Send_Message.Length > 0) && (Module1.FT_Write(Module1.ftHandle, p, (UInt32)Send_Message.Length, &written) != 0))
                {
                    WriteLine("SendCommand_CCUIV failed");
                    return null;
                }
            }
            // Receive_Message_Length is only tested for being positive; it is not a byte count.
            // The code takes whatever is queued after a 50 ms pause.
            if (Receive_Message_Length > 0)
            {
                Module1.Sleep(50);
                if ((Module1.FT_GetQueueStatus(Module1.ftHandle, &read_length) == 0) && (read_length > 0))
                {
                    Byte[] Receive_Message = new Byte[read_length];
                    fixed (Byte* p = Receive_Message)
                    {
                        Module1.FT_Read(Module1.ftHandle, p, read_length, &read);
                    }
                    // Only the bytes actually read are converted; for example, bytes 90 50 FF give
                    // "9050FF". The result stays null when no reply is expected or nothing is
                    // queued.
                    hex = BitConverter.ToString(Receive_Message, 0, (int)read).Replace("-", "");
                    WriteLine("Empfange: " + hex);
                }
            }
            return hex;
        }
    }
}
