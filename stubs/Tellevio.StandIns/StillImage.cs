// Part of the grabber's native stand-in (Drawing.StillImageTaken): writes a plain mid-grey image of a given size as BMP, JPEG or PNG.
using System;
using System.IO;

/// <summary>
/// Builds each file in memory from fixed headers and one repeated value instead of a captured
/// frame. BMP rows of 24 bits are padded to four bytes, so w = 5 gives 15 bytes padded to 16. The
/// JPEG's entropy data is all zero bits, two per 8×8 block. The PNG holds unfiltered rows in stored
/// deflate blocks of at most 65535 bytes.
/// </summary>
static class StillImage
{
    public static byte[] Bmp(int w, int h)
    {
        int row = (w * 3 + 3) & ~3;
        var m = new MemoryStream();
        var b = new BinaryWriter(m);
        b.Write((ushort)0x4D42); b.Write(54 + row * h); b.Write(0); b.Write(54);
        b.Write(40); b.Write(w); b.Write(h); b.Write((ushort)1); b.Write((ushort)24); b.Write(0); b.Write(row * h);
        b.Write(2835); b.Write(2835); b.Write(0); b.Write(0);
        byte[] line = new byte[row];
        for (int i = 0; i < w * 3; i++) line[i] = 128;
        for (int y = 0; y < h; y++) b.Write(line);
        return m.ToArray();
    }

    // Baseline greyscale JPEG whose blocks are all DC 0 (mid-grey): each block is the two one-bit codes DC 0 and EOB.
    public static byte[] Jpg(int w, int h)
    {
        var m = new MemoryStream();
        Action<byte[]> put = x => m.Write(x, 0, x.Length);
        put(new byte[] { 0xFF, 0xD8, 0xFF, 0xDB, 0, 67, 0 });
        for (int i = 0; i < 64; i++) m.WriteByte(1);
        put(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 1, 1, 0x11, 0 });
        byte[] oneCode = new byte[16]; oneCode[0] = 1;
        put(new byte[] { 0xFF, 0xC4, 0, 20, 0x00 }); put(oneCode); m.WriteByte(0);
        put(new byte[] { 0xFF, 0xC4, 0, 20, 0x10 }); put(oneCode); m.WriteByte(0);
        put(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0x00, 0, 63, 0 });
        long blocks = (long)((w + 7) / 8) * ((h + 7) / 8);
        m.Write(new byte[(blocks * 2 + 7) / 8], 0, (int)((blocks * 2 + 7) / 8));
        put(new byte[] { 0xFF, 0xD9 });
        return m.ToArray();
    }

    // 8-bit greyscale PNG with stored (uncompressed) deflate blocks.
    public static byte[] Png(int w, int h)
    {
        byte[] raw = new byte[(w + 1) * h];
        for (int y = 0; y < h; y++) for (int x = 1; x <= w; x++) raw[y * (w + 1) + x] = 128;
        var z = new MemoryStream();
        z.WriteByte(0x78); z.WriteByte(0x01);
        for (int o = 0; o < raw.Length || o == 0; o += 65535)
        {
            int n = Math.Min(65535, raw.Length - o);
            z.WriteByte((byte)(o + n >= raw.Length ? 1 : 0));
            z.WriteByte((byte)n); z.WriteByte((byte)(n >> 8)); z.WriteByte((byte)~n); z.WriteByte((byte)(~n >> 8));
            z.Write(raw, o, n);
        }
        uint a = 1, b = 0;
        foreach (byte c in raw) { a = (a + c) % 65521; b = (b + a) % 65521; }
        z.Write(Be((b << 16) | a), 0, 4);
        var m = new MemoryStream();
        m.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
        var ihdr = new MemoryStream();
        ihdr.Write(Be((uint)w), 0, 4); ihdr.Write(Be((uint)h), 0, 4); ihdr.Write(new byte[] { 8, 0, 0, 0, 0 }, 0, 5);
        Chunk(m, "IHDR", ihdr.ToArray());
        Chunk(m, "IDAT", z.ToArray());
        Chunk(m, "IEND", new byte[0]);
        return m.ToArray();
    }

    static byte[] Be(uint v) => new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

    static void Chunk(Stream s, string type, byte[] data)
    {
        byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
        s.Write(Be((uint)data.Length), 0, 4); s.Write(t, 0, 4); s.Write(data, 0, data.Length);
        uint crc = 0xFFFFFFFF;
        foreach (byte[] part in new[] { t, data })
            foreach (byte c in part)
            {
                crc ^= c;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
        s.Write(Be(~crc), 0, 4);
    }
}
