/*
 * Wraps the grabber library's CCTV_Control for the UI. Start opens the device and starts a
 * five-second timer; each tick either checks an open connection or tries to open it again, and
 * Stop closes the device and halts the timer. The button methods send fixed command strings, and
 * only while the device is open. Connected is raised after each successful open, and Disconnected
 * only when the device is closed through Stop.
 */
using System;
using System.Windows.Threading;
using Tellevio.Vision6Grabber;


namespace Tellevio.Vision6
{
    class CCTV_Control
    {
        Vision6Grabber.CCTV_Control cctv_Control = null;
        DispatcherTimer Aktiv_Timer;
        TellevioLogWirteLine WriteLine;
        public delegate void CCTV_Control_Dis_Connected();
        public event CCTV_Control_Dis_Connected CCTV_Control_Connected;
        public event CCTV_Control_Dis_Connected CCTV_Control_Disconnected;

        public CCTV_Control(TellevioLogWirteLine pWriteLine)
        {
            this.WriteLine = pWriteLine;
            Aktiv_Timer = new DispatcherTimer();
            // Each tick checks a live connection or reopens a lost one, so a device plugged in
            // after Start is picked up within about five seconds.
            Aktiv_Timer.Tick += new EventHandler(Aktiv_Timer_Tick);
            Aktiv_Timer.Interval = new TimeSpan(0, 0, 5);

            // The library logs through its own delegate type, so the log callback is wrapped in
            // it.
            this.cctv_Control = new Vision6Grabber.CCTV_Control(new Vision6Grabber.CCTV_Control.WriteLine(pWriteLine.Invoke));
        }

        void Aktiv_Timer_Tick(object sender, EventArgs e)
        {
            if (IsOpen)
                cctv_Control.CheckConnection();
            else
                this.OpenCCTV();
            Aktiv_Timer.Stop();
            Aktiv_Timer.Start();
        }

        public void Start()
        {
           if (!IsOpen)
           {
                this.OpenCCTV();
            }
           // Stop before Start resets the interval, so a Start on a running timer still waits a
           // full five seconds before the next check.
           Aktiv_Timer.Stop();
           Aktiv_Timer.Start();
        }

        public void Stop()
        {
            if (IsOpen)
                CloseCCTV();
            Aktiv_Timer.Stop();
        }
        public bool IsOpen
        {
            get { return cctv_Control.IsOpen; }
        }

        public void bt_AF_Click()
        {
            if (IsOpen )
                SendReciveCommand("k7;1\r");
        }

        public void bt_12_Click()
        {
            if (IsOpen )
                SendReciveCommand("k6;1\r");
        }

        public void bt_Spiegeln_Click()
        {
            if (IsOpen )
                SendReciveCommand("k1;1\r");
        }

        public void bt_Menu_Click()
        {
            if (IsOpen)
                SendReciveCommand("k2;1\r");
        }

        public void bt_ABC_Click()
        {
            if (IsOpen )
                SendReciveCommand("k5;1\r");
        }

        /// <summary>
        /// Down sends the code ending in 1 and Up the same code ending in 0, so a held button goes
        /// out as a press followed by a release.
        /// </summary>
        public void bt_Minus_Down()
        {
            if (IsOpen)
                SendReciveCommand("k4;1\r");
        }

        public void bt_Minus_Up()
        {
            if (IsOpen) 
                SendReciveCommand("k4;0\r");
        }

        public void bt_Plus_Down()
        {
            if (IsOpen )
                SendReciveCommand("k3;1\r");
        }

        public void bt_Plus_Up()
        {
            if (IsOpen)
                SendReciveCommand("k3;0\r");
        }

        bool OpenCCTV()
        {
            if (cctv_Control.OpenCCTV())
            {
                // Runs on every successful open, including reopens from the timer tick, so
                // Connected can fire more than once per session.
                WriteLine("CCTV Comannder connected.");                
                if (this.CCTV_Control_Connected != null)
                    this.CCTV_Control_Connected();
                return true;
            }
            else
                return false;
        }

        bool LookForCCTV()
        {
            return cctv_Control.LookForCCTV();
        }

        /// <summary>
        /// Disconnected is raised here whatever the library's close does, and this is the only
        /// place it is raised.
        /// </summary>
        void CloseCCTV()
        {
            cctv_Control.CloseCCTV();
            if (this.CCTV_Control_Disconnected != null)
                this.CCTV_Control_Disconnected();
        }

        bool SendReciveCommand(string command)
        {
            return cctv_Control.SendCommand(command);
        }
    }
}
