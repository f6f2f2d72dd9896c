/*
 * Rebuilds a managed Guid from a native _GUID pointer: a uint and two ushorts from the first eight
 * bytes, then eight single bytes.
 */
namespace Tellevio.Vision6Grabber
{
    using System;

    internal partial class MediaTypeHelper
    {
        public static unsafe Guid FromGUID(_GUID* guid)
        {
            byte* bytes = (byte*) guid;
            return new Guid(*(uint*) bytes, *(ushort*) (bytes + 4), *(ushort*) (bytes + 6), bytes[8], bytes[9], bytes[10], bytes[11], bytes[12], bytes[13], bytes[14], bytes[15]);
        }
    }
}
