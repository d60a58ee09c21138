using System;
using System.Collections.Generic;

namespace ValleRio.Device
{
    public class DataReceivedEventArgs : EventArgs
    {
        public DataReceivedEventArgs(IEnumerable<string> receivedData)
        {
            this.ReceivedData = receivedData;
        }

        /// <summary>
        /// The complete lines received; null when the text held only line terminators.
        /// </summary>
        public IEnumerable<string> ReceivedData { get; private set; }
    }
}
