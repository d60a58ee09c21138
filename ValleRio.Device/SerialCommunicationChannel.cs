using System.IO;

namespace ValleRio.Device
{
    /// <summary>
    /// Talks to a hub on a serial port.
    /// </summary>
    public class SerialCommunicationChannel : StreamCommunicationChannel
    {
        readonly ISerialPort port;

        public SerialCommunicationChannel(SerialDeviceEndpoint endpoint)
        {
            this.port = new JalrobexSerialPort();
            this.port.PortName = endpoint.PortName;
            this.port.BaudRate = endpoint.BaudRate;
            this.port.Parity = endpoint.Parity;
            this.port.DataBits = endpoint.DataBits;
            this.port.StopBits = endpoint.StopBits;
        }

        public override bool IsOpen { get { return this.port.IsOpen; } }

        /// <summary>
        /// The port's BaseStream is read, since Mono never raises SerialPort.DataReceived.
        /// </summary>
        protected override Stream OpenStream()
        {
            this.port.Open();
            return this.port.BaseStream;
        }

        public override void Close()
        {
            this.port.Close();
        }

        public override void Dispose()
        {
            this.port.Dispose();
        }
    }
}
