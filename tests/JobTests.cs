/*
 * Drives the program's main form through a Window against an Adapter that answers on /dev/ttyUSB0,
 * with one test per user action and then the failure cases. Each test creates its Adapter before
 * the Window, so the port link exists when the Window selects it, and the using blocks dispose
 * them in reverse order, the Window first. Tests set up adapter state by writing its public fields
 * directly, click buttons, and then compare the form's controls, the collected message texts and
 * the adapter's fields. The expected numbers follow from the Adapter's factory settings and rate
 * tables; for example, index 3 is 9600 baud on the default firmware.
 */
using System.Linq;
using System.Windows.Forms;
using AdapterStandIn;
using Xunit;

namespace BLE_SPP_Config.Tests
{
    // One test a job of ../shared/jobs.md, then the error paths the jobs rest on,
    // each through the real Main_Form against the adapter's stand-in.
    public class JobTests
    {
        /// <summary>
        /// Does not end in "U", so FactoryReset picks 9600 baud, which is index 3 of the default
        /// firmware's rate list.
        /// </summary>
        const string Hardware = "BTLE_SPP_V2";
        /// <summary>
        /// A scan lists these in this order, as Device:01 and Device:02; the connection tests
        /// expect the second one's name, address and Rssi of -71.
        /// </summary>
        static readonly Device[] InRange =
        {
            new Device { Name = "Sensor-A", Address = "C47C8D6A1101", Rssi = -58 },
            new Device { Name = "Thermo", Address = "C47C8D6A1102", Rssi = -71 },
        };

        /// <summary>
        /// Puts the adapter in central mode by setting fields instead of sending AT commands; it
        /// answers scan and connect commands only in that mode. With connected true it copies what
        /// a finished AT+CONN leaves behind: the peer, its name as ConnName and its address as
        /// Bond.
        /// </summary>
        static Adapter CentralAdapter(bool connected)
        {
            var adapter = new Adapter(Hardware, InRange) { Central = true };
            if (connected)
            {
                adapter.Connected = InRange[1];
                adapter.ConnName = InRange[1].Name;
                adapter.Bond = InRange[1].Address;
            }
            return adapter;
        }

        /// <summary>
        /// Opens the port through the form's toggle button; the caption changing to Schließen is
        /// the sign that opening worked, since it stays Öffnen when the adapter is silent.
        /// </summary>
        static Window Opened()
        {
            var window = new Window();
            window.Click("button_Open");
            Assert.Equal("Schließen", window.Text("button_Open"));
            return window;
        }

        [Fact]
        public void Start_shows_the_main_window_with_the_stand_ins_port()
        {
            using (new Adapter(Hardware, InRange))
            {
                string title = null;
                object[] ports = null;
                // The timer is enabled before the entry point runs, because the assertions can
                // only run after Invoke returns; its tick, raised while the message loop pumps,
                // reads the title and port list of the first Main_Form and closes it.
                var timer = new Timer { Interval = 100, Enabled = true };
                timer.Tick += (s, e) =>
                {
                    // Ticks that come before the form exists return early and keep polling; the
                    // timer is disposed on the first hit, so the form is read only once.
                    var form = Application.OpenForms.OfType<Main_Form>().FirstOrDefault();
                    if (form == null) return;
                    timer.Dispose();
                    title = form.Text;
                    ports = ((ComboBox)form.Controls.Find("comboBox_ComPort", true)[0]).Items.Cast<object>().ToArray();
                    form.Close();
                };
                typeof(Main_Form).Assembly.EntryPoint.Invoke(null, null);

                Assert.Equal("BLE SPP Konfigurator V1.16", title);
                // The list must contain /dev/ttyUSB0, which the Adapter links to its pty until it
                // is disposed.
                Assert.Contains(Adapter.Port, ports);
            }
        }

