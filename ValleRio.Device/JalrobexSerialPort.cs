/*
 * A SerialPort subclass that fixes the line terminator at a single line feed and lets code that
 * depends only on ISerialPort drive the same port. Every interface member reads, writes or calls
 * the matching SerialPort member of this instance, so settings made through the interface and
 * through the class are one and the same state. The class keeps no fields of its own, so the usual
 * SerialPort order still applies: set PortName and the line settings, call Open, then read or
 * write, then Close.
 */
using System.IO;
using System.IO.Ports;
using System.Text;

namespace ValleRio.Device
{
    /// <summary>
    /// Represents the Jalrobex variant of a SerialPort as specified in the HID spec.
    /// </summary>
    public sealed class JalrobexSerialPort : SerialPort, ISerialPort
    {
        /// <summary>
        /// The line terminator is set to a single line feed.
        /// </summary>
        public JalrobexSerialPort()
            :base()
        {
            // ReadLine stops at this line feed and removes it, so a carriage return sent before it
            // stays at the end of the returned string; WriteLine appends only the line feed.
            this.NewLine = "\n";
        }

        /// <summary>
        /// SerialPort.NewLine is not virtual, so this hides it and forwards to it; ReadLine and
        /// WriteLine in the base class use the terminator set here.
        /// </summary>
        public new string NewLine { get { return base.NewLine; } set { base.NewLine = value; } }

        /// <summary>
        /// Each ISerialPort member below is an explicit implementation that forwards straight to
        /// the matching SerialPort member, so the port can be used behind the interface.
        /// </summary>
        Stream ISerialPort.BaseStream { get { return this.BaseStream; } }

        /// <summary>
        /// Setting a value the SerialPort rejects, such as a baud rate of zero, throws from here
        /// just as it would on the class.
        /// </summary>
        int ISerialPort.BaudRate { get { return this.BaudRate; } set { this.BaudRate = value; } }

        bool ISerialPort.BreakState { get { return this.BreakState; } set { this.BreakState = value; } }

        /// <summary>
        /// Both buffer counts are read from the open port, so asking for them before Open throws.
        /// </summary>
        int ISerialPort.BytesToWrite { get { return this.BytesToWrite; } }

        int ISerialPort.BytesToRead { get { return this.BytesToRead; } }

        bool ISerialPort.CDHolding { get { return this.CDHolding; } }

        bool ISerialPort.CtsHolding { get { return this.CtsHolding; } }

        int ISerialPort.DataBits { get { return this.DataBits; } set { this.DataBits = value; } }

        bool ISerialPort.DiscardNull { get { return this.DiscardNull; } set { this.DiscardNull = value; } }

        bool ISerialPort.DsrHolding { get { return this.DsrHolding; } }

        bool ISerialPort.DtrEnable { get { return this.DtrEnable; } set { this.DtrEnable = value; } }

        /// <summary>
        /// The encoding applies to the string and char members such as ReadLine and Write(string);
        /// the byte overloads bypass it.
        /// </summary>
        Encoding ISerialPort.Encoding { get { return this.Encoding; } set { this.Encoding = value; } }

        Handshake ISerialPort.Handshake { get { return this.Handshake; } set { this.Handshake = value; } }

        bool ISerialPort.IsOpen { get { return this.IsOpen; } }

        Parity ISerialPort.Parity { get { return this.Parity; } set { this.Parity = value; } }

        byte ISerialPort.ParityReplace { get { return this.ParityReplace; } set { this.ParityReplace = value; } }

        string ISerialPort.PortName { get { return this.PortName; } set { this.PortName = value; } }

        int ISerialPort.ReadBufferSize { get { return this.ReadBufferSize; } set { this.ReadBufferSize = value; } }

        /// <summary>
        /// Timeouts are in milliseconds and govern the blocking Read, ReadLine and ReadTo calls
        /// below, which throw TimeoutException when they expire.
        /// </summary>
        int ISerialPort.ReadTimeout { get { return this.ReadTimeout; } set { this.ReadTimeout = value; } }

        /// <summary>
        /// This is the number of bytes that must arrive before DataReceived is raised.
        /// </summary>
        int ISerialPort.ReceivedBytesThreshold { get { return this.ReceivedBytesThreshold; } set { this.ReceivedBytesThreshold = value; } }

        bool ISerialPort.RtsEnable { get { return this.RtsEnable; } set { this.RtsEnable = value; } }

        StopBits ISerialPort.StopBits { get { return this.StopBits; } set { this.StopBits = value; } }

        int ISerialPort.WriteBufferSize { get { return this.WriteBufferSize; } set { this.WriteBufferSize = value; } }

        int ISerialPort.WriteTimeout { get { return this.WriteTimeout; } set { this.WriteTimeout = value; } }

        System.ComponentModel.IContainer ISerialPort.Container { get { return this.Container; } }

        void ISerialPort.Close() { this.Close(); }

        void ISerialPort.DiscardInBuffer() { this.DiscardInBuffer(); }

        void ISerialPort.DiscardOutBuffer() { this.DiscardOutBuffer(); }

        /// <summary>
        /// Events are forwarded by attaching subscribers to the base event, so the sender they see
        /// is the SerialPort itself.
        /// </summary>
        event SerialErrorReceivedEventHandler ISerialPort.ErrorReceived
        {
            add
            {
                this.ErrorReceived += value;
            }
            remove
            {
                this.ErrorReceived -= value;
            }
        }

        event SerialPinChangedEventHandler ISerialPort.PinChanged
        {
            add
            {
                this.PinChanged += value;
            }
            remove
            {
                this.PinChanged -= value;
            }
        }

        /// <summary>
        /// SerialPort raises DataReceived on a worker thread, so subscribers added here run off the
        /// caller's thread.
        /// </summary>
        event SerialDataReceivedEventHandler ISerialPort.DataReceived
        {
            add
            {
                this.DataReceived += value;
            }
            remove
            {
                this.DataReceived -= value;
            }
        }

        void ISerialPort.Open() { this.Open(); }

        int ISerialPort.Read(byte[] buffer, int offset, int count) { return this.Read(buffer, offset, count); }

        int ISerialPort.ReadChar() { return this.ReadChar(); }

        int ISerialPort.Read(char[] buffer, int offset, int count) { return this.Read(buffer, offset, count); }

        /// <summary>
        /// The byte comes back widened to int; on timeout the call throws rather than returning a
        /// marker value.
        /// </summary>
        int ISerialPort.ReadByte() { return this.ReadByte(); }

        string ISerialPort.ReadExisting() { return this.ReadExisting(); }

        string ISerialPort.ReadLine() { return this.ReadLine(); }

        string ISerialPort.ReadTo(string value) { return this.ReadTo(value); }

        /// <summary>
        /// Write(string) sends no terminator; WriteLine below adds the line feed set in the
        /// constructor.
        /// </summary>
        void ISerialPort.Write(string text) { this.Write(text); }

        void ISerialPort.Write(char[] buffer, int offset, int count) { this.Write(buffer, offset, count); }

        void ISerialPort.Write(byte[] buffer, int offset, int count) { this.Write(buffer, offset, count); }

        void ISerialPort.WriteLine(string text) { this.WriteLine(text); }
    }
}
