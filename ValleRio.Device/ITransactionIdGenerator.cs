/*
 * Supplies the id that DeviceTransaction prints as two digits in its frame.
 */
namespace ValleRio.Device
{
    public interface ITransactionIdGenerator
    {
        int GetNextTransactionId();
    }
}
