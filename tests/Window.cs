/*
 * Creates and shows the program's main form inside the test process, selects /dev/ttyUSB0 in its
 * port list, and gives access to controls by name, the form's static serial port and a polling
 * wait. A 100 ms timer, started before the form is shown, finds open message boxes, reads their
 * private msgbox_text field and closes them with Answer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AdapterStandIn;

namespace BLE_SPP_Config.Tests
{
    // The real Main_Form, shown with the stand-in's port chosen, driven as a user
    // drives it: each message box is answered with Answer (a box with OK alone
    // ignores it) and its text kept in Messages.
    class Window : IDisposable
    {
        public readonly Main_Form Form = new Main_Form();
        public readonly List<string> Messages = new List<string>();
        public DialogResult Answer = DialogResult.Yes;
        /// <summary>
        /// A Windows Forms timer ticks only while the UI thread pumps messages, for example in a
        /// modal loop that a click opens or in WaitFor's DoEvents.
        /// </summary>
        readonly Timer dialogs = new Timer { Interval = 100 };

        public Window()
        {
            dialogs.Tick += (s, e) => AnswerMessageBoxes();
            dialogs.Start();
            Form.Show();
            Get<ComboBox>("comboBox_ComPort").SelectedItem = Adapter.Port;
        }

        void AnswerMessageBoxes()
        {
            foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic
                    | BindingFlags.Instance).GetValue(box));
                box.DialogResult = Answer;
            }
        }

        /// <summary>
        /// Single throws unless exactly one control anywhere in the form has the name.
        /// </summary>
        public T Get<T>(string name) where T : Control => (T)Form.Controls.Find(name, true).Single();

        public string Text(string name) => Get<Control>(name).Text;

        /// <summary>
        /// sPort is a private static field, so every Main_Form shares it, and it is read fresh on
        /// each access.
        /// </summary>
        public System.IO.Ports.SerialPort Port => (System.IO.Ports.SerialPort)typeof(Main_Form).GetField("sPort",
            BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        public bool PortOpen => Port.IsOpen;

        public void Click(string name) => Get<Button>(name).PerformClick();

        public void WaitFor(string message, int seconds)
        {
            var watch = Stopwatch.StartNew();
            // Returns on a timeout without failing, so callers assert afterward.
            while (!Messages.Contains(message) && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            dialogs.Dispose();
            Form.Dispose();
        }
    }
}
