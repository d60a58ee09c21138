using System;
using System.Windows.Forms;

namespace ValleRio.Windows
{
    static class Program
    {
        /// <summary>
        /// Each argument is a connection to list, a serial port name or a network address host:port.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args));
        }
    }
}
