/*
 * Builds the window: a left column of commands, and three grids that show the hub's configuration,
 * inclinometer readings and IP settings. Entries come from the machine's serial port names, the
 * command-line arguments and the Add button. Connect turns the selected entry into a serial or TCP
 * channel and opens a HubController on it. Every button and the inclinometer checkbox go through
 * Run, which catches any exception, logs it and shows it, and for most commands then refreshes the
 * grids from the controller.
 */
using System;
using System.IO.Ports;
using System.Net;
using System.Windows.Forms;
using ASCOM.Common.Interfaces;
using ValleRio.Device;

namespace ValleRio.Windows
{
    /// <summary>
    /// Lists the connections, connects the hub, shows its state and drives it.
    /// </summary>
    class MainForm : Form
    {
        readonly ILogger log = new EventLogWrapper();
        readonly ListBox connections = new ListBox { DisplayMember = nameof(Connection.DisplayName), Width = 240 };
        readonly TextBox address = new TextBox { Width = 240 };
        readonly PropertyGrid configurationGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        readonly PropertyGrid inclinometerGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        readonly PropertyGrid ipSettingsGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        readonly Label serialNumber = new Label { AutoSize = true };
        readonly NumericUpDown brightness = new NumericUpDown { Minimum = 0, Maximum = 100 };
        readonly CheckBox inclinometer = new CheckBox { Text = "Inclinometer on", AutoSize = true };
        readonly TextBox defaultIP = new TextBox { Width = 240 };
        readonly TextBox defaultMask = new TextBox { Width = 240 };
        readonly TextBox gateway = new TextBox { Width = 240 };
        readonly CheckBox useDHCP = new CheckBox { Text = "DHCP", AutoSize = true };
        /// <summary>
        /// Set by the first Connect, even one whose Open then throws, and never cleared, so
        /// Disconnect and later connects keep the same controller.
        /// </summary>
        HubController hub;

        public MainForm(string[] args)
        {
            this.Text = "ValleRio hub";
            this.Size = new System.Drawing.Size(1100, 720);
            // Each port name becomes an entry; NewConnection marks it serial unless it parses as
            // host:port.
            foreach (var name in SerialPort.GetPortNames())
            {
                this.connections.Items.Add(NewConnection(name));
            }
            // Arguments follow the same rule, so "myhub:23" becomes a network entry and "COM7" a
            // serial one.
            foreach (var arg in args)
            {
                this.connections.Items.Add(NewConnection(arg));
            }
            // The box has already toggled when Click fires, so Checked is the new state sent to
            // the hub; ShowHub then sets it again from the reported AuxPortMode.
            this.inclinometer.Click += (sender, e) => this.Run(() => this.Hub.UseInclinometer(this.inclinometer.Checked), true);

            var commands = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 270, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            // Refresh does nothing itself; its showsHub flag makes Run call ShowHub, which rereads
            // the controller. Add and Disconnect pass false, so no hub is read after them.
            commands.Controls.AddRange(new Control[]
            {
                this.connections, this.address,
                this.NewButton("Add", () => this.connections.Items.Add(NewConnection(this.address.Text)), false),
                this.NewButton("Connect", this.Connect, true),
                this.NewButton("Disconnect", this.Disconnect, false),
                this.NewButton("Refresh", () => { }, true),
                this.serialNumber,
                new Label { Text = "LED brightness", AutoSize = true }, this.brightness,
                this.NewButton("Set", () => this.Hub.SetLedBrightness((int)this.brightness.Value), true),
                this.inclinometer,
                this.NewButton("Factory reset", () => this.Hub.FactoryReset(), true),
                this.NewButton("Reset wired Ethernet", () => { this.Hub.ResetWiredEthernet(); this.Hub.GetHubIPConfiguration(); }, true),
                new Label { Text = "Default IP", AutoSize = true }, this.defaultIP,
                new Label { Text = "Default mask", AutoSize = true }, this.defaultMask,
                new Label { Text = "Gateway", AutoSize = true }, this.gateway,
                this.useDHCP,
                this.NewButton("Save", this.SaveIPSettings, true),
            });

            // Three equal percent columns, one per grid, in the space the left-docked command
            // panel leaves.
            var grids = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3 };
            for (var column = 0; column < 3; column++)
            {
                grids.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
            }
            grids.Controls.AddRange(new Control[] { this.configurationGrid, this.inclinometerGrid, this.ipSettingsGrid });
            // The Fill grids are added before the Left panel because docking lays out the
            // last-added control first; in the other order the grids would extend under the panel.
            this.Controls.Add(grids);
            this.Controls.Add(commands);
        }

