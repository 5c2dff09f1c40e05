/*
 * Configures a BLE serial adapter over a COM port by writing fixed byte-array commands and parsing
 * the replies into the form's controls. Opening the port runs a wake-up and probe sequence: RTS is
 * pulsed, CTS awaited, then baud rate and parity candidates are tried until a greeting reply
 * matches, and read_all fills every field. All later button handlers follow the same pattern:
 * HideButton, write a command, wait and read, usually call read_all again, then ShowButton. Shared
 * state is the static sPort, the rx_buf that each read replaces, the pos1/pos2 reply cursors, and
 * the Stopp flag that aTimer raises to end busy waits. Every wait blocks the UI thread.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.Timers;

namespace BLE_SPP_Config
{
    public partial class Main_Form : Form
    {
        private String vers = "BLE SPP Configurator V1.16";

        /// <summary>
        /// Receives a reference to sPort when the parity search or the data-received handler runs;
        /// it is the same port object, not a second connection.
        /// </summary>
        SerialPort serial = new SerialPort();
        private static bool _continue;
        /// <summary>
        /// The one port that all commands go through. Each Open click creates it anew and CloseAll
        /// closes it. Every handler except button_Open_Click assumes it is already open.
        /// </summary>
        private static SerialPort sPort;
        /// <summary>
        /// Receive buffer shared by all parsers. ReadPort and ReadPortT replace it with a fresh
        /// zero-filled 500-byte array before every read, so offsets computed from one reply are
        /// meaningless after the next read.
        /// </summary>
        byte[] rx_buf;
        string t_st;
        /// <summary>
        /// Exclusive upper bound on name length: 21 allows at most 20 characters and 17 allows at
        /// most 16. BD_Rates_for_diff_vers sets it from the firmware version.
        /// </summary>
        int Name_length = 21;
        int rx_len;
        /// <summary>
        /// Timeout flag for busy waits. Code clears it before a bounded wait, and OnTimedEvent sets
        /// it from aTimer's thread once the interval has passed.
        /// </summary>
        bool Stopp = false;
        /// <summary>
        /// Set during the open probe once a reply contains CMODE_ON and does not contain
        /// CMODE_ON_FALSE.
        /// </summary>
        bool BaudRateOK = false;
        bool ParityOK = false;
        /// <summary>
        /// Taken from the last byte of the hardware version field. After a factory reset it decides
        /// which baud rate the port switches to.
        /// </summary>
        bool USBVersion = false;
        /// <summary>
        /// Mirrors the mode reply. It decides whether the connection name, the name Save button and
        /// the CNAM field are used while the connection reply is parsed.
        /// </summary>
        bool Central = false;
        int lenn;
        /// <summary>
        /// Reply cursors. Each holds the index of a 0x0D terminator, and the next field is read
        /// from that index plus 2, which skips the terminator and the byte after it.
        /// </summary>
        int pos1, pos2;
        string strshow;

        /// <summary>
        /// Query frames: each one is complete, ends in 0x0D and is written unchanged.
        /// </summary>
        byte[] getInfo = { 0x41, 0x54, 0x2b, 0x49, 0x4e, 0x46, 0x4f, 0x3f, 0x0d };
        byte[] getName = { 0x41, 0x54, 0x2b, 0x4e, 0x41, 0x4d, 0x45, 0x3f, 0x0d };
        byte[] getPKey = { 0x41, 0x54, 0x2b, 0x50, 0x4b, 0x45, 0x59, 0x3f, 0x0d };
        byte[] getUART = { 0x41, 0x54, 0x2b, 0x55, 0x41, 0x52, 0x54, 0x3f, 0x0d };
        byte[] getMode = { 0x41, 0x54, 0x2b, 0x4d, 0x4f, 0x44, 0x45, 0x3f, 0x0d };
        byte[] getConn = { 0x41, 0x54, 0x2b, 0x43, 0x4f, 0x4e, 0x4e, 0x3f, 0x0d };
        byte[] getTXPO = { 0x41, 0x54, 0x2b, 0x54, 0x58, 0x50, 0x4f, 0x3f, 0x0d };
        byte[] getRSSI = { 0x41, 0x54, 0x2b, 0x52, 0x53, 0x53, 0x49, 0x3d, 0x3f, 0x0d };

        /// <summary>
        /// Complete set and action frames, ending in 0x0D, that carry their own fixed value.
        /// </summary>
        byte[] setMode = { 0x41, 0x54, 0x2b, 0x4d, 0x4f, 0x44, 0x45, 0x3d, 0x31, 0x0d };
        byte[] rstMode = { 0x41, 0x54, 0x2b, 0x4d, 0x4f, 0x44, 0x45, 0x3d, 0x30, 0x0d };
        byte[] setDisc = { 0x41, 0x54, 0x2b, 0x44, 0x49, 0x53, 0x43, 0x3d, 0x31, 0x0d };
        byte[] setDebo = { 0x41, 0x54, 0x2b, 0x44, 0x45, 0x42, 0x4F, 0x3d, 0x31, 0x0d };
        /// <summary>
        /// setName, setPKey, setUART and setTXPO hold only the command prefix. The writers copy the
        /// prefix into a buffer, append the value bytes and close the frame with 0x0D.
        /// </summary>
        byte[] setName = { 0x41, 0x54, 0x2b, 0x4e, 0x41, 0x4d, 0x45, 0x3d };
        byte[] setPKey = { 0x41, 0x54, 0x2b, 0x50, 0x4b, 0x45, 0x59, 0x3d };
        byte[] setUART = { 0x41, 0x54, 0x2b, 0x55, 0x41, 0x52, 0x54, 0x3d };
        byte[] setTXPO = { 0x41, 0x54, 0x2b, 0x54, 0x58, 0x50, 0x4f, 0x3d };

        byte[] goScan = { 0x41, 0x54, 0x2b, 0x53, 0x43, 0x41, 0x4e, 0x3d, 0x31, 0x0d };
        /// <summary>
        /// Prefix only; button_Connect_Click appends the device selector and the 0x0D terminator.
        /// </summary>
        byte[] goConn = { 0x41, 0x54, 0x2b, 0x43, 0x4f, 0x4e, 0x4e, 0x3d };
        byte[] goReset = { 0x41, 0x54, 0x2b, 0x52, 0x45, 0x53, 0x45, 0x3d, 0x31, 0x0d };
        byte[] goOTAU = { 0x41, 0x54, 0x2b, 0x4f, 0x54, 0x41, 0x55, 0x3d, 0x31, 0x0d };
        /// <summary>
        /// Reply field prefixes. Parsers compare one of these at a field start to confirm which
        /// field is there, and the value begins right after the prefix.
        /// </summary>
        byte[] FWVE = { 0x46, 0x57, 0x56, 0x45, 0x3d };
        byte[] HWVE = { 0x48, 0x57, 0x56, 0x45, 0x3d };
        byte[] BTAD = { 0x42, 0x54, 0x41, 0x44, 0x3d };
        byte[] NAME = { 0x4E, 0x41, 0x4D, 0x45, 0x3d };
        byte[] PKEY = { 0x50, 0x4B, 0x45, 0x59, 0x3d };
        byte[] UART = { 0x55, 0x41, 0x52, 0x54, 0x3d };
        byte[] MODE = { 0x4D, 0x4F, 0x44, 0x45, 0x3d };
        byte[] CONN = { 0x43, 0x4F, 0x4E, 0x4E, 0x3d };
        byte[] BOND = { 0x42, 0x4F, 0x4E, 0x44, 0x3d };
        byte[] CNAM = { 0x43, 0x4E, 0x41, 0x4D, 0x3d };
        byte[] CADR = { 0x43, 0x41, 0x44, 0x52, 0x3d };
        byte[] TXPO = { 0x54, 0x58, 0x50, 0x4F, 0x3d };
        byte[] RSSI = { 0x52, 0x53, 0x53, 0x49 };
        byte[] NONE = { 0x4E, 0x4F, 0x4E, 0x45 };
        byte[] DEVICE = { 0x44, 0x65, 0x76, 0x69, 0x63, 0x65 };
        /// <summary>
        /// Marks the first entry of a scan reply; parsing of the device list starts at its
        /// position.
        /// </summary>
        byte[] DEVICE01 = { 0x44, 0x65, 0x76, 0x69, 0x63, 0x65, 0x3A, 0x30, 0x31 };
        /// <summary>
        /// The probe accepts a reply only if it contains CMODE_ON and does not contain
        /// CMODE_ON_FALSE, which is the same sequence preceded by one extra byte.
        /// </summary>
        byte[] CMODE_ON = { 0x43, 0x4D, 0x6F, 0x64, 0x65, 0x20, 0x4F, 0x6E };
        byte[] CMODE_ON_FALSE = { 0x3F, 0x43, 0x4D, 0x6F, 0x64, 0x65, 0x20, 0x4F, 0x6E };
        /// <summary>
        /// Line prefixes inside scan entries; only their lengths are used, to skip them before
        /// reading the name and the address.
        /// </summary>
        byte[] NAMEdp = { 0x4E, 0x41, 0x4D, 0x45, 0x3A };
        byte[] ADDRdp = { 0x41, 0x64, 0x64, 0x72, 0x65, 0x73, 0x73, 0x3A };

        /// <summary>
        /// Candidate rates for probing. Indices 3, 6 and 8 (9600, 38400, 115200) are tried first
        /// and then skipped in the full sweep.
        /// </summary>
        private int[] BDRATES = { 1200, 2400, 4800, 9600, 14400, 19200, 38400, 57600, 115200, 230400, 256000 };

        /// <summary>
        /// Parsed with Enum.Parse. The order None, Odd, Even matches System.IO.Ports.Parity values
        /// 0, 1, 2, so a Parity value cast to int is a valid index into this array and into
        /// comboBox_Parity.
        /// </summary>
        private string[] PARIT = { "None", "Odd", "Even" };
        /// <summary>
        /// Indexed by comboBox_StopBits: index 0 parses to StopBits.One and index 1 to
        /// StopBits.Two.
        /// </summary>
        string[] STOPB = { "One", "Two" };

        /// <summary>
        /// Used only to set Stopp. Its Elapsed event runs on a thread-pool thread, and each wait
        /// sets its interval before enabling it.
        /// </summary>
        private static System.Timers.Timer aTimer;

        /// <summary>
        /// Builds the controls, creates aTimer (its 10 s interval is overwritten before every use)
        /// and lists the COM ports.
        /// </summary>
        public Main_Form()
        {
            InitializeComponent();

            String[] ports = SerialPort.GetPortNames();

            aTimer = new System.Timers.Timer(10000);

            aTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);

            foreach (String s in ports)
            {
                comboBox_ComPort.Items.Add(s);
                // Reassigned on every pass, so the first port ends up selected. With no ports the
                // list stays empty, and button_Open_Click then reports an error.
                comboBox_ComPort.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Appends the baud rate strings for a firmware code and sets Name_length. It does not
        /// clear the list, so callers clear it first. Example: "1.64" maps to 0x00A4, giving six
        /// rates including 38400 and names of up to 16 characters. Each string must equal
        /// BaudRate.ToString() for read_all's IndexOf to find it. The position in this list is the
        /// rate code button_Write_Click sends.
        /// </summary>
        private void BD_Rates_for_diff_vers(int version)
        {
            switch (version)
            {
                case 0x00A3:
                    comboBox_BaudRate.Items.Add("2400");
                    comboBox_BaudRate.Items.Add("9600");
                    comboBox_BaudRate.Items.Add("19200");
                    comboBox_BaudRate.Items.Add("57600");
                    comboBox_BaudRate.Items.Add("115200");

                    Name_length = 17;
                    break;

                case 0x00A4:
                    comboBox_BaudRate.Items.Add("2400");
                    comboBox_BaudRate.Items.Add("9600");
                    comboBox_BaudRate.Items.Add("19200");
                    comboBox_BaudRate.Items.Add("38400");
                    comboBox_BaudRate.Items.Add("57600");
                    comboBox_BaudRate.Items.Add("115200");

                    Name_length = 17;
                    break;

                case 0x00A5:
                    comboBox_BaudRate.Items.Add("2400");
                    comboBox_BaudRate.Items.Add("9600");
                    comboBox_BaudRate.Items.Add("19200");
                    comboBox_BaudRate.Items.Add("57600");
                    comboBox_BaudRate.Items.Add("115200");

                    Name_length = 17;
                    break;

                // Any firmware code not listed gets all eleven BDRATES entries and the
                // 20-character name limit.
                default:
                    comboBox_BaudRate.Items.Add("1200");
                    comboBox_BaudRate.Items.Add("2400");
                    comboBox_BaudRate.Items.Add("4800");
                    comboBox_BaudRate.Items.Add("9600");
                    comboBox_BaudRate.Items.Add("14400");
                    comboBox_BaudRate.Items.Add("19200");
                    comboBox_BaudRate.Items.Add("38400");
                    comboBox_BaudRate.Items.Add("57600");
                    comboBox_BaudRate.Items.Add("115200");
                    comboBox_BaudRate.Items.Add("230400");
                    comboBox_BaudRate.Items.Add("256000");
                    Name_length = 21;
                    break;
            }
        }

        /// <summary>
        /// Shows or hides the overlay label with the waiting text. Long actions call it with true
        /// at the start and false at the end. The 50 ms sleep runs on the UI thread.
        /// </summary>
        private void Meldung_Warten(bool visible)
        {
            Meldung_Box.Visible = visible;
            Meldung_Box.Text = "Warten...";
            Thread.Sleep(50);

        }
        /// <summary>
        /// Hides the overlay, shows a modal error and closes the port through CloseAll, leaving
        /// only Open usable. Every caller returns right after it.
        /// </summary>
        private void Error_Device_Not_Answ()
        {
            Meldung_Warten(false);

            MessageBox.Show("Das Gerät antwortet nicht!", "Fehler",
                  MessageBoxButtons.OK, MessageBoxIcon.Error);

            CloseAll();
        }

        /// <summary>
        /// Toggles the connection. With the open caption it opens the port, wakes the device, finds
        /// its framing and loads all settings. With any other caption it just calls CloseAll.
        /// </summary>
        private void button_Open_Click(object sender, EventArgs e)
        {
            // Null when the constructor found no COM ports.
            if (comboBox_ComPort.SelectedItem == null)//kein COM-Port vorhanden
            {
                MessageBox.Show("Der COM-Port lässt sich nicht öffnen!", "Fehler",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Meldung_Warten(true);
            // Arms the 30 s WinForms watchdog; it is disabled again at the end of this handler.
            timer1.Enabled = true;

            if (button_Open.Text == "Öffnen")
            {
                // The caption ends as the close caption so that the next click takes the close
                // branch, but the button stays disabled until the sequence succeeds.
                button_Open.Text = "Warten...";
                button_Open.Enabled = false;
                HideButton();

                comboBox_ComPort.Enabled = false;
                button_Open.Text = "Schließen";

                sPort = new SerialPort();

                // Allow the user to set the appropriate properties.
                sPort.PortName = comboBox_ComPort.SelectedItem.ToString();
                // 1200 baud with 8 data bits, no parity and one stop bit is used only for the
                // wake-up phase; the probe loop below replaces rate and parity.
                sPort.BaudRate = 1200;
                //n.d.s. keine parity gesetzt , dann 8databit, 1stopbit
                sPort.Parity = Parity.None;
                sPort.DataBits = 8;
                sPort.StopBits = StopBits.One;
                sPort.RtsEnable = true;
                sPort.DtrEnable = true;
                // A Read returns after at most 500 ms. Every read in this class treats a
                // TimeoutException as "no data", not as a failure.
                sPort.ReadTimeout = 500;
                sPort.WriteTimeout = 500;

                try
                {
                    sPort.Open();
                }
                catch (UnauthorizedAccessException)
                {
                    Meldung_Warten(false);
                    timer1.Enabled = false;
                    
                    MessageBox.Show("Der COM-Port lässt sich nicht öffnen!", "Fehler",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    CloseAll();


                    return;
                }
                catch (System.IO.IOException)
                {
                    Meldung_Warten(false);
                    timer1.Enabled = false;

                    MessageBox.Show("Der COM-Port lässt sich nicht öffnen!", "Fehler",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);


                    CloseAll();

                    return;
                }

                rx_buf = new byte[500];

                // RTS stays high for 3 s and then drops. The code then waits up to 2 s for CTS,
                // with aTimer raising Stopp to end the wait.
                Thread.Sleep(3000);
                sPort.RtsEnable = false;
                Stopp = false;
                aTimer.Interval = 2000;
                aTimer.Enabled = true;

                try
                {
                    // Busy loop that ends when CTS is asserted or when Stopp becomes true. Reading
                    // CtsHolding on a port that is no longer open throws
                    // InvalidOperationException, which is caught below.
                    while (!sPort.CtsHolding)
                    {
                        if (Stopp) { break; }
                    }
                }
                catch (InvalidOperationException)
                {
                    Error_Device_Not_Answ();
                    return;
                }
                catch (UnauthorizedAccessException)
                {
                    Error_Device_Not_Answ();
                    return;
                }

                aTimer.Enabled = false;

                // Stopp set here means CTS did not come within 2 s, so the port is closed.
                if (Stopp)
                {
                    CloseAll();

                    return;
                }

                try
                {
                    // Drains whatever the device sent at the wake-up framing before probing
                    // starts.
                    rx_len = sPort.Read(rx_buf, 0, rx_buf.Length);
                }
                catch (TimeoutException)
                {
                }

                // Probe loops. The outer loop walks PARIT (None, Odd, Even). For each parity,
                // counter c first tries 9600, 38400 and 115200. After that, i sweeps BDRATES and
                // skips indices 3, 6 and 8. Trace of the sweep: 1200, 2400, 4800, then i=3 is
                // skipped to 14400, 19200, then i=6 is skipped to 57600, then i=8 is skipped to
                // 230400, then 256000, and i=11 ends the inner loop.
                int i;
                int j = 0;
                BaudRateOK = false;
                int c = 0;

                do
                {
                    i = 0;
                    c = 0;
                    // j is incremented after indexing, so inside the inner loop j==1 means the
                    // first parity pass.
                    sPort.Parity = (Parity)Enum.Parse(typeof(Parity), PARIT[j++], true);

                    do
                    {
                        try
                        {
                            switch (c)
                            {
                                case 0:
                                    sPort.BaudRate = BDRATES[3];
                                    c++;
                                    break;
                                case 1:
                                    sPort.BaudRate = BDRATES[6];
                                    c++;
                                    break;
                                case 2:
                                    sPort.BaudRate = BDRATES[8];
                                    c++;
                                    break;
                                default:
                                    if (i == 3 || i == 6 || i == 8)
                                    {
                                        i++;
                                    }
                                    sPort.BaudRate = BDRATES[i++];
                                    break;
                            }
                        }
                        catch (System.IO.IOException)
                        {
                            // The port rejected the rate. A message is shown only during the first
                            // parity pass so it is not repeated for each parity. In cases 0 to 2,
                            // c is advanced here because the c++ in the try block never ran. In
                            // the default case i was already incremented, so BDRATES[i - 1] names
                            // the rate that failed.
                            if (j == 1)
                            {
                                switch (c)
                                {
                                    case 0:
                                        MessageBox.Show("Fehler beim Öffnen des COM-Ports, Baudrate " + BDRATES[3].ToString() + " wird nicht unterstützt.",
                                          "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        c++;
                                        break;
                                    case 1:
                                        MessageBox.Show("Fehler beim Öffnen des COM-Ports, Baudrate " + BDRATES[6].ToString() + " wird nicht unterstützt.",
                                          "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        c++;
                                        break;
                                    case 2:
                                        MessageBox.Show("Fehler beim Öffnen des COM-Ports, Baudrate " + BDRATES[8].ToString() + " wird nicht unterstützt.",
                                          "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        c++;
                                        break;
                                    default:
                                        MessageBox.Show("Fehler beim Öffnen des COM-Ports, Baudrate " + BDRATES[i - 1].ToString() + " wird nicht unterstützt.",
                                          "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        break;
                                }
                            }
                        }
                        
                      
                         // Each candidate framing gets the same RTS pulse, 100 ms high and 100 ms
                         // low, before the read that checks for a reply.
                         sPort.RtsEnable = true;
                         Thread.Sleep(100);
                         sPort.RtsEnable = false;
                         Thread.Sleep(100);

                        // At 1200 baud the reply takes longer to arrive, so 150 ms more is waited.
                        if (sPort.BaudRate == 1200) { Thread.Sleep(150); }

                        rx_buf = new byte[500];
                        rx_len = 0;
                        try
                        {
                            rx_len = sPort.Read(rx_buf, 0, rx_buf.Length);
                        }
                        catch (TimeoutException)
                        {
                        }

                        // rx_len below 500 guarantees that the terminating zero written next fits
                        // in the buffer.
                        if (rx_len > 0 && rx_len < 500)
                        {
                            rx_buf[rx_len] = 0;
                            t_st = System.Text.Encoding.UTF8.GetString(rx_buf, 0, rx_buf.Length);

                            // On a match, break leaves the inner loop with the matching rate and
                            // parity still set on sPort, and BaudRateOK then ends the outer loop.
                            if (Locate(rx_buf, CMODE_ON_FALSE) < 0)
                            {
                                if (Locate(rx_buf, CMODE_ON) >= 0)
                                {
                                    BaudRateOK = true;
                                    break;
                                }
                            }
                        }
                    } while ((!BaudRateOK) && (i < BDRATES.Length));

                } while ((!BaudRateOK) && (j < 3));



                // No rate and parity combination produced the expected reply, so the port is
                // closed.
                if (!BaudRateOK)
                {
                    CloseAll();
                    button_Open.Enabled = true;
                    return;
                }

                if (BaudRateOK)
                {
                    // Re-checks parity at the rate just found by sending the info query under each
                    // parity.
                    SearchForParity(sPort.BaudRate);
                }

                try
                {
                    // Drains the remaining bytes before read_all sends its queries.
                    rx_len = sPort.Read(rx_buf, 0, rx_buf.Length);
                }
                catch (TimeoutException)
                {
                }

                comboBox_BaudRate.Items.Clear();
                comboBox_StopBits.Items.Clear();
                comboBox_Parity.Items.Clear();
                comboBox_TXPO.Items.Clear();
                // Items cannot be changed while a DataSource is set, so the data binding is
                // removed before the list is reset.
                comboBox_BTDevices.DataSource = null;
                comboBox_BTDevices.Text = "";
                comboBox_BaudRate.SelectedIndex = -1;

                // This order matches the Parity enum values, so read_all can select the entry at
                // index (int)sPort.Parity.
                comboBox_Parity.Items.Add("Keine");
                comboBox_Parity.Items.Add("Ungerade");
                comboBox_Parity.Items.Add("Gerade");
                comboBox_Parity.SelectedIndex = -1;

                // Index + 1 equals the StopBits value: index 0 is One and index 1 is Two.
                comboBox_StopBits.Items.Add("1");
                comboBox_StopBits.Items.Add("2");
                comboBox_StopBits.SelectedIndex = -1;

                // Eight entries. read_all selects the entry whose index equals the reply digit,
                // and button_Write_Click sends the selected index back as a digit, so this order
                // is the device's value order.
                comboBox_TXPO.Items.Add("-18 dBm");
                comboBox_TXPO.Items.Add("-14 dBm");
                comboBox_TXPO.Items.Add("-10 dBm");
                comboBox_TXPO.Items.Add("-6 dBm");
                comboBox_TXPO.Items.Add("-2 dBm");
                comboBox_TXPO.Items.Add("+2 dBm");
                comboBox_TXPO.Items.Add("+6 dBm");
                comboBox_TXPO.Items.Add("+8 dBm");

                comboBox_TXPO.SelectedIndex = -1;

                comboBox_BTDevices.Items.Add("");
                comboBox_BTDevices.SelectedIndex = -1;




                // When read_all returns 0, the port is already closed, so the buttons are not
                // shown again.
                if (read_all() == 0)
                {
                    return;
                }

                ShowButton();
                button_Open.Enabled = true;
            }
            else
            {
                CloseAll();
            }

            timer1.Enabled = false;
            Meldung_Warten(false);
        }

        /// <summary>
        /// Tries None, Even and Odd in that order. The attempt order differs from PARIT, but the
        /// assigned values come from the Parity enum. The first parity that gets any reply bytes is
        /// kept: setting i to 3 ends the loop. The content is not checked. If nothing answers, Odd
        /// is left set. Each attempt costs at least 700 ms: 500 ms in ReadPort plus 200 ms.
        /// </summary>
        private void SearchForParity(int baud)
        {
            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                        sPort.Parity = Parity.None;
                        break;
                    case 1:
                        sPort.Parity = Parity.Even;
                        break;
                    case 2:
                        sPort.Parity = Parity.Odd;
                        break;
                }

                sPort.Write(getInfo, 0, getInfo.Length);
                if (ReadPort() > 0)
                {
                    Thread.Sleep(200);
                    serial = sPort;
                    i = 3;
                }
                Thread.Sleep(200);
            }
        }
        /// <summary>
        /// Removes itself from the DataReceived event, so it runs once per subscription and stores
        /// sPort. DataReceived is raised on a secondary thread, not the UI thread.
        /// </summary>
        private void SPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            sPort.DataReceived -= new SerialDataReceivedEventHandler(SPort_DataReceived);

            serial = sPort;
        }

        /// <summary>
        /// Queries the device in a fixed order: info, name, passkey, UART, mode, connection, RSSI
        /// (only when connected) and TX power. Each parsed field is written to its control. A
        /// missing reply or a wrong prefix leaves that control unchanged. It returns 1 when the
        /// sequence completes. It returns 0 when the info query gets no bytes or the port throws,
        /// and in both cases the port is already closed. The loop repeats only through continue,
        /// when the reported stop bits differ from sPort's.
        /// </summary>
        private int read_all()
        {
            while (true)
            {
                  comboBox_BTDevices.Items.Clear();
                    comboBox_BTDevices.Text = "";

                    try
                    {

                        sPort.Write(getInfo, 0, getInfo.Length);
                        // At 1200 baud, 400 ms more is waited on top of ReadPort's own 500 ms.
                        if (sPort.BaudRate == 1200) { Thread.Sleep(400); }

                        if (ReadPort() > 0)
                        {
                            Thread.Sleep(200);
                            // The info reply holds three fields in sequence, firmware, hardware
                            // and Bluetooth address, each ending in 0x0D. pos1 and pos2 take turns
                            // as cursors. Example: if the firmware field's terminator is at index
                            // 9, the hardware prefix is checked at index 11.
                            if (ByteArrayCompare(rx_buf, 0, FWVE, FWVE.Length))
                            {
                                pos1 = GetPosArray(rx_buf, 0, 0x0D);
                                textBox_Firmware.Text = GetDispString(0, FWVE.Length, pos1);

                                comboBox_BaudRate.Items.Clear();

                                // The firmware text is compared exactly. Any other string falls
                                // through with 0x00AA to the full eleven-rate list.
                                switch (textBox_Firmware.Text)
                                {
                                    case "1.63":
                                        BD_Rates_for_diff_vers(0x00A3);
                                        break;
                                    case "1.64":
                                        BD_Rates_for_diff_vers(0x00A4);
                                        break;
                                    case "1.65":
                                        BD_Rates_for_diff_vers(0x00A5);
                                        break;
                                    default:
                                        BD_Rates_for_diff_vers(0x00AA);
                                        break;

                                }

                            }

                            if (ByteArrayCompare(rx_buf, pos1 + 2, HWVE, HWVE.Length))
                            {
                                pos2 = GetPosArray(rx_buf, pos1 + 2, 0x0D);
                                textBox_Hardware.Text = GetDispString(pos1 + 2, HWVE.Length, pos2);

                                // The byte just before the hardware field's terminator decides
                                // USBVersion. Both branches enable the same three combo boxes.
                                if (rx_buf[pos2 - 1] == 0x55)
                                {
                                    USBVersion = true;
                                    comboBox_BaudRate.Enabled = true;
                                    comboBox_Parity.Enabled = true;
                                    comboBox_StopBits.Enabled = true;
                                }
                                else
                                {
                                    USBVersion = false;
                                    comboBox_BaudRate.Enabled = true;
                                    comboBox_Parity.Enabled = true;
                                    comboBox_StopBits.Enabled = true;
                                }
                            }

                            if (ByteArrayCompare(rx_buf, pos2 + 2, BTAD, BTAD.Length))
                            {
                                pos1 = GetPosArray(rx_buf, pos2 + 2, 0x0D);
                                textBox_BDA.Text = GetDispString(pos2 + 2, BTAD.Length, pos1);
                            }
                        }
                        else
                        {
                            CloseAll();
                            return 0;
                        }

                        sPort.Write(getName, 0, getName.Length);
                        if (ReadPort() > 0)
                        {
                            if (ByteArrayCompare(rx_buf, 0, NAME, NAME.Length))
                            {
                                pos1 = GetPosArray(rx_buf, 0, 0x0D);
                                textBox_Name.Text = GetDispString(0, NAME.Length, pos1);
                            }
                        }

                        sPort.Write(getPKey, 0, getPKey.Length);
                        if (ReadPort() > 0)
                        {
                            if (ByteArrayCompare(rx_buf, 0, PKEY, PKEY.Length))
                            {
                                pos1 = GetPosArray(rx_buf, 0, 0x0D);
                                textBox_PassKey.Text = GetDispString(0, PKEY.Length, pos1);
                            }
                        }

                        sPort.Write(getUART, 0, getUART.Length);
                        if (ReadPort() > 0)
                        {
                            if (ByteArrayCompare(rx_buf, 0, UART, UART.Length))
                            {
                                // The stop-bit digit is normally the third byte of the UART value.
                                // For firmware "1.64" at 38400 baud it is the first byte. Digit
                                // minus 0x30 minus 1 gives the list index, so the digit 0x32
                                // selects index 1, which is "2".
                                switch (textBox_Firmware.Text)
                                {
                                    case "1.64":
                                        if (sPort.BaudRate == 38400)//bei A4-Firmware kann man bei 38400 Baud den Stoppbit nicht einstellen
                                        {
                                            comboBox_StopBits.SelectedIndex = rx_buf[UART.Length] - 0x30 - 1;
                                        }
                                        else
                                        {
                                            comboBox_StopBits.SelectedIndex = rx_buf[UART.Length + 2] - 0x30 - 1;

                                        }
                                        break;
                                    default:
                                        comboBox_StopBits.SelectedIndex = rx_buf[UART.Length + 2] - 0x30 - 1; 
                                        break;
                                }
                                // Parity and rate are selected from the port's current settings,
                                // which the probe has already matched, not from the reply. IndexOf
                                // returns -1 if this firmware's list lacks the rate, which leaves
                                // no selection.
                                comboBox_Parity.SelectedIndex = (int)sPort.Parity;
                                comboBox_BaudRate.SelectedIndex = comboBox_BaudRate.Items.IndexOf(sPort.BaudRate.ToString());


                                // If the reported stop bits differ from the port's, the port
                                // switches and the whole query sequence restarts at the new
                                // framing. Example: port at One, device reports 2, index 1 + 1 = 2
                                // is not 1, so the port is set to Two and the queries run again.
                                if ((int)sPort.StopBits != (comboBox_StopBits.SelectedIndex + 1))
                                {
                                    sPort.StopBits = (StopBits)(comboBox_StopBits.SelectedIndex + 1);
                                    continue;
                                }

                            }
                        }

                        // Always checked; the box is disabled in the designer and only displays
                        // the value.
                        checkBox_FlowControl.Checked = true;
                        //FlowControl

                        sPort.Write(getMode, 0, getMode.Length);
                        if (ReadPort() > 0)
                        {
                            if (ByteArrayCompare(rx_buf, 0, MODE, MODE.Length))
                            {
                                // The mode byte follows the MODE prefix directly: 0x30 means
                                // peripheral, and any other value means central. Peripheral hides
                                // the scan and connect controls and allows editing the name and
                                // passkey. Central shows scan and connect, locks the name and
                                // passkey, and empties the device list.
                                if (rx_buf[MODE.Length] == 0x30)
                                {
                                    Central = false;
                                    checkBox_Peripheral.Checked = true;
                                    checkBox_Central.Checked = false;
                                    label_BTDevices.Visible = false;
                                    comboBox_BTDevices.Visible = false;
                                    button_Scan.Visible = false;
                                    button_Connect.Visible = false;
                                    textBox_Name.Enabled = true;
                                    textBox_PassKey.Enabled = true;
                                    textBox_ConnName.Visible = false;
                                    label_ConnName.Visible = false;
                                    button_Save.Visible = false;

                                }
                                else
                                {
                                    Central = true;
                                    checkBox_Peripheral.Checked = false;
                                    checkBox_Central.Checked = true;
                                    label_BTDevices.Visible = true;
                                    comboBox_BTDevices.Visible = true;
                                    button_Scan.Visible = true;
                                    button_Connect.Visible = true;
                                    button_Connect.Enabled = false;//Wird nur aktiviert, wenns auch Einträge im comboBox_BTDevices gibt
                                    textBox_Name.Enabled = false;
                                    textBox_PassKey.Enabled = false;
                                    textBox_ConnName.Visible = true;
                                    label_ConnName.Visible = false;
                                    button_Save.Visible = true;

                                    comboBox_BTDevices.DataSource = null;//Löscht die vorhandenen BT-Connection-Datensätze
                                    comboBox_BTDevices.Items.Clear();
                                }

                                // The mode boxes are display-only; switching the mode goes through
                                // button_Change_Click.
                                checkBox_Peripheral.Enabled = false;
                                checkBox_Central.Enabled = false;
                            }
                        }
                        // Connection reply layout: a BOND line, then a CONN line, and when
                        // connected, further lines. In central mode these are CNAM then CADR; in
                        // peripheral mode only CADR.
                        sPort.Write(getConn, 0, getConn.Length);
                        if (ReadPort() > 0)
                        {
                            if (ByteArrayCompare(rx_buf, 0, BOND, BOND.Length))
                            {
                                pos1 = GetPosArray(rx_buf, 0, 0x0D);

                                // NONE directly after the BOND prefix means not bonded. Any other
                                // value is shown as the bonded address, up to pos1.
                                if (ByteArrayCompare(rx_buf, BOND.Length, NONE, NONE.Length))
                                {
                                    label_BondJaNein.Text = "Nein";
                                    label_BondBDA.Visible = false;
                                    textBox_BondBDA.Visible = false;
                                    button_Debo.Visible = false;
                                }
                                else
                                {
                                    label_BondJaNein.Text = "mit";
                                    label_BondBDA.Visible = true;
                                    textBox_BondBDA.Visible = true;
                                    button_Debo.Visible = true;
                                    textBox_BondBDA.Text = GetDispString(0, BOND.Length, pos1);

                                }

                                if (ByteArrayCompare(rx_buf, pos1 + 2, CONN, CONN.Length))
                                {
                                    // The byte after the CONN prefix is 0x30 when not connected;
                                    // any other value shows the connection fields.
                                    if (rx_buf[pos1 + 2 + CONN.Length] == 0x30)
                                    {
                                        label_ConnJaNein.Text = "Nein";
                                        label_ConnBDA.Visible = false;
                                        textBox_ConnBDA.Visible = false;
                                        label_RSSI.Visible = false;
                                        textBox_RSSI.Visible = false;
                                        button_Disc.Visible = false;
                                        button_Save.Visible = false;
                                        textBox_ConnName.Visible = false;
                                        label_ConnName.Visible = false;
                                        button_Save.Visible = false;


                                    }
                                    else
                                    {
                                        label_ConnJaNein.Text = "mit";
                                        label_ConnBDA.Visible = true;
                                        textBox_ConnBDA.Visible = true;
                                        label_RSSI.Visible = true;
                                        textBox_RSSI.Visible = true;
                                        button_Disc.Visible = true;
                                        if (Central)
                                        {
                                            textBox_ConnName.Visible = true;
                                            label_ConnName.Visible = true;
                                            button_Save.Visible = true;
                                        }
                                        else
                                        {
                                            textBox_ConnName.Visible = false;
                                            label_ConnName.Visible = false;
                                            button_Save.Visible = false;
                                        }

                                        // pos2 becomes the end of the CONN line and pos1 the end
                                        // of the line after it. In central mode that line is CNAM
                                        // and CADR follows it; in peripheral mode that line is
                                        // CADR.
                                        pos2 = GetPosArray(rx_buf, pos1 + 2, 0x0D);
                                        pos1 = GetPosArray(rx_buf, pos2 + 2, 0x0D);

                                        if (Central)
                                        {
                                            if (ByteArrayCompare(rx_buf, pos2 + 2, CNAM, CNAM.Length))
                                            {
                                                textBox_ConnName.Text = GetDispString(pos2 + 2, CNAM.Length, pos1);
                                            }

                                            if (ByteArrayCompare(rx_buf, pos1 + 2, CADR, CADR.Length))
                                            {
                                                pos2 = GetPosArray(rx_buf, pos1 + 2, 0x0D);
                                                textBox_ConnBDA.Text = GetDispString(pos1 + 2, CADR.Length, pos2);
                                            }
                                        }
                                        else
                                        {
                                            if (ByteArrayCompare(rx_buf, pos2 + 2, CADR, CADR.Length))
                                            {
                                                textBox_ConnBDA.Text = GetDispString(pos2 + 2, CADR.Length, pos1);
                                            }
                                        }


                                    }
                                }

                            }
                        }


                        // The label text set above serves as the connected state; RSSI is queried
                        // only when it reads "mit".
                        if (label_ConnJaNein.Text == "mit")
                        {
                            sPort.Write(getRSSI, 0, getRSSI.Length);
                            if (ReadPort() > 0)
                            {
                                if (ByteArrayCompare(rx_buf, 0, RSSI, RSSI.Length))
                                {
                                    pos1 = GetPosArray(rx_buf, 0, 0x0D);
                                    pos2 = GetPosArray(rx_buf, pos1 + 2, 0x0D);
                                    // The RSSI value is the whole second line of the reply, so the
                                    // prefix length passed is 0.
                                    textBox_RSSI.Text = GetDispString(pos1 + 2, 0, pos2);
                                }
                            }
                        }


                            comboBox_TXPO.Visible = true;
                            label_TXPO.Visible = true;

                            sPort.Write(getTXPO, 0, getTXPO.Length);
                            if (ReadPort() > 0)
                            {
                                if (ByteArrayCompare(rx_buf, 0, TXPO, TXPO.Length))
                                {
                                    // The digit after the TXPO prefix minus 0x30 is the list
                                    // index. Example: 0x33 gives 3, which is "-6 dBm".
                                    comboBox_TXPO.SelectedIndex = rx_buf[TXPO.Length] - 0x30;
                                }
                            }

                    }

                    catch (InvalidOperationException)
                    {
                        Error_Device_Not_Answ();
                        return 0;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        Error_Device_Not_Answ();
                        return 0;
                    }

                    return 1;
                }
        }

        /// <summary>
        /// Decodes bytes as ASCII; any byte above 0x7F becomes '?'.
        /// </summary>
        private string ByteArrayToString(byte[] arr)
        {
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            return enc.GetString(arr);
        }

        /// <summary>
        /// Copies rx_buf from start + len_pref up to but not including poscr. Example: start 0,
        /// prefix length 5, terminator at 9 gives bytes 5 to 8, four characters. poscr must be at
        /// least start + len_pref; a smaller value gives a negative length, and the array
        /// allocation rejects it with an exception.
        /// </summary>
        private string GetDispString(int start, int len_pref, int poscr)
        {
            int c1 = start + len_pref;
            int lenn = poscr - c1;

            byte[] newArray;
            newArray = new byte[lenn];
            Buffer.BlockCopy(rx_buf, c1, newArray, 0, lenn);

            return ByteArrayToString(newArray);
        }

        /// <summary>
        /// Waits 500 ms so the reply can accumulate, then makes one Read into a fresh 500-byte
        /// buffer. It returns the byte count, or 0 on a timeout. On a closed port it shows the
        /// device error, which also closes everything, and returns 0. Bytes that arrive later stay
        /// in the driver for the next read.
        /// </summary>
        private int ReadPort()
        {
            Thread.Sleep(500);

            rx_buf = new byte[500];
            try
            {
                return sPort.Read(rx_buf, 0, rx_buf.Length);
            }
            catch (TimeoutException){return 0;}
            catch (InvalidOperationException) { Error_Device_Not_Answ(); return 0; }
        }

        /// <summary>
        /// Same body as ReadPort; callers use it after set commands only to wait and discard the
        /// reply, and ignore its result.
        /// </summary>
        private int ReadPortT()//separate Method for setvalues, like Change to PERI...no check for answer
        {
            Thread.Sleep(500);

            rx_buf = new byte[500];
            try
            {
                return sPort.Read(rx_buf, 0, rx_buf.Length);
            }
            catch (TimeoutException) {return 0; }
            catch (InvalidOperationException)
            {
                Error_Device_Not_Answ();
                return 0;
            }
        }

        /// <summary>
        /// Busy-waits until CTS is asserted or aTimer sets Stopp after ms milliseconds, blocking
        /// the UI thread the whole time. The return value is the CTS state after the loop, so CTS
        /// arriving at the deadline still counts as success.
        /// </summary>
        private bool WaitForCts(int ms)//wartet höchstens ms Millisekunden auf CTS
        {
            Stopp = false;
            aTimer.Interval = ms;
            aTimer.Enabled = true;
            while (!sPort.CtsHolding && !Stopp) ;
            aTimer.Enabled = false;
            return sPort.CtsHolding;
        }

        /// <summary>
        /// Disables every action button, restores the open caption so the next click reopens, and
        /// closes sPort. Values already shown in the fields stay in place.
        /// </summary>
        private void CloseAll()
        {
            button_Refresh.Enabled = false;
            button_Write.Enabled = false;
            button_Debo.Enabled = false;
            button_Disc.Enabled = false;
            button_Save.Enabled = false;
            button_Change.Enabled = false;
            button_Connect.Enabled = false;
            button_Scan.Enabled = false;
            button_Reset.Enabled = false;
            button_OTA.Enabled = false;

            button_Open.Text = "Öffnen";
            button_Open.Enabled = true;

            comboBox_ComPort.Enabled = true;
            sPort.Close();
        }

        /// <summary>
        /// Disables the same buttons as CloseAll but leaves the port open; handlers call it before
        /// sending commands.
        /// </summary>
        private void HideButton()
        {
            button_Refresh.Enabled = false;
            button_Write.Enabled = false;
            button_Debo.Enabled = false;
            button_Disc.Enabled = false;
            button_Save.Enabled = false;
            button_Change.Enabled = false;
            button_Connect.Enabled = false;
            button_Scan.Enabled = false;
            button_Reset.Enabled = false;
            button_OTA.Enabled = false;

        }
        /// <summary>
        /// Enables the action buttons again, except Connect, which only the scan enables when it
        /// finds devices. Check_BTLE_SPP then runs last so it can override Change.
        /// </summary>
        private void ShowButton()
        {

            button_Refresh.Enabled = true;
            button_Write.Enabled = true;
            button_Debo.Enabled = true;
            button_Disc.Enabled = true;
            button_Save.Enabled = true;
            button_Change.Enabled = true;
            button_Scan.Enabled = true;
            button_Reset.Enabled = true;
            button_OTA.Enabled = true;


            Check_BTLE_SPP();//Suche nach ..BTLE_SPP.. Hardware-Versionsstring

        }
        /// <summary>
        /// An exact hardware text of "BTLE_SPP" hides and disables mode switching; any other text
        /// shows it.
        /// </summary>
        private void Check_BTLE_SPP()//Sucht nach der Herstellerkennung bei Hardware-Version
        {
            if (textBox_Hardware.Text == "BTLE_SPP")
            {
                button_Change.Enabled = false;
                button_Change.Visible = false;
            }
            else
            {
                button_Change.Enabled = true;
                button_Change.Visible = true;
            }
        }

        /// <summary>
        /// Compares lenn bytes of a2 with a1 starting at offs, with no bounds check. offs must be
        /// at least 0 and offs + lenn at most a1.Length unless a mismatch occurs earlier.
        /// </summary>
        static bool ByteArrayCompare(byte[] a1, int offs, byte[] a2, int lenn)
        {
            for (int i = 0; i < lenn; i++)
                if (a1[offs + i] != a2[i])
                    return false;

            return true;
        }

        /// <summary>
        /// Returns the first index at or after start whose byte equals ch, or -1. In rx_buf the
        /// search can run past the reply into the zero fill.
        /// </summary>
        static int GetPosArray(byte[] a, int start, byte ch)
        {
            for (int i = start; i < a.Length; i++)
            {
                if (a[i] == ch)
                    return i;
            }

            return -1;
        }


        /// <summary>
        /// Returns the first offset where candidate matches. Near the end of rx_buf the zero fill
        /// makes the first byte compare fail, so comparisons stop before running off the array as
        /// long as the reply does not reach the end.
        /// </summary>
        static int Locate(byte[] self, byte[] candidate)
        {
            for (int i = 0; i < self.Length; i++)
            {
                if (ByteArrayCompare(self, i, candidate, candidate.Length))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Bounds-checked form of the match test: it returns false when the candidate would extend
        /// past the array.
        /// </summary>
        static bool IsMatch(byte[] array, int position, byte[] candidate)
        {
            if (candidate.Length > (array.Length - position))
                return false;

            for (int i = 0; i < candidate.Length; i++)
                if (array[position + i] != candidate[i])
                    return false;

            return true;
        }

        private void label_Headline_Click(object sender, EventArgs e)
        {

        }

        private void radioButton_Central_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void radioButton_Peripheral_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void checkBox_Central_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void checkBox_Peripheral_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sends the command for the opposite mode, chosen by the mode box that read_all checked.
        /// If the device answers, RTS goes high for 2 s and then low. The code waits up to 10 s for
        /// CTS, then 700 ms and 500 ms more, and reads everything again. The success message
        /// requires read_all to return 1.
        /// </summary>
        private void button_Change_Click(object sender, EventArgs e)
        {
            try
            {
                Meldung_Warten(true);

                int readResult = 0;
               
                HideButton();

                if (checkBox_Central.Checked)
                {
                    sPort.Write(rstMode, 0, rstMode.Length);
                    Thread.Sleep(100);
                    // RTS is raised only when the device answered the mode command.
                    if (ReadPort() > 0) sPort.RtsEnable = true;
                    Thread.Sleep(2000);

                    sPort.RtsEnable = false;
                    if (!WaitForCts(10000)) { Error_Device_Not_Answ(); return; }
                    Thread.Sleep(700);
                }
                else
                {
                    sPort.Write(setMode, 0, setMode.Length);
                    Thread.Sleep(100);
                    if (ReadPort() > 0) sPort.RtsEnable = true;
                    Thread.Sleep(2000);

                    sPort.RtsEnable = false;
                    if (!WaitForCts(10000)) { Error_Device_Not_Answ(); return; }
                    Thread.Sleep(700);
                }
                Thread.Sleep(500);
                readResult = read_all();
                ShowButton();
                Meldung_Warten(false);
                if (readResult == 1)
                {
                    MessageBox.Show("Umschalten erfolgreich!", "Erfolgreich",
               MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Sends the disconnect command and waits 500 ms plus ReadPort's 500 ms. Settings are read
        /// again only if a reply came; without one, no message appears, but the buttons are enabled
        /// again.
        /// </summary>
        private void button_Disc_Click(object sender, EventArgs e)
        {
            try
            {
                Meldung_Warten(true);

                int readResult = 0;

                HideButton();

                sPort.Write(setDisc, 0, setDisc.Length);
                Thread.Sleep(500);

                if (ReadPort() > 0)
                {
                    readResult = read_all();
                }
                ShowButton();

                if (readResult == 1)
                {
                    MessageBox.Show("Verbindung erfolgreich getrennt!", "Erfolgreich",
               MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (InvalidOperationException) { }
            Meldung_Warten(false);
        }

        /// <summary>
        /// Same sequence as the disconnect handler, with the unbond command.
        /// </summary>
        private void button_Debo_Click(object sender, EventArgs e)
        {
            try
            {
                Meldung_Warten(true);

                int readResult = 0;

                HideButton();

                sPort.Write(setDebo, 0, setDebo.Length);
                Thread.Sleep(500);

                if (ReadPort() > 0)
                {
                    readResult = read_all();
                }
                ShowButton();

                if (readResult == 1)
                {
                    MessageBox.Show("Debonding erfolgreich!", "Erfolgreich",
               MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (InvalidOperationException) { }
            Meldung_Warten(false);
        }

        /// <summary>
        /// Sends the scan command and waits up to 30 s for CTS. On a timeout it returns with timer1
        /// still enabled, so timer1's Tick later reports the failure. If a reply arrives, entries
        /// are parsed into "address      name" items and Connect is enabled once at least one entry
        /// is found.
        /// </summary>
        private void button_Scan_Click(object sender, EventArgs e)
        {
            try
            {
                timer1.Enabled = true;

                Meldung_Warten(true);

                string n = null;
                string a = null;
                string x = null;
                Boolean loop_parse = false;


                HideButton();
                button_Scan.Enabled = false;

                comboBox_BTDevices.Items.Clear();

                sPort.Write(goScan, 0, goScan.Length);
                Thread.Sleep(500);
                if (!WaitForCts(30000)) return;//timer1 meldet: kein Adapter gefunden
                Thread.Sleep(200);

                if (ReadPort() > 0)
                {
                    // Parsing starts at the first-entry marker. Without it the list stays empty
                    // and Connect stays disabled.
                    pos2 = Locate(rx_buf, DEVICE01);

                    if (pos2 >= 0)
                    {
                        do
                        {

                            // Each entry is three lines: the device line, the name line after
                            // NAMEdp, and the address line after ADDRdp. pos2 then moves two bytes
                            // past the address terminator to the next entry. The loop ends at the
                            // first position that does not start with DEVICE.
                            if (ByteArrayCompare(rx_buf, pos2, DEVICE, DEVICE.Length))
                            {
                                pos1 = GetPosArray(rx_buf, pos2, 0x0D);
                                pos2 = GetPosArray(rx_buf, pos1 + 2, 0x0D);
                                n = GetDispString(pos1 + 2, NAMEdp.Length, pos2);
                                pos1 = GetPosArray(rx_buf, pos2 + 2, 0x0D);
                                a = GetDispString(pos2 + 2, ADDRdp.Length, pos1);
                                pos2 = pos1 + 2;


                                x = a + "      " + n;
                                comboBox_BTDevices.Items.Add(x);
                                button_Connect.Enabled = true;


                            }
                            else
                            {
                                loop_parse = true;
                            }
                            // Set on every pass, which keeps the first found device selected.
                            comboBox_BTDevices.SelectedIndex = 0;
                        } while (loop_parse == false);
                    }
                    button_Scan.Enabled = true;
                    MessageBox.Show("Scanvorgang beendet!", "Erfolgreich",

                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    ShowButton();
                }
                Meldung_Warten(false);
                timer1.Enabled = false;
            }
            catch (InvalidOperationException)
            {}
        }

        /// <summary>
        /// Builds the connect frame from the goConn prefix, two fixed bytes, a selector byte and
        /// 0x0D in the zero-filled buffer. Both read loops share one 30 s deadline through Stopp:
        /// the first waits for any reply, and the second, after RTS goes high and 5 s pass, polls
        /// every 5 s. After RTS drops, everything is read again, and the message depends on whether
        /// read_all showed a connection address.
        /// </summary>
        private void button_Connect_Click(object sender, EventArgs e)
        {
            try
            {
                Meldung_Warten(true);
                int readResult = 0;
                byte[] connCommand = new byte[20];
                string t;
                bool connAnswer = false;//Abfrageschleife beim Verbinden
                byte index = 0;

                HideButton();

                int i = goConn.Length;

                Buffer.BlockCopy(goConn, 0, connCommand, 0, i);

                if (comboBox_BTDevices.SelectedIndex < 10)
                {
                    connCommand[i] = 0x64;
                    connCommand[i + 1] = 0x30;
                    try
                    {
                        // SelectedIndex -1, meaning nothing selected, makes Convert.ToByte throw;
                        // the catch reports an invalid entry.
                        index = System.Convert.ToByte(comboBox_BTDevices.SelectedIndex);
                    }
                    catch
                    {
                        MessageBox.Show("Der Eintrag ist ungültig!", "Fehler",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                        ShowButton();

                        return;
                    }

                    // Adding 0x31 turns list index 0 into the ASCII digit one, so devices are
                    // numbered from one: entry 8 gives 0x39.
                    connCommand[i + 2] = index;
                    connCommand[i + 2] += 0x31;

                    connCommand[i + 3] += 0x0D;
                }

                sPort.Write(connCommand, 0, i + 4);

                Stopp = false;//aTimer beendet das Warten auf die Antworten nach 30s
                aTimer.Interval = 30000;
                aTimer.Enabled = true;
                int k;
                // Reads until any bytes arrive or the 30 s aTimer sets Stopp; t only holds the
                // decoded text.
                do
                {
                    if ((k = ReadPortT()) > 0)
                    {
                        byte[] newArray2;
                        newArray2 = new byte[k];
                        Buffer.BlockCopy(rx_buf, 0, newArray2, 0, k);

                        t = ByteArrayToString(newArray2);
                    }
                } while (k == 0 && !Stopp);

                sPort.RtsEnable = true;
                Thread.Sleep(5000);
                int kk;
                // Stopp is not reset here, so this loop ends at the same 30 s deadline that the
                // first loop started.
                do
                {
                    if ((kk = ReadPortT()) > 0)
                    {
                        byte[] newArray2;
                        newArray2 = new byte[kk];
                        Buffer.BlockCopy(rx_buf, 0, newArray2, 0, kk);

                        t = ByteArrayToString(newArray2);
                        connAnswer = true;
                    }
                    else
                    {
                        Thread.Sleep(5000);
                    }
                } while (connAnswer == false && !Stopp);
                aTimer.Enabled = false;
                sPort.RtsEnable = false;

                if (read_all() > 0)
                {
                    readResult = 1;
                    ShowButton();
                }

                Meldung_Warten(false);
                if (readResult == 1)
                {
                    if (textBox_ConnBDA.Visible) MessageBox.Show("Verbunden mit: " + textBox_ConnName.Text + "\nBT-Adresse:" + textBox_ConnBDA.Text, "Erfolgreich",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show("Nicht verbunden!", "Nicht verbunden!",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Checks that the local port accepts the chosen rate, then sends name, passkey, TX power
        /// and UART settings in that order, ignoring each reply. A validation failure returns
        /// early, but commands already sent stay applied: a valid name followed by a bad passkey
        /// still changes the name. After the UART frame the port switches to the new framing, the
        /// settings are read again, and the port is closed.
        /// </summary>
        private void button_Write_Click(object sender, EventArgs e)
        {
            Meldung_Warten(true);

            try
            {
                int store_baud = sPort.BaudRate;

                try
                {

                    // Setting the chosen rate and restoring it right away is the support test; the
                    // driver throws IOException for rates it rejects.
                    sPort.BaudRate = System.Convert.ToInt32(comboBox_BaudRate.SelectedItem);
                    sPort.BaudRate = store_baud;

                }
                catch (System.IO.IOException)
                {
                    MessageBox.Show("Fehlerhafte Eingabe!\nEingestellte Baudrate (" + comboBox_BaudRate.SelectedItem.ToString() +
                        ") wird von Ihrem System nicht unterstützt",
                       "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    ShowButton();
                    Meldung_Warten(false);

                    return;
                }


                byte[] newArrays = new byte[30];
                byte[] newArray = new byte[50];

                HideButton();

                string t_st = textBox_Name.Text;

                // The name must be 1 to Name_length - 1 characters, each from 32 to 127. With
                // Name_length 21, 20 characters pass and 21 are rejected. The frame is prefix,
                // text and 0x0D; 8 + 20 + 1 = 29 bytes fits in the 30-byte buffer.
                if ((t_st.Length < Name_length) && (t_st.Length > 0) && check_name(textBox_Name.Text))
                {
                    newArray = System.Text.Encoding.ASCII.GetBytes(t_st);
                    int lenn = setName.Length;

                    System.Buffer.BlockCopy(setName, 0, newArrays, 0, lenn);
                    System.Buffer.BlockCopy(newArray, 0, newArrays, lenn, t_st.Length);
                    lenn += t_st.Length;
                    newArrays[lenn++] = 0x0D;

                    sPort.Write(newArrays, 0, lenn);
                    Thread.Sleep(100);
                    if (ReadPortT() > 0)//keine Antwort SPP-Module schaltet gleich um
                    {
                    }
                }
                else
                {
                    textBox_Name.Focus();
                    if (!string.IsNullOrEmpty(textBox_Name.Text))
                    {
                        textBox_Name.SelectionStart = 0;
                        textBox_Name.SelectionLength = textBox_Name.Text.Length;
                    }

                    if (Name_length == 21)
                    {
                        MessageBox.Show("Fehlerhafte Eingabe!\nMax.20 Zeichen; Buchstaben, Zahlen, Zeichen möglich (ASCII Zeichen 0x20 – 0x7F).\nName nur im Peripheral Modus änderbar!",
                                    "Fehler",
                                    MessageBoxButtons.OK);
                    }
                    else
                    {
                        MessageBox.Show("Fehlerhafte Eingabe!\nMax.16 Zeichen; Buchstaben, Zahlen, Zeichen möglich (ASCII Zeichen 0x20 – 0x7F).\nName nur im Peripheral Modus änderbar!",
                                    "Fehler",
                                    MessageBoxButtons.OK);

                    }
                    ShowButton();

                    Meldung_Warten(false);
                   
                    return;
                }

                //Passkey
                t_st = textBox_PassKey.Text;

                // The passkey must be exactly six characters, each accepted by Char.IsDigit; the
                // box's MaxLength is also 6.
                if ((t_st.Length == 6) && check_pass(textBox_PassKey.Text))
                {
                    newArray = System.Text.Encoding.ASCII.GetBytes(t_st);
                    int lenn = setPKey.Length;

                    System.Buffer.BlockCopy(setPKey, 0, newArrays, 0, lenn);
                    System.Buffer.BlockCopy(newArray, 0, newArrays, lenn, t_st.Length);
                    lenn += t_st.Length;
                    newArrays[lenn++] = 0x0D;

                    sPort.Write(newArrays, 0, lenn);
                    Thread.Sleep(100);
                    if (ReadPortT() > 0)//keine Antwort SPP, Module
                    {
                    }
                }
                else
                {
                    textBox_PassKey.Focus();
                    if (!string.IsNullOrEmpty(textBox_PassKey.Text))
                    {
                        textBox_PassKey.SelectionStart = 0;
                        textBox_PassKey.SelectionLength = textBox_PassKey.Text.Length;
                    }
                    MessageBox.Show("Fehlerhafte Eingabe!\n6stelliger Passkey erforderlich, Zahlenwert zwischen 000000 -999999 möglich",
                                    "Fehler",
                                    MessageBoxButtons.OK);


                    ShowButton();

                    Meldung_Warten(false);
                    return;
                }

                //Sendeleistung
                {
                    // The selected index plus 0x30 is sent as one digit. Example: index 3 gives
                    // 0x33.
                    byte val = System.Convert.ToByte(comboBox_TXPO.SelectedIndex + 0x30);

                    int lenn = setTXPO.Length;
                    Buffer.BlockCopy(setTXPO, 0, newArrays, 0, lenn);
                    newArrays[lenn++] = val;
                    newArrays[lenn++] = 0x0D;
                    sPort.Write(newArrays, 0, lenn);
                    Thread.Sleep(100);
                    if (ReadPortT() > 0)//keine Antwort der SSP-Module
                    {
                    }
                }

                //Puffer 30 Bytes Index -> int
                byte val1 = System.Convert.ToByte(comboBox_BaudRate.SelectedIndex + 0x30);
                // UART frame: rate code, 0x2C, stop-bit code, 0x2C, parity code, 0x0D. The
                // stop-bit code is index + 0x31, so index 0 gives 0x31. The parity code is index +
                // 0x30.
                byte val2 = System.Convert.ToByte(comboBox_StopBits.SelectedIndex + 0x30 + 1);
                byte val3 = System.Convert.ToByte(comboBox_Parity.SelectedIndex + 0x30);//None(0),Odd(1),Even(2)

                int lenn1 = setUART.Length;
                Buffer.BlockCopy(setUART, 0, newArrays, 0, lenn1);

                // Rate codes past nine skip to letters: index 10 gives 0x3A, plus 7 gives 0x41,
                // following ASCII hex digits.
                if (val1 > 0x39) //0x39 = '9'
                {
                    val1 += 7;
                    newArrays[lenn1++] = val1;
                }
                else
                    newArrays[lenn1++] = val1;

                newArrays[lenn1++] = 0x2C;
                newArrays[lenn1++] = val2;
                newArrays[lenn1++] = 0x2C;
                newArrays[lenn1++] = val3;
                newArrays[lenn1++] = 0x0D;

                sPort.Write(newArrays, 0, lenn1);
                Thread.Sleep(100);
                if (ReadPortT() > 0)//keine Antwort wg. Umschaltung auf neue Baudrate
                {
                }

                // The port adopts the same framing the device was just told to use, so read_all
                // can talk to it; STOPB and PARIT map the list indices to enum names.
                sPort.BaudRate = System.Convert.ToInt32(comboBox_BaudRate.SelectedItem);

                sPort.StopBits = (StopBits)Enum.Parse(typeof(StopBits), STOPB[comboBox_StopBits.SelectedIndex], true);

                sPort.Parity = (Parity)Enum.Parse(typeof(Parity), PARIT[comboBox_Parity.SelectedIndex], true);


                read_all();

                Meldung_Warten(false);
                MessageBox.Show("Änderungen erfolgreich gespeichert!", "Erfolgreich",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                // The port is closed after saving, so the user has to open it again.
                CloseAll();
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Sends the setName frame with the connection name text, then reads everything again. Only
        /// the upper length bound is checked, so an empty name sends just the prefix and 0x0D. An
        /// InvalidOperationException from Write is swallowed, and the read that follows still runs.
        /// </summary>
        private void button_Save_Click(object sender, EventArgs e)//Speichern nur im Central-Mode möglich
        {
            Meldung_Warten(true);

            byte[] newArrays = new byte[30];
            byte[] newArray = new byte[50];

            HideButton();
            ////////////////////////NAME////////////////////////
            string t_st = textBox_ConnName.Text;

            if (t_st.Length < Name_length)
            {
                newArray = System.Text.Encoding.ASCII.GetBytes(t_st);
                int lenn = setName.Length;

                System.Buffer.BlockCopy(setName, 0, newArrays, 0, lenn);
                System.Buffer.BlockCopy(newArray, 0, newArrays, lenn, t_st.Length);
                lenn += t_st.Length;
                newArrays[lenn++] = 0x0D;
                try
                {
                    sPort.Write(newArrays, 0, lenn);
                }
                catch (InvalidOperationException) { }
                Thread.Sleep(100);
                if (ReadPortT() > 0)//keine Antwort der SPP-Module
                {
                }
            }
            int readResult = read_all();
            ShowButton();

            Meldung_Warten(false);

            if (readResult == 1)
            {
                MessageBox.Show("Änderungen erfolgreich gespeichert!", "Erfolgreich",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// After confirmation, sends the reset command and raises RTS. The port switches to the
        /// defaults: 115200 when USBVersion is set, otherwise 9600, with 8 data bits, no parity and
        /// one stop bit. The code waits up to 10 s for CTS, then 700 ms, drops RTS and reads
        /// everything again.
        /// </summary>
        private void button_Factory_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("Alle Parameter werden auf die Werkseinstellung zurückgesetzt!",
                "Rücksetzen auf Werkseinstellung", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.No)
            {
                return;
            }

            Meldung_Warten(true);

            HideButton();

            sPort.Write(goReset, 0, goReset.Length);

            if (ReadPortT() > 0)
            {
            }

            sPort.RtsEnable = true;

            //hier wird die Baudrate nach dem Reset gesetzt
            if (USBVersion) sPort.BaudRate = 115200;
            else sPort.BaudRate = 9600;
            sPort.Parity = Parity.None;
            sPort.DataBits = 8;
            sPort.StopBits = StopBits.One;

            Thread.Sleep(100);
            try
            {
                if (!WaitForCts(10000))// warte bis BT-Modul den Reset erledigt hat
                {
                    Error_Device_Not_Answ();
                    return;
                }
            }
            catch (UnauthorizedAccessException)
            {
                Error_Device_Not_Answ();
                return;
            }

            Thread.Sleep(700);

            sPort.RtsEnable = false;

            int readResult = read_all();

            ShowButton();

            Meldung_Warten(false);

            if (readResult == 1)
            {
                MessageBox.Show("Gerät wurde auf Werkseinstellungen zurückgesetzt!",
                    "Erfolgreich", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// True when every character passes Char.IsDigit; an empty string also passes, but the
        /// caller requires six characters.
        /// </summary>
        private bool check_pass(string str)
        {
            foreach (char c in str)
            {
                if (!Char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts characters from 32 to 127 inclusive; an empty string passes, but the caller
        /// requires at least one character.
        /// </summary>
        private bool check_name(string str)
        {
            foreach (char c in str)
            {
                if (c < 32 || c > 127)
                {

                    return false;
                }
            }
            return true;
        }

        private void textBox_Name_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A WinForms timer, so this runs on the UI thread only while the message loop runs, for
        /// example after a handler returns with timer1 still enabled or during a modal dialog. It
        /// reports that no adapter was found, closes the port and stops itself.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            Meldung_Warten(false);

            MessageBox.Show("Es wurde kein TelriTra SPP BLE Adapter gefunden!", "Fehler",
                MessageBoxButtons.OK, MessageBoxIcon.Error);

            CloseAll();



            timer1.Enabled = false;
        }

        /// <summary>
        /// Hides the buttons, reads every setting again and restores the buttons. The success
        /// message only appears if read_all returns 1.
        /// </summary>
        private void button_Refresh_Click(object sender, EventArgs e)
        {

            Meldung_Warten(true);

            HideButton();

            int readResult = read_all();

            ShowButton();
            comboBox_BTDevices.Refresh();

            Meldung_Warten(false);

            if (readResult == 1)
            {
                MessageBox.Show("Aktualisierung erfolgreich!", "Erfolgreich",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Runs on aTimer's thread-pool thread and only raises Stopp; the waiting code disables
        /// aTimer after its loop ends.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            Stopp = true;
        }

        private void Main_Form_Load(object sender, EventArgs e)
        {

        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void textBox_BDA_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// After confirmation, sends the over-the-air update command, discards any reply, tells the
        /// user to reconnect later and closes the port.
        /// </summary>
        private void button_OTA_Click(object sender, EventArgs e)
        {

            DialogResult dr = MessageBox.Show("Im Over-the-Air Update Modus kann die Software des  BLE Adapter über eine BLE Verbindung upgedatet werden. Bestätigen Sie nur, wenn alle Voraussetzungen für ein OTA Update gegeben sind.\n\nIn den OTA Modus wechseln ? ",
                "Update OTA", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.No)
            {
                return;
            }

            HideButton();

            sPort.Write(goOTAU, 0, goOTAU.Length);

            if (ReadPortT() > 0)
            {

            }

            MessageBox.Show("Bitte verbinden Sie sich nach erfolgtem Update bzw. nach 60s wieder mit dem Gerät");
            CloseAll();
        }
    }
}
