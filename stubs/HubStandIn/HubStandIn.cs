// Stand-in for the hub device. It is no rebuild of the hub: it listens on loopback, reads the
// frames that DeviceTransaction.GetFramedCommand writes, and answers them from a small state that
// the commands change, so that the project's code can run without the hardware.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ValleRio.Stubs
{
    public class HubStandIn
    {
        static readonly Regex Frame = new Regex(@"<(?<class>\w)(?<index>\w)(?<id>\d\d)(?<verb>[A-Z]{6})(?<payload>[^>]*)>");

        readonly string firmware;
        readonly int startBrightness;
        readonly List<TcpClient> clients = new List<TcpClient>();
        TcpListener listener;

        int ledBrightness;
        bool inclinometerOn;
        string ip, mask, gateway, defaultIp, defaultMask;
        bool dhcp;
        string newIp, newMask, newGateway;
        bool newDhcp;

        public HubStandIn(string firmware = "1.2.0", int ledBrightness = 50)
        {
            this.firmware = firmware;
            this.startBrightness = ledBrightness;
            this.Reset();
        }

        public int SerialNumber { get; } = 4711;

        public int XRaw { get; } = 512;

        public static void Main(string[] args)
        {
            var hub = new HubStandIn(args.Length > 1 ? args[1] : "1.2.0");
            Console.WriteLine(hub.Start(int.Parse(args[0], CultureInfo.InvariantCulture)));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts listening on 127.0.0.1 and returns the port (0 takes any free one).
        /// </summary>
        public int Start(int port = 0)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.listener.Start();
            new Thread(this.Accept) { IsBackground = true }.Start();
            return ((IPEndPoint)this.listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            this.listener.Stop();
            lock (this.clients)
            {
                this.clients.ForEach(client => client.Close());
            }
        }

        void Reset()
        {
            this.ledBrightness = this.startBrightness;
            this.inclinometerOn = false;
            this.ip = this.defaultIp = this.newIp = "192.168.0.100";
            this.mask = this.defaultMask = this.newMask = "255.255.255.0";
            this.gateway = this.newGateway = "192.168.0.1";
            this.dhcp = this.newDhcp = false;
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    var client = this.listener.AcceptTcpClient();
                    lock (this.clients)
                    {
                        this.clients.Add(client);
                    }
                    new Thread(() => this.Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
            {
                // Stop ends the listener.
            }
        }

        void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            var buffer = new byte[1024];
            var text = "";
            try
            {
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    text += Encoding.ASCII.GetString(buffer, 0, count);
                    Match frame;
                    while ((frame = Frame.Match(text)).Success)
                    {
                        text = text.Substring(frame.Index + frame.Length);
                        string answer;
                        lock (this)
                        {
                            answer = "!" + frame.Groups["id"].Value + "\n" + this.Answer(frame) + "END\n";
                        }
                        var bytes = Encoding.ASCII.GetBytes(answer);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is ObjectDisposedException)
            {
                // The connection was closed.
            }
        }

        static string Records(params object[] keysAndValues)
        {
            var records = new StringBuilder();
            for (var i = 0; i < keysAndValues.Length; i += 2)
            {
                records.AppendFormat(CultureInfo.InvariantCulture, "{0} = {1}\n", keysAndValues[i], keysAndValues[i + 1]);
            }
            return records.ToString();
        }

        static string Error(int id, string text)
        {
            return Records("ERROR ID", id, "ERROR TEXT", text);
        }

        string Answer(Match frame)
        {
            var verb = frame.Groups["verb"].Value;
            var payload = frame.Groups["payload"].Value;
            if (frame.Groups["class"].Value != "H")
            {
                return Error(1, "No device of class " + frame.Groups["class"].Value);
            }

            int number;
            IPAddress address;
            var isNumber = int.TryParse(payload, NumberStyles.None, CultureInfo.InvariantCulture, out number);
            var isFlag = isNumber && number <= 1;
            var isAddress = IPAddress.TryParse(payload, out address);
            switch (verb)
            {
                case "GETCFG":
                    return Records("Firmware", this.firmware, "LEDBrightness", this.ledBrightness, "HandCtrl", 0,
                        "Aux Mode", this.inclinometerOn ? 1 : 0, "WiredIP", this.ip);
                case "GETINC":
                    return Records("X_Raw", this.XRaw, "Y_Raw", 498, "T_Raw", 301, "Inc_Attached", this.inclinometerOn ? 1 : 0);
                case "GETHIP":
                    return Records("IP", this.ip, "Mask", this.mask, "Gateway", this.gateway, "PrimaryDNS", this.gateway,
                        "SecondaryDNS", "0.0.0.0", "DefaultIP", this.defaultIp, "DefaultMask", this.defaultMask,
                        "DHCP", this.dhcp ? 1 : 0, "NetBIOS", "HUB", "MAC", "02:00:00:00:00:01");
                case "GETSER":
                    return Records("Serial Number", this.SerialNumber);
                case "SETLED" when isNumber && number <= 100:
                    this.ledBrightness = number;
                    return "";
                case "SETINC" when isFlag:
                    this.inclinometerOn = number == 1;
                    return "";
                case "SETSIP" when isAddress:
                    this.newIp = payload;
                    return "";
                case "SETHSM" when isAddress:
                    this.newMask = payload;
                    return "";
                case "SETHSG" when isAddress:
                    this.newGateway = payload;
                    return "";
                case "SETHSD" when isFlag:
                    this.newDhcp = number == 1;
                    return "";
                case "SAVEIP":
                    this.defaultIp = this.newIp;
                    this.defaultMask = this.newMask;
                    this.gateway = this.newGateway;
                    this.dhcp = this.newDhcp;
                    return "";
                case "SIPRST":
                    this.ip = this.defaultIp;
                    this.mask = this.defaultMask;
                    this.dhcp = false;
                    return "";
                case "RESETH":
                    this.Reset();
                    return "";
                default:
                    return Error(2, "Cannot carry out " + verb + " " + payload);
            }
        }
    }
}
