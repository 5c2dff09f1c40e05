/*
 * Starts the Windows Forms app, running Main_Form until that form closes.
 */
using System;
using System.Windows.Forms;

namespace BLE_SPP_Config
{
    static class Program
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment for its UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new Main_Form());
        }
    }
}
