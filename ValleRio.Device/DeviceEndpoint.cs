namespace ValleRio.Device
{
    /// <summary>
    /// How a device is reached.
    /// </summary>
    public abstract class DeviceEndpoint
    {
    }
}
