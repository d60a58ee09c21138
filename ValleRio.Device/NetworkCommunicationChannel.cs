/*
 * Gives StreamCommunicationChannel a TCP transport. The base Open calls OpenStream, which connects
 * a new TcpClient and returns its network stream for the reader thread and Send. Close closes that
 * client.
 */
using System.IO;
using System.Net.Sockets;

namespace ValleRio.Device
{
    /// <summary>
    /// Talks to a hub over a TCP connection.
    /// </summary>
    public class NetworkCommunicationChannel : StreamCommunicationChannel
    {
        readonly string host;
        readonly int port;
        TcpClient client;

        public NetworkCommunicationChannel(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        /// <summary>
        /// Socket.Connected reflects the state at the socket's last operation, so a peer that has
        /// gone away can still read as open until the next read or write fails.
        /// </summary>
        public override bool IsOpen { get { return this.client?.Client?.Connected ?? false; } }

        protected override Stream OpenStream()
        {
            this.client = new TcpClient();
            this.client.Connect(this.host, this.port);
            return this.client.GetStream();
        }

        public override void Close()
        {
            this.client?.Close();
        }
    }
}
