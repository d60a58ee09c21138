using System;
using System.IO;
using System.Text;
using System.Threading;

namespace ValleRio.Device
{
    /// <summary>
    /// The part the serial and network channels share: commands are written to the transport's
    /// stream as ASCII, and a background reader hands on each batch of complete lines.
    /// </summary>
    public abstract class StreamCommunicationChannel : ICommunicationChannel
    {
        static readonly string[] LineTerminators = { "\n", "\r" };

        Stream stream;

        public abstract bool IsOpen { get; }

        public event EventHandler<DataReceivedEventArgs> DataReceived;

        /// <summary>
        /// Opens the transport and returns the stream to read and write.
        /// </summary>
        protected abstract Stream OpenStream();

        public abstract void Close();

        public virtual void Dispose()
        {
            this.Close();
        }

        public void Open()
        {
            this.stream = this.OpenStream();
            var source = this.stream;
            new Thread(() => this.ReadLines(source)) { IsBackground = true }.Start();
        }

        public void Send(string command)
        {
            var bytes = Encoding.ASCII.GetBytes(command);
            this.stream.Write(bytes, 0, bytes.Length);
        }

        void ReadLines(Stream source)
        {
            var buffer = new byte[1024];
            var unfinished = "";
            try
            {
                int count;
                while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    var text = unfinished + Encoding.ASCII.GetString(buffer, 0, count);
                    // The text after the last terminator waits for the rest of its line.
                    var end = text.LastIndexOfAny(new[] { '\n', '\r' });
                    unfinished = text.Substring(end + 1);
                    if (end >= 0)
                    {
                        this.DataReceived?.Invoke(this, new DataReceivedEventArgs(text.Substring(0, end).ToCollectionOfLines(LineTerminators)));
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                // Close ends the read.
            }
        }
    }
}