        [Fact]
        public void Open_reads_every_setting_and_enables_the_buttons()
        {
            using (var adapter = new Adapter(Hardware, InRange))
            using (var w = Opened())
            {
                // Each expected value comes from the Adapter after FactoryReset: firmware 1.70 by
                // default, PassKey 000000, TxPower 5 as the combo index, parity 0 shown as Keine,
                // one stop bit, and Central false, which checks the peripheral box.
                Assert.Equal(adapter.Firmware, w.Text("textBox_Firmware"));
                Assert.Equal(Hardware, w.Text("textBox_Hardware"));
                Assert.Equal(Adapter.OwnAddress, w.Text("textBox_BDA"));
                Assert.Equal(adapter.Name, w.Text("textBox_Name"));
                Assert.Equal(adapter.PassKey, w.Text("textBox_PassKey"));
                Assert.Equal(adapter.TxPower, w.Get<ComboBox>("comboBox_TXPO").SelectedIndex);
                Assert.Equal("9600", w.Text("comboBox_BaudRate"));
                Assert.Equal("Keine", w.Text("comboBox_Parity"));
                Assert.Equal("1", w.Text("comboBox_StopBits"));
                Assert.True(w.Get<CheckBox>("checkBox_Peripheral").Checked);
                // Bond and Connected are null after FactoryReset, so both labels read Nein.
                Assert.Equal("Nein", w.Text("label_BondJaNein"));
                Assert.Equal("Nein", w.Text("label_ConnJaNein"));
                Assert.True(w.Get<Button>("button_Write").Enabled && w.Get<Button>("button_Refresh").Enabled);
                // A successful open shows no message box.
                Assert.Empty(w.Messages);
            }
        }

        [Fact]
        public void Close_closes_the_port_and_disables_the_buttons()
        {
            using (new Adapter(Hardware, InRange))
            using (var w = Opened())
            {
                // The same button toggles, so a second click closes the port that the first one
                // opened.
                w.Click("button_Open");

                Assert.Equal("Öffnen", w.Text("button_Open"));
                Assert.False(w.PortOpen);
                Assert.False(w.Get<Button>("button_Write").Enabled || w.Get<Button>("button_Refresh").Enabled);
            }
        }

        [Fact]
        public void Save_writes_the_settings_and_closes_the_port()
        {
            using (var adapter = new Adapter(Hardware, InRange))
            using (var w = Opened())
            {
                // Each value maps to a distinct stored number: 19200 is index 5 in the default
                // rate list (1200, 2400, 4800, 9600, 14400, 19200, ...), Gerade is parity 2, two
                // stop bits stay 2, and TxPower is 7.
                w.Get<TextBox>("textBox_Name").Text = "Pumpe-3";
                w.Get<TextBox>("textBox_PassKey").Text = "123456";
                w.Get<ComboBox>("comboBox_TXPO").SelectedIndex = 7;
                w.Get<ComboBox>("comboBox_BaudRate").SelectedItem = "19200";
                w.Get<ComboBox>("comboBox_Parity").SelectedItem = "Gerade";
                w.Get<ComboBox>("comboBox_StopBits").SelectedItem = "2";
                w.Click("button_Write");

                Assert.Contains("Änderungen erfolgreich gespeichert!", w.Messages);
                // The expected array is in this order: name, passkey, TxPower, BaudIndex, parity,
                // stop bits. They are read back from the fields that the Adapter's AT+NAME=,
                // AT+PKEY=, AT+TXPO= and AT+UART= handlers set.
                Assert.Equal(new object[] { "Pumpe-3", "123456", 7, 5, 2, 2 },
                    new object[] { adapter.Name, adapter.PassKey, adapter.TxPower, adapter.BaudIndex, adapter.Parity, adapter.StopBits });
                // Saving ends with the port closed, unlike the refused save below.
                Assert.False(w.PortOpen);
            }
        }

        [Fact]
        public void Save_refuses_an_empty_name_and_a_passkey_that_is_not_six_digits()
        {
            using (var adapter = new Adapter(Hardware, InRange))
            using (var w = Opened())
            {
                // Two saves are refused, one for each bad field; the name is restored before the
                // second save, so the passkey 12a456, which is not all digits, is the only
                // possible reason.
                w.Get<TextBox>("textBox_Name").Text = "";
                w.Click("button_Write");
                w.Get<TextBox>("textBox_Name").Text = adapter.Name;
                w.Get<TextBox>("textBox_PassKey").Text = "12a456";
                // A baud change is added to show that a refused save changes nothing on the
                // adapter: BaudIndex stays 3, which is 9600.
                w.Get<ComboBox>("comboBox_BaudRate").SelectedItem = "19200";
                w.Click("button_Write");

                Assert.Equal(2, w.Messages.Count(m => m.StartsWith("Fehlerhafte Eingabe!")));
                Assert.Equal(new object[] { "TelriTra_SPP", "000000", 3 }, new object[] { adapter.Name, adapter.PassKey, adapter.BaudIndex });
                // A refusal leaves the port open.
                Assert.True(w.PortOpen);
            }
        }

