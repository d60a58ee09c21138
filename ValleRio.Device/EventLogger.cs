/*
 * Maps each TraceLevel onto the matching Trace call, so any configured Trace listener receives the
 * message as an error, a warning or information.
 */
using System.Diagnostics;

namespace Jalrobex
{
    /// <summary>
    /// Writes log messages through System.Diagnostics.Trace at the matching level.
    /// </summary>
    public static class EventLogger
    {
        public static void LogMessage(string message, TraceLevel level)
        {
            switch (level)
            {
                case TraceLevel.Error:
                    Trace.TraceError(message);
                    break;
                case TraceLevel.Warning:
                    Trace.TraceWarning(message);
                    break;
                case TraceLevel.Info:
                    Trace.TraceInformation(message);
                    break;
                // Verbose and Off both end up here; WriteLine attaches no severity and writes even
                // when the level passed is Off.
                default:
                    Trace.WriteLine(message);
                    break;
            }
        }
    }
}
