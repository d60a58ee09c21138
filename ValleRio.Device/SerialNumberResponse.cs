/*
 * Holds an integer serial number tagged with the protocol key "Serial Number".
 */
namespace ValleRio.Device
{
    public sealed class SerialNumberResponse : TimeStampedDataRecord
    {
        [ProtocolKeyName("Serial Number")]
        public int SerialNumber { get; private set; }
    }
}
