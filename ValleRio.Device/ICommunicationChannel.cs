using System;

namespace ValleRio.Device
{
    /// <summary>
    /// A transport to the hub: commands go out through Send, and received lines come back through
    /// DataReceived.
    /// </summary>
    public interface ICommunicationChannel : IDisposable
    {
        bool IsOpen { get; }

        event EventHandler<DataReceivedEventArgs> DataReceived;

        void Open();

        void Close();

        void Send(string command);
    }
}
