using NodaTime;

namespace ValleRio.Device
{
    /// <summary>
    /// A record that knows when it was made, so caches can tell when it has gone stale.
    /// </summary>
    public abstract class TimeStampedDataRecord
    {
        public Instant ValidAt { get; } = SystemClock.Instance.GetCurrentInstant();

        public bool IsOlderThan(Duration age)
        {
            return SystemClock.Instance.GetCurrentInstant() - this.ValidAt > age;
        }
    }
}
