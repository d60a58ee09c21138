/*
 * Mirrors the member signatures of System.IO.Ports.SerialPort, so code can hold a port through
 * this interface rather than the concrete class. SerialCommunicationChannel sets PortName,
 * BaudRate, Parity, DataBits and StopBits before Open. It then does all reading and writing
 * through BaseStream, and calls Close or Dispose when the channel shuts.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace ValleRio.Device
{
    /// <summary>
    /// The members of a SerialPort that JalrobexSerialPort exposes, so a port can be used behind
    /// an interface.
    /// </summary>
    public interface ISerialPort : IDisposable
    {
        /// <summary>
        /// SerialPort throws InvalidOperationException for BaseStream while the port is closed, so
        /// the channel reads this only after Open has returned.
        /// </summary>
        Stream BaseStream { get; }
        int BaudRate { get; set; }
        bool BreakState { get; set; }
        int BytesToWrite { get; }
        int BytesToRead { get; }
        bool CDHolding { get; }
        bool CtsHolding { get; }
        int DataBits { get; set; }
        bool DiscardNull { get; set; }
        bool DsrHolding { get; }
        bool DtrEnable { get; set; }
        Encoding Encoding { get; set; }
        Handshake Handshake { get; set; }
        bool IsOpen { get; }
        Parity Parity { get; set; }
        byte ParityReplace { get; set; }
        string PortName { get; set; }
        int ReadBufferSize { get; set; }
        int ReadTimeout { get; set; }
        int ReceivedBytesThreshold { get; set; }
        bool RtsEnable { get; set; }
        StopBits StopBits { get; set; }
        int WriteBufferSize { get; set; }
        int WriteTimeout { get; set; }
        /// <summary>
        /// Container comes from Component, not from the port API; SerialPort derives from
        /// Component, which is why it appears here.
        /// </summary>
        System.ComponentModel.IContainer Container { get; }

        /// <summary>
        /// The channels subscribe to none of these events; incoming bytes reach them through
        /// BaseStream on their own reader thread.
        /// </summary>
        event SerialErrorReceivedEventHandler ErrorReceived;
        event SerialPinChangedEventHandler PinChanged;
        event SerialDataReceivedEventHandler DataReceived;

        void Close();
        void DiscardInBuffer();
        void DiscardOutBuffer();
        void Open();
        int Read(byte[] buffer, int offset, int count);
        int ReadChar();
        int Read(char[] buffer, int offset, int count);
        int ReadByte();
        string ReadExisting();
        string ReadLine();
        string ReadTo(string value);
        void Write(string text);
        void Write(char[] buffer, int offset, int count);
        void Write(byte[] buffer, int offset, int count);
        void WriteLine(string text);
    }
}
