using System;

namespace ValleRio.Device
{
    public class TransactionCompletedEventArgs : EventArgs
    {
        public TransactionCompletedEventArgs(DeviceTransaction transaction)
        {
            this.Transaction = transaction;
        }

        public DeviceTransaction Transaction { get; private set; }

        /// <summary>
        /// Set by a subscriber that has dealt with the reply; later subscribers are not called.
        /// </summary>
        public bool Handled { get; set; }
    }
}
