/*
 * Drives HubController end to end over a NetworkCommunicationChannel to a HubStandIn listening on
 * loopback. The constructor gives each test a fresh HubStandIn and an opened controller, and
 * Dispose closes the controller and then stops the HubStandIn. The checks cover configuration
 * reads and writes, inclinometer data, IP settings, the firmware gate on the serial number,
 * factory reset, and error replies. They also cover the retry count when the peer is silent and
 * the move to another hub through SwitchTo, which closes the controller, replaces its channel and
 * reopens it in that order.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ValleRio.Device;
using ValleRio.Stubs;
using Xunit;

namespace ValleRio.Tests
{
    public class HubControllerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own HubStandIn on the
        /// port that Start returns.
        /// </summary>
        readonly HubStandIn hub = new HubStandIn();
        readonly HubController controller;

        public HubControllerTests()
        {
            this.controller = new HubController(new NetworkCommunicationChannel("127.0.0.1", this.hub.Start()), new TransactionIdGenerator());
            this.controller.Open();
        }

        public void Dispose()
        {
            // Teardown runs in the reverse order of setup: the controller's connection ends before
            // its server goes away.
            this.controller.Close();
            this.hub.Stop();
        }

        [Fact]
        public void ConfigurationAndLedBrightness()
        {
            // The default HubStandIn reports firmware 1.2.0 and an LED brightness of 50.
            Assert.Equal("1.2.0", this.controller.HubConfiguration.FirmwareVersion);
            Assert.Equal(50, this.controller.HubConfiguration.LedBrightness);

            this.controller.SetLedBrightness(42);
            Assert.Equal(42, this.controller.HubConfiguration.LedBrightness);

            // The cached object is kept so that Assert.Same can show that the rejected value 101
            // raised ArgumentException without replacing the configuration.
            var cached = this.controller.HubConfiguration;
            Assert.Throws<ArgumentException>(() => this.controller.SetLedBrightness(101));
            Assert.Same(cached, this.controller.HubConfiguration);
        }

        [Fact]
        public void InclinometerReadingsAndSwitch()
        {
            Assert.Equal(this.hub.XRaw, this.controller.InclinometerData.X_Raw);
            Assert.False(this.controller.InclinometerData.Inc_Attached);

            this.controller.UseInclinometer(true);
            // The 300 ms pause gives time to pass before AuxPortMode and Inc_Attached are read
            // back as true.
            Thread.Sleep(300);

            Assert.True(this.controller.HubConfiguration.AuxPortMode);
            Assert.True(this.controller.InclinometerData.Inc_Attached);
        }

        [Fact]
        public void NetworkSettingsAreSavedThenTakenByTheWiredPort()
        {
            // The saved values show up in the CurrentDefault fields. CurrentIP and CurrentMask are
            // checked only after ResetWiredEthernet and a fresh GetHubIPConfiguration.
            this.controller.ConfigureHubIPSettings(IPAddress.Parse("10.1.2.3"), IPAddress.Parse("255.255.0.0"), IPAddress.Parse("10.1.0.1"), true);
            var saved = this.controller.CachedHubIPSettings;
            Assert.Equal("10.1.2.3", saved.CurrentDefaultIP);
            Assert.Equal("255.255.0.0", saved.CurrentDefaultMask);
            Assert.True(saved.CurrentDHCP);

            this.controller.ResetWiredEthernet();
            this.controller.GetHubIPConfiguration();

            Assert.Equal("10.1.2.3", this.controller.CachedHubIPSettings.CurrentIP);
            Assert.Equal("255.255.0.0", this.controller.CachedHubIPSettings.CurrentMask);
        }

        [Fact]
        public void SerialNumberNeedsFirmwareOneOrLater()
        {
            // The serial number is read both before and after HubConfiguration, which shows that
            // either order works with firmware 1.2.0.
            Assert.Equal(this.hub.SerialNumber, this.controller.SerialNumber);
            Assert.Equal("1.2.0", this.controller.HubConfiguration.FirmwareVersion);
            Assert.Equal(this.hub.SerialNumber, this.controller.SerialNumber);

            // A hub that reports firmware 0.9.0 is reached through SwitchTo, and its serial number
            // comes back as 0.
            var oldHub = new HubStandIn("0.9.0");
            this.SwitchTo(oldHub);
            Assert.Equal("0.9.0", this.controller.HubConfiguration.FirmwareVersion);
            Assert.Equal(0, this.controller.SerialNumber);
            oldHub.Stop();
        }

        [Fact]
        public void FactoryResetRestoresTheStartingBrightness()
        {
            this.controller.SetLedBrightness(42);
            this.controller.FactoryReset();

            Assert.Equal(50, this.controller.HubConfiguration.LedBrightness);
        }

        [Fact]
        public void ErrorRepliesThrowForTheHubAndReachSubscribersForOtherDevices()
        {
            // An error reply to a command sent to the hub itself (H1) is raised as
            // InvalidOperationException with the message "Cannot carry out NOSUCH".
            var error = Assert.Throws<InvalidOperationException>(() => this.controller.SendAndWaitForResponse(new DeviceIdentifier("H", "1"), "NOSUCH"));
            Assert.Equal("Cannot carry out NOSUCH", error.Message);

            DeviceTransaction seen = null;
            // For another device (F1) the error reply is not thrown. It reaches
            // TransactionCompleted, where the handler records it and sets Handled. WaitForResponse
            // still returns true, and IsError is set on the same transaction object.
            this.controller.TransactionCompleted += (sender, e) => { seen = e.Transaction; e.Handled = true; };
            var sent = this.controller.SendAsync(new DeviceIdentifier("F", "1"), "GETPOS");
            Assert.True(sent.WaitForResponse());
            Assert.Same(sent, seen);
            Assert.True(seen.IsError);
        }

        [Fact]
        public void UnansweredCommandIsSentFourTimesThenTimesOut()
        {
            // This listener never accepts before the timeout and never answers. The TCP stack
            // still queues the connection, so the controller's writes wait in the socket until
            // AcceptTcpClient below.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            var controller = new HubController(new NetworkCommunicationChannel("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port), new TransactionIdGenerator());
            controller.Open();

            Assert.Throws<TimeoutException>(() => controller.GetConfiguration());

            using (var connection = silent.AcceptTcpClient())
            {
                // 48 bytes is exactly four copies of the 12-byte <H100GETCFG>, all with
                // transaction id 00, so the retries reuse one id. Available being 0 shows there
                // was no fifth send.
                var received = new byte[48];
                for (var read = 0; read < received.Length;)
                {
                    read += connection.GetStream().Read(received, read, received.Length - read);
                }
                Assert.Equal("<H100GETCFG><H100GETCFG><H100GETCFG><H100GETCFG>", Encoding.ASCII.GetString(received));
                Assert.Equal(0, connection.Available);
            }
            controller.Close();
            silent.Stop();
        }

        [Fact]
        public void ChangingHubsReadsTheSecondHub()
        {
            // The second hub starts at brightness 70, so a read after SwitchTo can be told apart
            // from the first hub's 50.
            var second = new HubStandIn(ledBrightness: 70);
            Assert.Equal(50, this.controller.HubConfiguration.LedBrightness);

            this.SwitchTo(second);

            Assert.Equal(70, this.controller.HubConfiguration.LedBrightness);
            second.Stop();
        }

        /// <summary>
        /// The old HubStandIn is left running here and is stopped later in Dispose.
        /// </summary>
        void SwitchTo(HubStandIn other)
        {
            this.controller.Close();
            this.controller.SetCommunicationsChannel(new NetworkCommunicationChannel("127.0.0.1", other.Start()));
            this.controller.Open();
        }
    }
}
