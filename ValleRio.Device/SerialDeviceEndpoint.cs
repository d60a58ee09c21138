using System.IO.Ports;

namespace ValleRio.Device
{
    /// <summary>
    /// This type represents how you would contact a device that is actually
    /// connected via serial port. It contains the necessary details required to establish
    /// a communication channel, as well as a printable string that summarizes what
    /// kind of communication channel it is.
    /// </summary>
    public class SerialDeviceEndpoint : DeviceEndpoint
    {
        /// <summary>
        /// The defaults give 115200 baud, 8 data bits, no parity and one stop bit.
        /// </summary>
        public SerialDeviceEndpoint(
            string portName,
            int baudRate = 115200,
            Parity parity = Parity.None,
            int dataBits = 8,
            StopBits stopBits = StopBits.One)
        {
            this.PortName = portName;
            this.BaudRate = baudRate;
            this.Parity = parity;
            this.DataBits = dataBits;
            this.StopBits = stopBits;
        }

        public string PortName { get; private set; }

        public int BaudRate { get; private set; }

        public Parity Parity { get; private set; }

        public int DataBits { get; private set; }

        public StopBits StopBits { get; private set; }

        /// <summary>
        /// For example, "COM3:115200,None,8,One".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:{1},{2},{3},{4}", this.PortName, this.BaudRate, this.Parity, this.DataBits, this.StopBits);
        }
    }
}
