using System;
using System.Collections.Generic;

namespace ValleRio.Device
{
	internal static class StringExtensions
	{
		internal static IEnumerable<string> ToCollectionOfLines(this string buffer, string[] lineTerminators)
		{
			// Empty pieces are dropped, so "\n\n" yields no lines.
			var lines = buffer.Split(lineTerminators, StringSplitOptions.RemoveEmptyEntries);
			if (lines.Length == 0)
			{
				// Returns null rather than an empty list; callers must check for null.
				return null;
			}
			return lines;
		}

		/// <summary>
		/// Gets the first character of the string.  Very handy for parsing state machines 
		/// </summary>
		/// <returns>The character at index zero in the string.</returns>
		/// <param name="source">Source String</param>
		internal static char FirstCharacterOrSpace(this string source)
		{
			// Null and empty strings both give a space, so callers never need to check for them.
			if (String.IsNullOrEmpty(source))
			{
				return SPACE;
			}

			return source[0];
		}

		const char SPACE = ' ';
	}

}
