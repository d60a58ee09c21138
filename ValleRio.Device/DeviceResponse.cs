using System.Collections.Generic;

namespace ValleRio.Device
{
    /// <summary>
    /// One reply from the device: its parsed records by key, and every line it was made from.
    /// </summary>
    public class DeviceResponse : Dictionary<string, string>
    {
        public DeviceResponse(int? transactionId)
        {
            this.TransactionId = transactionId;
            this.RawPayload = new List<string>();
        }

        public int? TransactionId { get; private set; }

        /// <summary>
        /// Every line of the reply, the header and END included.
        /// </summary>
        public List<string> RawPayload { get; private set; }
    }
}
