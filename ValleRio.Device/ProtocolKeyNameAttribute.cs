using System;

namespace ValleRio.Device
{
    /// <summary>
    /// Names the protocol key that a property is bound from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ProtocolKeyNameAttribute : Attribute
    {
        public ProtocolKeyNameAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }
}
