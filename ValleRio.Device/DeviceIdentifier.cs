/*
 * Value-type key pairing a device class with an index; equality and hashing both use the two
 * strings, so equal identifiers hash alike and can serve as dictionary keys.
 */
namespace ValleRio.Device
{
    public struct DeviceIdentifier : System.IEquatable<DeviceIdentifier>
    {
         public DeviceIdentifier(string deviceClass, string deviceIndex) : this()
        {
            // Only Class is checked, so Index may be null or empty; a default struct skips this
            // constructor and has a null Class.
            if (string.IsNullOrEmpty(deviceClass))
            {
                throw new System.ArgumentException("Device Class must be specified", nameof(deviceClass));
            }

            Class = deviceClass;
            Index = deviceIndex;
        }

        public string Class { get; private set; }

        public string Index { get; private set; }

        public override string ToString()
        {
            return $"Class: {Class}, Index: {Index}";
        }

        public bool Equals(DeviceIdentifier other)
        {
            // Case-sensitive ordinal comparison of both strings, where two nulls count as equal.
            return string.Equals(Class, other.Class) && Index == other.Index;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is DeviceIdentifier && Equals((DeviceIdentifier)obj);
        }

        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            unchecked
            {
                // Null parts hash as 0; unchecked lets the multiply by 397 wrap instead of
                // throwing on overflow.
                return ((Class?.GetHashCode() ?? 0) * 397) ^ (Index?.GetHashCode() ?? 0);
            }
        }

        public static bool operator ==(DeviceIdentifier left, DeviceIdentifier right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DeviceIdentifier left, DeviceIdentifier right)
        {
            return !left.Equals(right);
        }
    }
}
