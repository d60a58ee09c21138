namespace ValleRio.Device
{
    /// <summary>
    /// Hands out 0..99 in turn, since a reply header carries exactly two digits.
    /// </summary>
    public class TransactionIdGenerator : ITransactionIdGenerator
    {
        readonly object sync = new object();
        int lastId = -1;

        public int GetNextTransactionId()
        {
            lock (sync)
            {
                lastId = (lastId + 1) % 100;
                return lastId;
            }
        }
    }
}
