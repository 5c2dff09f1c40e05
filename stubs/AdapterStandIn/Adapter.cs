// Stand-in for the TelriTra BLE SPP adapter, a device these machines lack.
// It serves a pty, linked as /dev/ttyUSB0, and answers the configurator's AT
// commands as ../shared/adapter-protocol.md says. RTS, DTR, CTS and the line
// settings the program set come through the file named by BLE_SPP_LINES,
// which the preload library stubs/modemlines.c keeps on the program's side.
// Its input, given at the start: the hardware and firmware versions and the
// devices in range.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace AdapterStandIn
{
    public class Device
    {
        public string Name, Address;
        public int Rssi;
    }

    public class Adapter : IDisposable
    {
        public const string Port = "/dev/ttyUSB0";
        public const string OwnAddress = "80EACA000001";
        public readonly string Firmware;
        // Firmware 1.63, 1.64 and 1.65 know fewer baud rates (Main_Form.BD_Rates_for_diff_vers).
        readonly int[] Rates;
        const string RateIndexes = "0123456789A";
        enum Line { Rts, Dtr, Cts, Baud, Parity, StopBits }

        readonly string Hardware;
        readonly List<Device> InRange;
        public string Name, PassKey, Bond, ConnName;
        public int TxPower, BaudIndex, StopBits, Parity;
        public bool Central, Powered = true;
        public Device Connected;
        List<Device> lastScan = new List<Device>();

        readonly int master, slave, lines;
        readonly string pts;
        readonly Thread loop;
        volatile bool stopping;
        DateTime busyUntil, rtsSince;
        bool rtsWasReady, rts;
        readonly StringBuilder command = new StringBuilder();
        readonly List<KeyValuePair<DateTime, Action>> later = new List<KeyValuePair<DateTime, Action>>();

        public Adapter(string hardware, IEnumerable<Device> inRange, string firmware = "1.70")
        {
            Hardware = hardware;
            Firmware = firmware;
            Rates = firmware == "1.64" ? new[] { 2400, 9600, 19200, 38400, 57600, 115200 }
                : firmware == "1.63" || firmware == "1.65" ? new[] { 2400, 9600, 19200, 57600, 115200 }
                : new[] { 1200, 2400, 4800, 9600, 14400, 19200, 38400, 57600, 115200, 230400, 256000 };
            InRange = inRange.ToList();
            FactoryReset();

            lines = open(Environment.GetEnvironmentVariable("BLE_SPP_LINES"), O_RDWR | O_CREAT | O_TRUNC, 0x1b6);
            if (lines < 0) throw new InvalidOperationException("BLE_SPP_LINES names no file that can be written");
            foreach (Line line in Enum.GetValues(typeof(Line))) SetLine(line, 0);
            SetLine(Line.Cts, 1);

            master = open("/dev/ptmx", O_RDWR | O_NOCTTY | O_NONBLOCK, 0);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new InvalidOperationException("no pty");
            pts = Marshal.PtrToStringAnsi(ptsname(master));
            slave = open(pts, O_RDWR | O_NOCTTY, 0); // held open, so that the master never reads EIO

            if (LinkTarget()?.StartsWith("/dev/pts/") == true) unlink(Port);
            if (symlink(pts, Port) != 0)
                throw new InvalidOperationException(Port + " exists and is not a link of this stand-in");

            loop = new Thread(Run) { IsBackground = true };
            loop.Start();
        }

        public static void Main(string[] args)
        {
            var devices = args.Skip(2).Select(a => a.Split(','))
                .Select(d => new Device { Name = d[0], Address = d[1], Rssi = int.Parse(d[2]) });
            using (var adapter = new Adapter(args[0], devices, args[1]))
            {
                Console.WriteLine("Adapter stand-in " + args[0] + " " + args[1] + " on " + Port + " (" + adapter.pts + ")");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        void FactoryReset()
        {
            Name = "TelriTra_SPP";
            PassKey = "000000";
            TxPower = 5;
            BaudIndex = Array.IndexOf(Rates, Hardware.EndsWith("U") ? 115200 : 9600);
            StopBits = 1;
            Parity = 0;
            Central = false;
            Bond = null;
            Connected = null;
        }

        public bool Ready => Powered && DateTime.Now >= busyUntil;

        // The adapter hears and is heard only at its own baud rate and parity.
        bool LineMatches => GetLine(Line.Baud) == Rates[BaudIndex] && GetLine(Line.Parity) == Parity;

        void Restart(double seconds)
        {
            busyUntil = DateTime.Now.AddSeconds(seconds);
            Connected = null;
        }

        void Run()
        {
            var buffer = new byte[256];
            while (!stopping)
            {
                var due = later.Where(l => l.Key <= DateTime.Now).ToList();
                foreach (var l in due) { later.Remove(l); l.Value(); }

                if (GetLine(Line.Cts) != (Ready ? 1 : 0)) SetLine(Line.Cts, Ready ? 1 : 0);

                bool rtsNow = GetLine(Line.Rts) != 0;
                if (rtsNow && !rts) { rtsSince = DateTime.Now; rtsWasReady = Ready; }
                // A short RTS pulse while ready asks for command mode.
                if (!rtsNow && rts && rtsWasReady && Ready && DateTime.Now - rtsSince < TimeSpan.FromSeconds(0.5))
                    Send("CMode On\r\n");
                rts = rtsNow;

                long n = read(master, buffer, (IntPtr)buffer.Length).ToInt64();
                for (int i = 0; i < n && Ready && LineMatches; i++)
                {
                    if (buffer[i] != '\r') { command.Append((char)buffer[i]); continue; }
                    Answer(command.ToString());
                    command.Clear();
                }
                Thread.Sleep(2);
            }
        }

        void Answer(string cmd)
        {
            if (cmd == "AT+INFO?") Send("FWVE=" + Firmware + "\r\nHWVE=" + Hardware + "\r\nBTAD=" + OwnAddress + "\r\n");
            else if (cmd == "AT+NAME?") Send("NAME=" + Name + "\r\n");
            else if (cmd == "AT+PKEY?") Send("PKEY=" + PassKey + "\r\n");
            else if (cmd == "AT+UART?") Send("UART=" + RateIndexes[BaudIndex] + "," + StopBits + "," + Parity + "\r\n");
            else if (cmd == "AT+MODE?") Send("MODE=" + (Central ? 1 : 0) + "\r\n");
            else if (cmd == "AT+TXPO?") Send("TXPO=" + TxPower + "\r\n");
            else if (cmd == "AT+RSSI=?" && Connected != null) Send("RSSI\r\n" + Connected.Rssi + "\r\n");
            else if (cmd == "AT+CONN?")
                Send("BOND=" + (Bond ?? "NONE") + "\r\n" + (Connected == null ? "CONN=0\r\n"
                    : "CONN=1\r\n" + (Central ? "CNAM=" + ConnName + "\r\n" : "") + "CADR=" + Connected.Address + "\r\n"));
            else if (cmd.StartsWith("AT+NAME="))
            {
                if (!Central) Name = cmd.Substring(8);
                else if (Connected != null) ConnName = cmd.Substring(8);
            }
            else if (cmd.StartsWith("AT+PKEY=")) PassKey = cmd.Substring(8);
            else if (cmd.StartsWith("AT+TXPO=")) TxPower = cmd[8] - '0';
            else if (cmd.StartsWith("AT+UART=") && cmd.Length == 13)
            {
                BaudIndex = RateIndexes.IndexOf(cmd[8]);
                StopBits = cmd[10] - '0';
                Parity = cmd[12] - '0';
            }
            else if (cmd == "AT+MODE=0" || cmd == "AT+MODE=1")
            {
                Send("OK\r\n");
                Central = cmd == "AT+MODE=1";
                Restart(1);
            }
            else if (cmd == "AT+DISC=1") { Send("OK\r\n"); Connected = null; }
            else if (cmd == "AT+DEBO=1") { Send("OK\r\n"); Bond = null; }
            else if (cmd == "AT+RESE=1") { Send("OK\r\n"); FactoryReset(); Restart(1); }
            else if (cmd == "AT+OTAU=1") { Send("OK\r\n"); Restart(60); }
            else if (cmd == "AT+SCAN=1" && Central)
            {
                busyUntil = DateTime.Now.AddSeconds(1.5);
                At(1.5, () =>
                {
                    lastScan = InRange.ToList();
                    Send(string.Concat(lastScan.Select((d, i) =>
                        "Device:" + (i + 1).ToString("00") + "\r\nNAME:" + d.Name + "\r\nAddress:" + d.Address + "\r\n")) + "Scan End\r\n");
                });
            }
            else if (cmd.StartsWith("AT+CONN=d0") && cmd.Length == 11 && Central)
            {
                Send("Connecting\r\n");
                int index = cmd[10] - '1';
                At(1, () =>
                {
                    if (index < 0 || index >= lastScan.Count) { Send("Connection failed\r\n"); return; }
                    Connected = lastScan[index];
                    ConnName = Connected.Name;
                    Bond = Connected.Address;
                    Send("Connected\r\n");
                });
            }
        }

        void At(double seconds, Action action)
        {
            later.Add(new KeyValuePair<DateTime, Action>(DateTime.Now.AddSeconds(seconds), action));
        }

        void Send(string text)
        {
            if (!Ready || !LineMatches) return;
            var bytes = Encoding.ASCII.GetBytes(text);
            write(master, bytes, (IntPtr)bytes.Length);
        }

        int GetLine(Line line)
        {
            var value = new byte[4];
            pread(lines, value, (IntPtr)4, (IntPtr)((int)line * 4));
            return BitConverter.ToInt32(value, 0);
        }

        void SetLine(Line line, int value)
        {
            pwrite(lines, BitConverter.GetBytes(value), (IntPtr)4, (IntPtr)((int)line * 4));
        }

        static string LinkTarget()
        {
            var target = new byte[256];
            long n = readlink(Port, target, (IntPtr)target.Length).ToInt64();
            return n > 0 ? Encoding.ASCII.GetString(target, 0, (int)n) : null;
        }

        public void Dispose()
        {
            stopping = true;
            loop.Join();
            if (LinkTarget() == pts) unlink(Port);
            close(slave);
            close(master);
            close(lines);
        }

        const int O_RDWR = 2, O_CREAT = 0x40, O_TRUNC = 0x200, O_NOCTTY = 0x100, O_NONBLOCK = 0x800;
        [DllImport("libc")] static extern int open(string path, int flags, int mode);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern IntPtr pread(int fd, byte[] buffer, IntPtr count, IntPtr offset);
        [DllImport("libc")] static extern IntPtr pwrite(int fd, byte[] buffer, IntPtr count, IntPtr offset);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc")] static extern IntPtr readlink(string path, byte[] buffer, IntPtr size);
        [DllImport("libc")] static extern int symlink(string target, string link);
        [DllImport("libc")] static extern int unlink(string path);
    }
}
