/*
 * Records hub status values, each tagged with its protocol key.
 */
namespace ValleRio.Device
{
    public sealed class HubInfo : TimeStampedDataRecord
    {
        [ProtocolKeyName("Firmware")]
        public string FirmwareVersion { get; private set; }

        [ProtocolKeyName("LEDBrightness")]
        public int LedBrightness { get; private set; }

        [ProtocolKeyName("HandCtrl")]
        public bool HandControlAttached { get; private set; }

        /// <summary>
        /// Unlike the other setters, this one is internal, so code in this assembly can change it.
        /// </summary>
        [ProtocolKeyName("Aux Mode")]
        public bool AuxPortMode { get; internal set; }

        [ProtocolKeyName("WiredIP")]
        public string WiredEthernetAddress { get; private set; }
    }
}