        [Fact]
        public void Save_on_an_older_firmware_sets_the_port_to_the_rate_chosen_from_its_shorter_list()
        {
            // Firmware 1.63 gets the five-rate list 2400, 9600, 19200, 57600, 115200, so 115200 is
            // index 4 there rather than 8 as in the default list.
            using (var adapter = new Adapter(Hardware, InRange, "1.63"))
            using (var w = Opened())
            {
                w.Get<ComboBox>("comboBox_BaudRate").SelectedItem = "115200";
                w.Click("button_Write");

                Assert.Contains("Änderungen erfolgreich gespeichert!", w.Messages);
                // The adapter stores the index into its own list, and the port follows to 115200;
                // the Adapter hears only at the rate its BaudIndex names, so both must agree for
                // later commands to reach it.
                Assert.Equal(4, adapter.BaudIndex);
                Assert.Equal(115200, w.Port.BaudRate);
            }
        }

        [Fact]
        public void Refresh_reads_the_settings_again()
        {
            using (var adapter = new Adapter(Hardware, InRange))
            using (var w = Opened())
            {
                // These are changed without the form knowing, so it can show them only after
                // asking the adapter again.
                adapter.Name = "Anderswo-geaendert";
                adapter.TxPower = 1;
                w.Click("button_Refresh");

                Assert.Equal("Anderswo-geaendert", w.Text("textBox_Name"));
                Assert.Equal(1, w.Get<ComboBox>("comboBox_TXPO").SelectedIndex);
                Assert.Contains("Aktualisierung erfolgreich!", w.Messages);
            }
        }

        [Fact]
        public void Reset_finds_a_changed_adapter_and_brings_back_its_factory_settings()
        {
            using (var adapter = CentralAdapter(connected: true))
            {
                // The adapter is central, connected and bonded, with BaudIndex 5 (19200) and
                // parity 2, so the reset has every field to undo. Opened succeeds only if the form
                // reaches the adapter at these settings, because the adapter ignores bytes sent at
                // any other rate or parity.
                adapter.Name = "Pumpe-3";
                adapter.BaudIndex = 5;
                adapter.Parity = 2;
                using (var w = Opened())
                {
                    // Before the reset the form shows the changed values; mit on the connection
                    // label marks a connection.
                    Assert.Equal(new[] { "19200", "Gerade", "Pumpe-3", "mit" },
                        new[] { w.Text("comboBox_BaudRate"), w.Text("comboBox_Parity"), w.Text("textBox_Name"), w.Text("label_ConnJaNein") });
                    // AT+RESE=1 runs FactoryReset and makes the adapter busy for one second, and a
                    // busy adapter neither hears nor answers, so the values read afterward come
                    // from after that second.
                    w.Click("button_Reset");

                    Assert.Contains("Gerät wurde auf Werkseinstellungen zurückgesetzt!", w.Messages);
                    // The factory values are back: 9600, no parity, the default name, and
                    // Connected and Bond cleared to Nein; Central false checks the peripheral box
                    // again.
                    Assert.Equal(new[] { "9600", "Keine", "TelriTra_SPP", "Nein", "Nein" },
                        new[] { w.Text("comboBox_BaudRate"), w.Text("comboBox_Parity"), w.Text("textBox_Name"),
                                w.Text("label_ConnJaNein"), w.Text("label_BondJaNein") });
                    Assert.True(w.Get<CheckBox>("checkBox_Peripheral").Checked);
                }
            }
        }

        [Fact]
        public void Reset_answered_no_changes_nothing()
        {
            using (var adapter = new Adapter(Hardware, InRange) { Name = "Pumpe-3" })
            using (var w = Opened())
            {
                // Answers No to the confirmation box, so the warning is the only message.
                w.Answer = DialogResult.No;
                w.Click("button_Reset");

                Assert.Equal(new[] { "Alle Parameter werden auf die Werkseinstellung zurückgesetzt!" }, w.Messages);
                Assert.Equal("Pumpe-3", adapter.Name);
                // Ready still being true shows that the adapter heard no command that restarts it,
                // and the reset button stays usable.
                Assert.True(adapter.Ready && w.Get<Button>("button_Reset").Enabled);
            }
        }