        /// <summary>
        /// Every command reaches the controller through this, so a click before the first Connect
        /// fails with this message, which Run then shows.
        /// </summary>
        HubController Hub
        {
            get { return this.hub ?? throw new InvalidOperationException("Connect to a hub first."); }
        }

        /// <summary>
        /// Text of the form host:port, with an integer port, is a network address; anything else
        /// names a serial port.
        /// </summary>
        static Connection NewConnection(string text)
        {
            return new Connection { ConnectionString = text, DisplayName = text, IsSerial = ParseAddress(text) == null };
        }

        /// <summary>
        /// Splits at the last colon: "myhub:23" gives host "myhub" and port 23. "COM3", a colon in
        /// the first position, or non-digits after the colon give null. TryParse accepts a sign, so
        /// "x:-1" also counts as a network address.
        /// </summary>
        static ConnectionDetials ParseAddress(string text)
        {
            var colon = text.LastIndexOf(':');
            int port;
            return colon > 0 && int.TryParse(text.Substring(colon + 1), out port) ? new ConnectionDetials(text.Substring(0, colon), port) : null;
        }

        Button NewButton(string text, Action action, bool showsHub)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (sender, e) => this.Run(action, showsHub);
            return button;
        }

        /// <summary>
        /// Runs one action of the user's, then shows the hub's state; a failure is shown and logged.
        /// </summary>
        void Run(Action action, bool showsHub)
        {
            // ShowHub sits inside the try, so a failed action skips it, and a failure in ShowHub
            // itself is reported in the same way.
            try
            {
                action();
                if (showsHub)
                {
                    this.ShowHub();
                }
            }
            catch (Exception ex)
            {
                this.log.Log(LogLevel.Error, ex.Message);
                MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void Connect()
        {
            // The list holds only Connection items; with nothing selected, this throws for Run to
            // report.
            var connection = this.connections.SelectedItem as Connection ?? throw new InvalidOperationException("Select a connection first.");
            // Null for serial entries and used only on the network branch, where IsSerial being
            // false means this same parse succeeded.
            var details = ParseAddress(connection.ConnectionString);
            ICommunicationChannel channel = connection.IsSerial
                ? (ICommunicationChannel)new SerialCommunicationChannel(new SerialDeviceEndpoint(connection.ConnectionString))
                : new NetworkCommunicationChannel(details.IPAddress, details.PortNumber);
            // The first connect creates the controller with a new id generator; later connects
            // hand the existing controller the new channel.
            if (this.hub == null)
            {
                this.hub = new HubController(channel, new TransactionIdGenerator());
            }
            else
            {
                this.hub.SetCommunicationsChannel(channel);
            }
            // If Open throws, Run reports the error, and the controller has already taken the new
            // channel.
            this.hub.Open();
            this.log.Log(LogLevel.Information, "Connected to " + connection.DisplayName);
        }

        void Disconnect()
        {
            this.Hub.Close();
            this.log.Log(LogLevel.Information, "Disconnected");
        }

        void SaveIPSettings()
        {
            // All four addresses are parsed before the call, so malformed text throws
            // FormatException before any setting is sent.
            this.Hub.ConfigureHubIPSettings(IPAddress.Parse(this.defaultIP.Text), IPAddress.Parse(this.defaultMask.Text), IPAddress.Parse(this.gateway.Text), this.useDHCP.Checked);
            // The configuration is read back before Run calls ShowHub, which shows
            // CachedHubIPSettings.
            this.Hub.GetHubIPConfiguration();
        }

        void ShowHub()
        {
            var configuration = this.Hub.HubConfiguration;
            this.configurationGrid.SelectedObject = configuration;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside 0..100, so an
            // out-of-range brightness from the hub ends ShowHub here, leaving the later grids
            // unchanged, and Run reports it.
            this.brightness.Value = configuration.LedBrightness;
            this.inclinometer.Checked = configuration.AuxPortMode;
            this.inclinometerGrid.SelectedObject = this.Hub.InclinometerData;
            this.ipSettingsGrid.SelectedObject = this.Hub.CachedHubIPSettings;
            this.serialNumber.Text = "Serial number: " + this.Hub.SerialNumber;
        }
    }
}
