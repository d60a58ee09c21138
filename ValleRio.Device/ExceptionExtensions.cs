using System;

namespace ValleRio.Device
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Records the transaction in the exception's Data and returns the same exception.
        /// </summary>
        public static TException AddTransactionDetails<TException>(this TException exception, DeviceTransaction transaction)
            where TException : Exception
        {
            exception.Data["TransactionId"] = transaction.TransactionId;
            exception.Data["CommandVerb"] = transaction.CommandVerb;
            exception.Data["TargetDevice"] = transaction.TargetDevice.ToString();
            exception.Data["FramedCommand"] = transaction.GetFramedCommand();
            return exception;
        }
    }
}
