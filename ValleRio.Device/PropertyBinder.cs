/*
 * Builds a new T and fills each property marked with ProtocolKeyNameAttribute from the reply's raw
 * lines. The property's type selects the getter: int, bool and double have typed getters, and any
 * other type gets the string.
 */
using System;
using System.Reflection;

namespace ValleRio.Device
{
    /// <summary>
    /// Fills a record's [ProtocolKeyName] properties from the records of a reply.
    /// </summary>
    public static class PropertyBinder
    {
        public static T BindProperties<T>(DeviceResponse response) where T : new()
        {
            var result = new T();
            foreach (var property in typeof(T).GetProperties())
            {
                var key = property.GetCustomAttribute<ProtocolKeyNameAttribute>()?.Name;
                if (key == null)
                {
                    continue;
                }

                try
                {
                    // SetValue also throws ArgumentException when the value does not fit the
                    // property type. For example, a long property receives a string from GetValue,
                    // fails here and silently stays 0, just like a missing key.
                    property.SetValue(result, GetValue(response, property.PropertyType, key));
                }
                catch (ArgumentException)
                {
                    // A key that the reply lacks leaves the property at its default.
                }
            }
            return result;
        }

        static object GetValue(DeviceResponse response, Type type, string key)
        {
            if (type == typeof(int))
            {
                return response.RawPayload.GetInteger(key);
            }
            if (type == typeof(bool))
            {
                return response.RawPayload.GetBoolean(key);
            }
            if (type == typeof(double))
            {
                return response.RawPayload.GetDouble(key);
            }
            // Every other property type, string and enums included, receives the text as it
            // stands.
            return response.RawPayload.GetString(key);
        }
    }
}
