/*
 * Holds raw inclinometer X, Y and T readings as integers and an attached flag, each tagged with
 * its protocol key.
 */
namespace ValleRio.Device
{
    public sealed class InclinometerInfo : TimeStampedDataRecord
    {
        [ProtocolKeyName("X_Raw")]
        public int X_Raw { get; private set; }

        [ProtocolKeyName("Y_Raw")]
        public int Y_Raw { get; private set; }

        [ProtocolKeyName("T_Raw")]
        public int T_Raw { get; private set; }

        [ProtocolKeyName("Inc_Attached")]
        public bool Inc_Attached { get; private set; }
    }
}
