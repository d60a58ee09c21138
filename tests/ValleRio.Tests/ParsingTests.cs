/*
 * Feeds lines one at a time to RxParserStateMachine through the Parse helper, which collects every
 * DeviceResponse the parser passes to its callback. It then checks reply framing, the key lookup
 * rules of the string-array extension methods, and PropertyBinder filling a HubInfo from a parsed
 * reply.
 */
using System;
using System.Collections.Generic;
using ValleRio.Device;
using Xunit;

namespace ValleRio.Tests
{
    public class ParsingTests
    {
        static List<DeviceResponse> Parse(params string[] lines)
        {
            var delivered = new List<DeviceResponse>();
            // delivered.Add is the completion callback, so the list holds responses in the order
            // the parser finished them.
            var parser = new RxParserStateMachine(delivered.Add);
            foreach (var line in lines)
            {
                parser.ProcessIncomingLine(line);
            }
            return delivered;
        }

        [Fact]
        public void RepliesWithAndWithoutAnIdReachTheCallbackOnceWithTheirRecords()
        {
            // "noise" comes before any "!" line and yields nothing. "!07" gives id 7, while a bare
            // "!" gives a null TransactionId.
            var delivered = Parse("noise", "!07", "Firmware = 1.2.0", "END", "!", "LEDBrightness = 50", "END");

            Assert.Equal(2, delivered.Count);
            Assert.Equal(7, delivered[0].TransactionId);
            Assert.Equal("1.2.0", delivered[0]["Firmware"]);
            Assert.Null(delivered[1].TransactionId);
            Assert.Equal("50", delivered[1]["LEDBrightness"]);
        }

        [Fact]
        public void ParserDropsUnfinishedRepliesKeepsMalformedLinesRawAndNeedsAnExactEnd()
        {
            // "!02" starts a new reply and drops the unfinished "!01" reply along with its
            // Firmware record. Every line from "!02" onward stays in RawPayload, but only "A = 1"
            // becomes a key. " END" has a leading space, so it does not close the reply.
            var delivered = Parse("!01", "Firmware = 1.0.0", "!02", "garbage", "A = 1", " END", "END");

            var reply = Assert.Single(delivered);
            Assert.Equal(2, reply.TransactionId);
            Assert.False(reply.ContainsKey("Firmware"));
            Assert.Equal(new[] { "!02", "garbage", "A = 1", " END", "END" }, reply.RawPayload);
            Assert.Single(reply);
        }

        [Fact]
        public void ParseCollectionRules()
        {
            // The duplicate key A returns its first value, 1, and "bad line" does not block the
            // lookup. "x = 0" reads as false and "C = 1" as true. "B = 2" is neither, so
            // GetBoolean throws, and a missing key also throws ArgumentException.
            var records = new[] { "bad line", "A = 1", "A = 2", "B = 2", "x = 0" };

            Assert.Equal(1, records.GetInteger("A"));
            Assert.Throws<ArgumentException>(() => records.GetString("Missing"));
            Assert.False(records.GetBoolean("x"));
            Assert.True(new[] { "C = 1" }.GetBoolean("C"));
            Assert.Throws<ArgumentException>(() => records.GetBoolean("B"));
        }

        [Fact]
        public void BinderFillsAHubInfoFromAGetcfgReplyAndLeavesMissingKeysAtTheirDefault()
        {
            // Properties are filled from reply keys such as Firmware, LEDBrightness, HandCtrl and
            // "Aux Mode" (with a space). No key supplies WiredEthernetAddress, so it stays null.
            var reply = Parse("!03", "Firmware = 1.2.0", "LEDBrightness = 42", "HandCtrl = 1", "Aux Mode = 0", "END")[0];

            var info = PropertyBinder.BindProperties<HubInfo>(reply);

            Assert.Equal("1.2.0", info.FirmwareVersion);
            Assert.Equal(42, info.LedBrightness);
            Assert.True(info.HandControlAttached);
            Assert.False(info.AuxPortMode);
            Assert.Null(info.WiredEthernetAddress);
        }
    }
}