        [Fact]
        public void Ota_puts_the_adapter_in_update_mode_and_closes_the_port()
        {
            using (var adapter = new Adapter(Hardware, InRange))
            using (var w = Opened())
            {
                // AT+OTAU=1 makes the adapter busy for 60 seconds, so right after the click it is
                // not Ready and the port is closed.
                w.Click("button_OTA");

                Assert.Contains("Bitte verbinden Sie sich nach erfolgtem Update bzw. nach 60s wieder mit dem Gerät", w.Messages);
                Assert.False(adapter.Ready);
                Assert.False(w.PortOpen);
            }
        }

        [Fact]
        public void Switch_turns_peripheral_into_central_and_back()
        {
            using (var adapter = new Adapter(Hardware, InRange))
            using (var w = Opened())
            {
                // AT+MODE=1 sets Central and keeps the adapter busy for one second; the form shows
                // the central box and the scan, connect and device-list controls.
                w.Click("button_Change");
                Assert.True(adapter.Central && w.Get<CheckBox>("checkBox_Central").Checked);
                Assert.True(w.Get<Button>("button_Scan").Visible && w.Get<Button>("button_Connect").Visible
                            && w.Get<Label>("label_BTDevices").Visible);

                // AT+MODE=0 switches back to peripheral; each switch adds one success message, so
                // there are two in all.
                w.Click("button_Change");
                Assert.True(!adapter.Central && w.Get<CheckBox>("checkBox_Peripheral").Checked);
                Assert.False(w.Get<Button>("button_Scan").Visible);
                Assert.Equal(2, w.Messages.Count(m => m == "Umschalten erfolgreich!"));
            }
        }

        [Fact]
        public void Scan_lists_each_device_in_range()
        {
            using (CentralAdapter(connected: false))
            using (var w = Opened())
            {
                // The adapter answers AT+SCAN=1 only when Central; after 1.5 seconds it sends both
                // devices and then Scan End.
                w.Click("button_Scan");

                // Each entry is the address, six spaces and the name, for example C47C8D6A1101
                // Sensor-A, in scan order.
                Assert.Equal(InRange.Select(d => d.Address + "      " + d.Name),
                    w.Get<ComboBox>("comboBox_BTDevices").Items.Cast<string>());
                Assert.Contains("Scanvorgang beendet!", w.Messages);
                Assert.True(w.Get<Button>("button_Connect").Enabled);
            }
        }

        [Fact]
        public void Scan_with_no_device_in_range_leaves_connect_disabled()
        {
            // With nothing in range the scan reply is only Scan End, so the list stays empty and
            // there is nothing to connect to.
            using (new Adapter(Hardware, new Device[0]) { Central = true })
            using (var w = Opened())
            {
                w.Click("button_Scan");

                Assert.Empty(w.Get<ComboBox>("comboBox_BTDevices").Items);
                Assert.Contains("Scanvorgang beendet!", w.Messages);
                Assert.False(w.Get<Button>("button_Connect").Enabled);
            }
        }

        [Fact]
        public void Connect_connects_and_bonds_to_the_selected_device()
        {
            using (CentralAdapter(connected: false))
            using (var w = Opened())
            {
                w.Click("button_Scan");
                // Index 1 is Thermo; the adapter maps the last digit n of AT+CONN=d0n to
                // lastScan[n-1], so the second entry connects to it.
                w.Get<ComboBox>("comboBox_BTDevices").SelectedIndex = 1;
                w.Click("button_Connect");

                Assert.Contains("Verbunden mit: Thermo\nBT-Adresse:C47C8D6A1102", w.Messages);
                // The name, the address and the Rssi of -71 come from the device the adapter
                // connected; the bond label and address follow because connecting also sets Bond
                // to the peer's address.
                Assert.Equal(new[] { "mit", "Thermo", "C47C8D6A1102", "-71", "mit", "C47C8D6A1102" },
                    new[] { w.Text("label_ConnJaNein"), w.Text("textBox_ConnName"), w.Text("textBox_ConnBDA"),
                            w.Text("textBox_RSSI"), w.Text("label_BondJaNein"), w.Text("textBox_BondBDA") });
            }
        }

