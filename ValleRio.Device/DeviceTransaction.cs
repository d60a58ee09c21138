using System;
using System.Globalization;
using System.Threading;

namespace ValleRio.Device
{
    /// <summary>
    /// One command sent to a device, and the state of its reply.
    /// </summary>
    public class DeviceTransaction : TimeStampedDataRecord
    {
        static readonly TimeSpan AcknowledgmentTimeout = TimeSpan.FromSeconds(1);
        static readonly TimeSpan ResponseTimeout = TimeSpan.FromSeconds(5);

        readonly ManualResetEventSlim acknowledged = new ManualResetEventSlim();
        readonly ManualResetEventSlim completed = new ManualResetEventSlim();
        readonly object payload;

        public DeviceTransaction(int transactionId, string commandVerb, DeviceIdentifier targetDevice, object payload)
        {
            this.TransactionId = transactionId;
            this.CommandVerb = commandVerb;
            this.TargetDevice = targetDevice;
            this.payload = payload;
        }

        public int TransactionId { get; private set; }

        public string CommandVerb { get; private set; }

        public DeviceIdentifier TargetDevice { get; private set; }

        public DeviceResponse Response { get; set; }

        public bool Completed { get { return this.completed.IsSet; } }

        public bool TimedOut { get; private set; }

        public bool IsError { get; private set; }

        public void SetAcknowledged()
        {
            this.acknowledged.Set();
        }

        /// <summary>
        /// An error reply did arrive, so the transaction is acknowledged as well.
        /// </summary>
        public void SetError()
        {
            this.IsError = true;
            this.SetAcknowledged();
        }

        public void SetCompleted()
        {
            this.completed.Set();
        }

        public bool WaitForAcknowledgment()
        {
            if (!this.acknowledged.Wait(AcknowledgmentTimeout))
            {
                this.TimedOut = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// A transaction that timed out has already been dropped, so it fails at once.
        /// </summary>
        public bool WaitForResponse()
        {
            return !this.TimedOut && this.completed.Wait(ResponseTimeout);
        }

        /// <summary>
        /// For example "&lt;H107SETLED50&gt;": device class, device index, two-digit id, verb, payload.
        /// </summary>
        public string GetFramedCommand()
        {
            return string.Format(CultureInfo.InvariantCulture, "<{0}{1}{2:00}{3}{4}>",
                this.TargetDevice.Class, this.TargetDevice.Index, this.TransactionId, this.CommandVerb, this.payload);
        }
    }
}
