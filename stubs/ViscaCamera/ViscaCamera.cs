// Stand-in for a serial VISCA camera (the block camera behind a CCU41 / USB3 / USB2 control port).
// It opens a pseudo-terminal, whose slave path serves as the serial port, and answers the packets
// CamControl sends: address set (88 30 01 FF -> 88 30 02 FF), commands 81 01 04 xx .. FF
// (ACK 90 41 FF, completion 90 51 FF) and inquiries 81 09 04 xx FF / 81 09 00 02 FF (90 50 .. FF),
// from its own registers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace StandIns
{
    public class ViscaCamera : IDisposable
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int poll(ref PollFd fds, uint nfds, int timeout);
        [StructLayout(LayoutKind.Sequential)] struct PollFd { public int fd; public short events, revents; }

        const int O_RDWR = 2, O_NOCTTY = 0x100;

        public readonly string PortName;
        public UInt16 Model = 0x0456, RomVersion = 0x0123;
        public bool Silent;                                   // reads, never answers

        // register per command byte of 81 01 04 xx: the argument bytes as last set, replied to inquiries
        readonly Dictionary<byte, byte[]> regs = new Dictionary<byte, byte[]>();
        Dictionary<byte, byte[]> memory;
        int master, slave, zoomDir, zoomSpeed;
        long zoomSince;
        volatile bool running = true;

        public ViscaCamera()
        {
            foreach (byte k in new byte[] { 0x47, 0x48, 0x28, 0x4D, 0x4C, 0x4B, 0x4A, 0x43, 0x44, 0x4E, 0x42, 0x49, 0x4F, 0x22 })
                regs[k] = new byte[4];
            foreach (byte k in new byte[] { 0x06, 0x5A, 0x3E, 0x33, 0x61, 0x66, 0x62, 0x59, 0x58 })
                regs[k] = new byte[] { 0x03 };
            regs[0x36] = new byte[] { 0x00 }; regs[0x38] = new byte[] { 0x02 }; regs[0x57] = new byte[] { 0x00 };
            regs[0x39] = new byte[] { 0x00 }; regs[0x35] = new byte[] { 0x00 }; regs[0x63] = new byte[] { 0x00 };
            regs[0x48] = Nibbles(0x1000); regs[0x28] = Nibbles(0x1000); regs[0x4D] = Nibbles(0x0F);

            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new InvalidOperationException("no pseudo-terminal, errno " + Marshal.GetLastWin32Error());
            PortName = Marshal.PtrToStringAnsi(ptsname(master));
            slave = open(PortName, O_RDWR | O_NOCTTY);        // kept open: the port outlives its users' Close
            byte[] t = new byte[256];
            tcgetattr(slave, t); cfmakeraw(t); tcsetattr(slave, 0, t);
            new Thread(Run) { IsBackground = true }.Start();
        }

        static byte[] Nibbles(int v) { return new byte[] { (byte)(v >> 12 & 15), (byte)(v >> 8 & 15), (byte)(v >> 4 & 15), (byte)(v & 15) }; }
        static int Value(byte[] n) { return n[0] << 12 | n[1] << 8 | n[2] << 4 | n[3]; }

        void Run()
        {
            var packet = new List<byte>();
            byte[] buf = new byte[64];
            var p = new PollFd { fd = master, events = 1 };
            while (running)
            {
                if (poll(ref p, 1, 100) <= 0) continue;
                int n = (int)read(master, buf, (IntPtr)buf.Length);
                if (n <= 0) { Thread.Sleep(20); continue; }
                for (int i = 0; i < n; i++)
                {
                    packet.Add(buf[i]);
                    if (buf[i] != 0xFF) continue;
                    byte[] reply = Answer(packet.ToArray());
                    packet.Clear();
                    if (reply != null && !Silent) write(master, reply, (IntPtr)reply.Length);
                }
            }
        }

        byte[] Answer(byte[] pk)
        {
            if (Silent) return null;
            if (pk.Length == 4 && pk[0] == 0x88 && pk[1] == 0x30)                 // address set: next address
                return new byte[] { 0x88, 0x30, (byte)(pk[2] + 1), 0xFF };
            if (pk.Length == 5 && pk[0] == 0x81 && pk[1] == 0x09 && pk[2] == 0x00 && pk[3] == 0x02)
                return new byte[] { 0x90, 0x50, 0x00, 0x20, (byte)(Model >> 8), (byte)Model, (byte)(RomVersion >> 8), (byte)RomVersion, 0x02, 0xFF };
            // Anything that is not addressed to camera 1 in category 04 gets a syntax error here,
            // so category 00 interface commands such as IF_Clear (81 01 00 01 FF), which a camera
            // accepts, are refused.
            if (pk.Length < 5 || pk[0] != 0x81 || pk[2] != 0x04)
                return new byte[] { 0x90, 0x60, 0x02, 0xFF };
            byte key = pk[3];
            byte[] args = new byte[pk.Length - 5];
            Array.Copy(pk, 4, args, 0, args.Length);
            lock (regs)
            {
                if (pk[1] == 0x09 && args.Length == 0 && regs.ContainsKey(key))
                {
                    if (key == 0x47) ZoomNow();
                    var r = new List<byte> { 0x90, 0x50 };
                    r.AddRange(regs[key]);
                    r.Add(0xFF);
                    return r.ToArray();
                }
                if (pk[1] != 0x01 || !Command(key, args))
                    return new byte[] { 0x90, 0x60, 0x02, 0xFF };
            }
            // A camera sends the ACK first and the completion only when the operation has
            // finished; here both go out together at once, both for socket 1, even for a zoom that
            // keeps moving afterwards.
            return new byte[] { 0x90, 0x41, 0xFF, 0x90, 0x51, 0xFF };
        }

        bool Command(byte key, byte[] args)
        {
            if (key == 0x07 && args.Length == 1)                    // zoom stop / tele / wide, standard or variable speed
            {
                ZoomNow();
                int a = args[0];
                zoomDir = a == 0 ? 0 : (a == 2 || a >> 4 == 2) ? 1 : -1;
                zoomSpeed = a >> 4 == 0 ? 3 : a & 15;
                return true;
            }
            if ((key == 0x02 || key == 0x0A) && args.Length == 1)   // aperture / shutter up (02) and down (03)
            {
                byte r = key == 0x02 ? (byte)0x42 : (byte)0x4A;
                regs[r] = Nibbles(Math.Max(0, Math.Min(255, Value(regs[r]) + (args[0] == 2 ? 1 : -1))));
                return true;
            }
            if (key == 0x3F && args.Length == 2)                    // memory set (01) / recall (02)
            {
                // The memory number in args[1] is ignored, so set and recall share one snapshot of
                // every register, where a camera keeps a separate preset per number; args[0] 00
                // (reset) is accepted and does nothing.
                if (args[0] == 1) memory = new Dictionary<byte, byte[]>(regs);
                else if (args[0] == 2 && memory != null) foreach (var kv in memory) regs[kv.Key] = kv.Value;
                return true;
            }
            if (!regs.ContainsKey(key) || regs[key].Length != args.Length) return false;
            if (key == 0x47) zoomDir = 0;
            regs[key] = args;
            return true;
        }

        void ZoomNow()                                            // continuous zoom moves the zoom register with time
        {
            long now = Stopwatch.GetTimestamp();
            if (zoomDir != 0)
            {
                int steps = (int)((now - zoomSince) * (zoomSpeed + 1) * 0x100 / Stopwatch.Frequency);
                regs[0x47] = Nibbles(Math.Max(0, Math.Min(0x4000, Value(regs[0x47]) + zoomDir * steps)));
            }
            zoomSince = now;
        }

        public void Dispose()
        {
            running = false;
            Thread.Sleep(150);
            close(slave);
            close(master);
        }
    }
}