        [Fact]
        public void Disconnect_ends_the_connection()
        {
            using (var adapter = CentralAdapter(connected: true))
            using (var w = Opened())
            {
                // AT+DISC=1 clears Connected, so the label turns to Nein.
                w.Click("button_Disc");

                Assert.Contains("Verbindung erfolgreich getrennt!", w.Messages);
                Assert.Equal("Nein", w.Text("label_ConnJaNein"));
                Assert.Null(adapter.Connected);
            }
        }

        [Fact]
        public void Debond_removes_the_bond()
        {
            using (var adapter = CentralAdapter(connected: true))
            using (var w = Opened())
            {
                // AT+DEBO=1 clears Bond only; the connection stays.
                w.Click("button_Debo");

                Assert.Contains("Debonding erfolgreich!", w.Messages);
                Assert.Equal("Nein", w.Text("label_BondJaNein"));
                Assert.Null(adapter.Bond);
            }
        }

        [Fact]
        public void Save_in_the_connection_panel_stores_the_peers_name()
        {
            // The adapter must be a connected central: AT+NAME= changes ConnName only in central
            // mode with a peer, and changes the adapter's own Name in peripheral mode.
            using (var adapter = CentralAdapter(connected: true))
            using (var w = Opened())
            {
                w.Get<TextBox>("textBox_ConnName").Text = "Kessel-7";
                w.Click("button_Save");

                Assert.Contains("Änderungen erfolgreich gespeichert!", w.Messages);
                Assert.Equal("Kessel-7", adapter.ConnName);
                Assert.Equal("Kessel-7", w.Text("textBox_ConnName"));
            }
        }

        // Each wait for the adapter ends when it stays silent: the port is closed.
        [Theory]
        [InlineData("button_Change", "Das Gerät antwortet nicht!")]
        [InlineData("button_Reset", "Das Gerät antwortet nicht!")]
        [InlineData("button_Scan", "Es wurde kein TelriTra SPP BLE Adapter gefunden!")]
        [InlineData("button_Connect", null)]
        public void A_silent_adapter_ends_the_wait_and_the_port_closes(string button, string message)
        {
            // Each case first scans while the adapter has power, so the device list is filled and
            // Connect has an entry. Then power is cut, which makes the adapter not Ready: CTS
            // drops, incoming bytes are dropped, and it sends nothing.
            using (var adapter = CentralAdapter(connected: false))
            using (var w = Opened())
            {
                w.Click("button_Scan");
                adapter.Powered = false;
                w.Click(button);
                // Connect has no message to wait for, so that case checks the closed port at once.
                if (message != null)
                {
                    // Waits up to 5 seconds while pumping events; WaitFor does not fail on a
                    // timeout, so the assertion below is what fails.
                    w.WaitFor(message, 5);
                    Assert.Contains(message, w.Messages);
                }

                Assert.Equal("Öffnen", w.Text("button_Open"));
                Assert.False(w.PortOpen);
            }
        }

        [Fact]
        public void Open_with_no_port_says_so()
        {
            using (var w = new Window())
            {
                // With no port listed there is nothing to open: one error box appears, and the
                // button keeps the caption Öffnen.
                w.Get<ComboBox>("comboBox_ComPort").Items.Clear();
                w.Click("button_Open");

                Assert.Equal(new[] { "Der COM-Port lässt sich nicht öffnen!" }, w.Messages);
                Assert.Equal("Öffnen", w.Text("button_Open"));
            }
        }

        [Fact]
        public void Open_with_no_adapter_closes_the_port_and_says_so_after_30_seconds()
        {
            // With Powered false from the start, the adapter never raises CTS and never answers.
            using (new Adapter(Hardware, InRange) { Powered = false })
            using (var w = new Window())
            {
                // The click returns with the port already closed and the caption back to Öffnen.
                // The not-found message comes later, after about 30 seconds as the test name
                // states, so the wait allows 40.
                w.Click("button_Open");
                Assert.Equal("Öffnen", w.Text("button_Open"));
                Assert.False(w.PortOpen);

                w.WaitFor("Es wurde kein TelriTra SPP BLE Adapter gefunden!", 40);
                // Exactly one box appears during the whole run.
                Assert.Equal(new[] { "Es wurde kein TelriTra SPP BLE Adapter gefunden!" }, w.Messages);
            }
        }
    }
}
