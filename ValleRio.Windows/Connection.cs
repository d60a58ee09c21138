/*
 * Plain settings record for one connection: a connection string and a name to show for it.
 */
using System;
using System.Timers;
using System.Windows.Forms;
using ValleRio.Device;
using static System.Convert;
using static System.Math;
using static System.Windows.Forms.ListBox;
using Exception = System.Exception;

// ReSharper disable InconsistentNaming
// ReSharper disable LocalisableElement

namespace ValleRio.Windows
{
    internal class Connection
    {
        public string ConnectionString { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// Defaults to true, so a new instance counts as serial until cleared.
        /// </summary>
        public bool IsSerial { get; set; } = true;
    }
}
