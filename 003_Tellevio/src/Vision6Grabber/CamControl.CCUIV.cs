using System;
using System.Collections.Generic;

namespace Tellevio.Vision6Grabber
{
    partial class CamControl
    {
        // CCU IV transport over FTDI D2XX: the issue on camera control over VISCA fills these in.
        private Boolean LookForCCUIV()
        {
            return false;
        }

        private Boolean Open_CCUIV()
        {
            return false;
        }

        private String SendCommand_CCUIV(List<Byte> Command, Int32 Receive_Message_Length)
        {
            return null;
        }
    }
}
