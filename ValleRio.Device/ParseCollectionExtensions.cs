using System.Collections.Generic;
using System.Globalization;

namespace ValleRio.Device
{
    /// <summary>
    /// Helper methods that apply to collections of parsed text "kvp" data.
    /// </summary>
    public static class ParseCollectionExtensions
    {

        /// <summary>
        /// Gets the data from a collection of raw text responses that matches the specified key.
        /// </summary>
        /// <returns>The matching value or throws an exception.</returns>
        /// <param name="rawData">Raw data. - A collection of text, each line should contain a single record. Lines should be ordered by key</param>
        public static string GetString<TCollection>(this TCollection rawData, string key) 
            where TCollection : IEnumerable<string>
        {
            // Records are searched in order and the first key that matches wins, so a duplicate
            // key later on is ignored.
            foreach (var record in rawData)
            {
                // Malformed lines are skipped, so one bad record does not stop the search.
                try
                {
                    var kvpair = CreateKeyValuePair(record);
                    if (kvpair.Key == key)
                    {
                        return kvpair.Value;
                    }
                }
                catch
                {
                    // Malformed records are skipped leniently.
                }

            }
            // A missing key throws rather than returning null; callers must expect
            // ArgumentException.
            throw new System.ArgumentException("Unable to obtain a value for key [" + key + "]");
        }

        /// <summary>
        /// Gets the integer.
        /// </summary>
        /// <returns>The integer.</returns>
        /// <param name="rawData">Raw data.</param>
        /// <param name="key">The key.</param>
        public static int GetInteger<TCollection>(this TCollection rawData, string key)
            where TCollection : IEnumerable<string>
        {
            var rawValue = rawData.GetString(key);
            // Invariant culture means "1,5" or a decimal point fails to parse whatever the
            // machine's locale.
            return int.Parse(rawValue, NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Gets a boolean value
        /// </summary>
        /// <returns>The boolean.</returns>
        /// <param name="rawData">Raw data.</param>
        /// <param name="key">Key.</param>
        public static bool GetBoolean<TCollection>(this TCollection rawData, string key) where TCollection : IEnumerable<string>
        {
            // Values other than 0 or 1 throw; for example "2" is rejected rather than read as
            // true.
            var value = rawData.GetInteger(key);
            if (value == 0)
            {
                return false;
            }
            if (value == 1)
            {
                return true;
            }

            throw new System.ArgumentException(string.Format("Boolean record data should be either 0 or 1 ([{0}] = [{1}]", key, value));
        }

        /// <summary>
        /// Gets a double value
        /// </summary>
        /// <returns>The double.</returns>
        /// <param name="rawData">Raw data.</param>
        /// <param name="key">Key.</param>
        public static double GetDouble<TCollection>(this TCollection rawData, string key) where TCollection : IEnumerable<string>
        {
            var rawValue = rawData.GetString(key);
            return double.Parse(rawValue, NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Create a key-value pair from a record, where the record is of the format key=value.
        /// </summary>
        /// <returns>The key-value pair.</returns>
        /// <param name="record">Record.</param>
        static KeyValuePair<string, string> CreateKeyValuePair(string record)
        {
            // Splitting at the first '=' keeps any later '=' in the value. For example "a=b=c"
            // gives the key "a" and the value "b=c".
            var equalsPos = record.IndexOf('=');
            // Without an '=' the position is -1, so this check sees the whole record as a value of
            // at least one character. A record whose only '=' is its last character fails here.
            if (record.Length - equalsPos - 1 < 1)
            {
                throw new System.ArgumentException("The record does not appear to contain a value.");
            }
            if (equalsPos < 0)
            {
                throw new System.ArgumentException("No equals sign found, unable to parse the record.");
            }
            if (equalsPos < 1)
            {
                throw new System.ArgumentException("The record does not appear to contain a key.");
            }
            // Both parts are trimmed, so a key made only of spaces is rejected below, while a
            // value of spaces comes back empty.
            var key = record.Substring(0, equalsPos).Trim();
            var value = record.Substring(equalsPos + 1).Trim();

            if (string.IsNullOrEmpty(key))
            {
                throw new System.ArgumentException("The record does not appear to contain a valid key name.");
            }

            return new KeyValuePair<string, string>(key, value);
        }
    }
}
