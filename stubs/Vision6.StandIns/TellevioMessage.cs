// Stand-in for Tellevio.Message, the text message link between Vision6 and its partner program
// (TargateApplicationName); only the members Vision6 calls. A small working replacement over
// loopback TCP on this machine: it listens on 127.0.0.1 at a port derived from the partner's
// name, raises Connected when the partner connects, and exchanges one message per text line.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tellevio.Message
{
    public delegate void Delegate_MessageCallback(string msg);

    /// <summary>
    /// What the program that owns the link offers it.
    /// </summary>
    public interface ITellevioMessage
    {
        string ApplicationName { get; }
        Delegate_MessageCallback ApplicationMessageCallback { get; }
        string TargateApplicationName { get; }
    }

    public class TellevioMessage
    {
        public delegate void OnConnectedEventHandler();
        public event OnConnectedEventHandler Connected;

        private readonly ITellevioMessage application;
        // Connected and the callback run where the link was made (the window's thread), in order.
        private readonly SynchronizationContext context;
        private readonly TcpListener listener;
        private readonly object sendLock = new object();
        private TcpClient partner;
        private StreamWriter writer;
        private volatile bool stopped;

        public TellevioMessage(ITellevioMessage application)
        {
            this.application = application;
            context = SynchronizationContext.Current;
            listener = new TcpListener(IPAddress.Loopback, Port(application.TargateApplicationName));
            listener.Start();
            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// A port from 49152 to 65535 that both programs derive from the partner's name.
        /// </summary>
        public static int Port(string name)
        {
            int hash = 0;
            foreach (char c in name)
                hash = (hash * 31 + c) % 16384;
            return 49152 + hash;
        }

        /// <summary>
        /// Sends one message to the partner; with no partner connected it is dropped.
        /// </summary>
        public void SendMessage(string msg)
        {
            lock (sendLock)
            {
                if (writer == null)
                    return;
                try
                {
                    writer.WriteLine(msg);
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        public void Stop()
        {
            stopped = true;
            listener.Stop();
            lock (sendLock)
            {
                if (partner != null)
                    partner.Close();
            }
        }

        // One partner at a time; when it goes, the next one may connect.
        private void Listen()
        {
            while (!stopped)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                lock (sendLock)
                {
                    partner = client;
                    writer = new StreamWriter(stream, new UTF8Encoding(false));
                    writer.AutoFlush = true;
                }
                Post(() => Connected?.Invoke());
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string msg = line;
                        Post(() => application.ApplicationMessageCallback(msg));
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                lock (sendLock)
                {
                    partner = null;
                    writer = null;
                }
                client.Close();
            }
        }

        private void Post(Action action)
        {
            if (context != null)
                context.Post(state => action(), null);
            else
                action();
        }
    }
}
