/*
 * Turns a media subtype GUID into a readable name. GUIDs in the FOURCC base form give a fixed RGB
 * name or "MFVideoFormat_" plus the four code characters; any other GUID is returned as its GUID
 * string.
 */
namespace Tellevio.Vision6Grabber
{
    using System;

    internal partial class MediaTypeHelper
    {
        // Video subtypes are FOURCC-based: {XXXXXXXX-0000-0010-8000-00AA00389B71}; RGB ones are D3DFORMAT numbers.
        public static string getGUIDNameConst(Guid guid)
        {
            byte[] b = guid.ToByteArray();
            // The base GUID is rebuilt with the input's first four bytes, so the two are equal
            // exactly when only that first field differs from the base.
            if (guid == new Guid(BitConverter.ToInt32(b, 0), 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71))
            {
                uint code = BitConverter.ToUInt32(b, 0);
                switch (code)
                {
                    case 20: return "MFVideoFormat_RGB24";
                    case 21: return "MFVideoFormat_ARGB32";
                    case 22: return "MFVideoFormat_RGB32";
                    case 23: return "MFVideoFormat_RGB565";
                    case 24: return "MFVideoFormat_RGB555";
                    case 41: return "MFVideoFormat_RGB8";
                }
                string fourcc = "";
                for (int i = 0; i < 4; i++)
                {
                    // Any non-printable byte means the code is not text, and the GUID string is
                    // returned instead; bytes 'Y','U','Y','2' give "MFVideoFormat_YUY2".
                    if (b[i] < 0x20 || b[i] > 0x7E) return guid.ToString();
                    fourcc += (char)b[i];
                }
                return "MFVideoFormat_" + fourcc.Trim();
            }
            return guid.ToString();
        }
    }
}
