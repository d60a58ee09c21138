/*
 * Checks that NetworkCommunicationChannel, pointed at a local TcpListener, rebuilds
 * newline-terminated lines from fragments split across separate socket writes, raises them through
 * DataReceived in order, and writes a command to the socket as the exact bytes given.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ValleRio.Device;
using Xunit;

namespace ValleRio.Tests
{
    public class ChannelTests
    {
        [Fact]
        public void NetworkChannelJoinsSplitLinesAndSendsCommands()
        {
            // Port 0 lets the operating system choose a free port, which is read back from
            // LocalEndpoint for the channel.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var lines = new BlockingCollection<string>();
            using (var channel = new NetworkCommunicationChannel("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port))
            {
                // Lines go into a BlockingCollection so the checks below can wait up to two
                // seconds for each one, because they may arrive after the writes return; a null
                // ReceivedData adds nothing.
                channel.DataReceived += (sender, e) => { foreach (var line in e.ReceivedData ?? new string[0]) lines.Add(line); };
                channel.Open();
                using (var hub = listener.AcceptTcpClient())
                {
                    var stream = hub.GetStream();
                    // The pieces cut "!01" and "END" mid-token and put two newlines in one write,
                    // with 50 ms pauses between writes, so joining a line has to span several
                    // reads.
                    foreach (var piece in new[] { "!0", "1\nFirmware = 1.2.0\nE", "ND\n" })
                    {
                        var bytes = Encoding.ASCII.GetBytes(piece);
                        stream.Write(bytes, 0, bytes.Length);
                        Thread.Sleep(50);
                    }
                    channel.Send("<H100GETCFG>");
                    var received = new byte[12];
                    // Read can return fewer bytes than asked, so the loop keeps reading until all
                    // 12 bytes of the command are in.
                    for (var read = 0; read < received.Length;)
                    {
                        read += stream.Read(received, read, received.Length - read);
                    }

                    Assert.Equal("<H100GETCFG>", Encoding.ASCII.GetString(received));
                    foreach (var expected in new[] { "!01", "Firmware = 1.2.0", "END" })
                    {
                        Assert.True(lines.TryTake(out var line, 2000));
                        Assert.Equal(expected, line);
                    }
                    Assert.True(channel.IsOpen);
                }
            }
            listener.Stop();
        }
    }
}
