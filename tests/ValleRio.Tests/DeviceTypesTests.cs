/*
 * Exercises small device types in isolation. It checks the framed text of a DeviceTransaction and
 * the wrap-around of TransactionIdGenerator. It also checks the equality and validation rules of
 * DeviceIdentifier and the summary string of SerialDeviceEndpoint. The message and serialised
 * bounds of PositionOutOfRangeException are covered, and so is the level filter of
 * EventLogWrapper, observed through a Trace listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using ASCOM.Common.Interfaces;
using ValleRio.Device;
using ValleRio.Windows;
using Xunit;

namespace ValleRio.Tests
{
    public class DeviceTypesTests
    {
        [Fact]
        public void FramedCommandCarriesDeviceIdVerbAndPayload()
        {
            // The frame is "<", class H, index 1, the id 7 as two digits "07", the verb, the
            // payload 50 and ">", which gives <H107SETLED50>.
            var transaction = new DeviceTransaction(7, "SETLED", new DeviceIdentifier("H", "1"), 50);

            Assert.Equal("<H107SETLED50>", transaction.GetFramedCommand());
        }

        [Fact]
        public void TransactionIdsWrapFrom99To0()
        {
            var generator = new TransactionIdGenerator();
            // The 99 calls use up ids 0 to 98, so the hundredth call returns 99 and the next one
            // wraps to 0.
            for (var i = 0; i < 99; i++)
            {
                generator.GetNextTransactionId();
            }

            Assert.Equal(99, generator.GetNextTransactionId());
            Assert.Equal(0, generator.GetNextTransactionId());
        }

        [Fact]
        public void DeviceIdentifierComparesClassAndIndexAndNeedsAClass()
        {
            Assert.Equal(new DeviceIdentifier("H", "1"), new DeviceIdentifier("H", "1"));
            // Class comparison is case-sensitive, so "H" and "h" are different identifiers.
            Assert.NotEqual(new DeviceIdentifier("H", "1"), new DeviceIdentifier("h", "1"));
            Assert.Throws<ArgumentException>(() => new DeviceIdentifier("", "1"));
        }

        [Fact]
        public void SerialEndpointSummarisesItsSettings()
        {
            // Only the port name is given, so the summary shows the defaults: 115200 baud, no
            // parity, 8 data bits and one stop bit.
            Assert.Equal("COM3:115200,None,8,One", new SerialDeviceEndpoint("COM3").ToString());
        }

        [Fact]
        public void PositionOutOfRangeNamesTheRangeAndSerialisesItsBounds()
        {
            var exception = new PositionOutOfRangeException("position", 12, 10, 2);
            // The SerializationInfo captures what GetObjectData writes, so the bounds can be read
            // back under the names MaxValue and MinValue. The arguments are the value 12, the
            // maximum 10 and the minimum 2, as the message check shows.
            var info = new SerializationInfo(typeof(PositionOutOfRangeException), new FormatterConverter());

            exception.GetObjectData(info, new StreamingContext());

            Assert.Contains("[12] is outside the allowable range of [2] to [10]", exception.Message);
            Assert.Equal(10, info.GetInt32("MaxValue"));
            Assert.Equal(2, info.GetInt32("MinValue"));
        }

        [Fact]
        public void EventLogWrapperPassesWarningsAndDropsDebugAtTheDefaultThreshold()
        {
            // Trace.Listeners is static and shared, so the capturing listener is removed in
            // finally even when logging throws.
            var written = new StringWriter();
            var listener = new TextWriterTraceListener(written);
            Trace.Listeners.Add(listener);
            try
            {
                var logger = new EventLogWrapper();
                logger.Log(LogLevel.Warning, "warning-passes");
                logger.Log(LogLevel.Debug, "debug-dropped");
                // Flush pushes buffered text into the StringWriter before it is inspected.
                listener.Flush();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            Assert.Contains("warning-passes", written.ToString());
            Assert.DoesNotContain("debug-dropped", written.ToString());
        }
    }
}
