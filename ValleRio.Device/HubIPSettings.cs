/*
 * Holds a hub's network settings: addresses, mask, gateway, DNS servers, DHCP flag, NetBIOS name
 * and MAC address. Each property is tagged with its protocol key and has a private setter, so
 * other types can read it but not assign it.
 */
namespace ValleRio.Device
{
    public sealed class HubIPSettings : TimeStampedDataRecord
    {
        [ProtocolKeyName("IP")]
        public string CurrentIP { get; private set; }

        [ProtocolKeyName("Mask")]
        public string CurrentMask { get; private set; }

        [ProtocolKeyName("Gateway")]
        public string CurrentGateway { get; private set; }

        [ProtocolKeyName("PrimaryDNS")]
        public string PrimaryDNS { get; private set; }

        [ProtocolKeyName("SecondaryDNS")]
        public string SecondaryDNS { get; private set; }

        [ProtocolKeyName("DefaultIP")]
        public string CurrentDefaultIP { get; private set; }

        [ProtocolKeyName("DefaultMask")]
        public string CurrentDefaultMask { get; private set; }

        /// <summary>
        /// The only boolean here; every other setting is kept as text.
        /// </summary>
        [ProtocolKeyName("DHCP")]
        public bool CurrentDHCP { get; private set; }

        [ProtocolKeyName("NetBIOS")]
        public string CurrentNetBIOSName { get; private set; }

        [ProtocolKeyName("MAC")]
        public string CurrentMACAddress { get; private set; }

    }
}
