/*
 * Implements the ASCOM ILogger by forwarding each message at or above a minimum level to
 * Jalrobex.EventLogger, mapping ASCOM log levels onto System.Diagnostics.TraceLevel values. The
 * threshold starts at Information and changes through SetMinimumLoggingLevel or the property.
 */
using ASCOM.Common.Interfaces;

namespace ValleRio.Windows
{
    /// <summary>
    /// Simple Wrapper class to change threshhold for Jalrobex.EventLogger.LogMessage
    /// </summary>
    class EventLogWrapper : ILogger
    {
        public void Log(LogLevel level, string message)
        {

                // Relies on LogLevel enum ordering: with the default Information threshold, Debug
                // messages are dropped while Warning and Error pass.
                if (level >= LoggingLevel)
                {
                    switch (level)
                    {
                        case LogLevel.Debug:
                            Jalrobex.EventLogger.LogMessage(message, System.Diagnostics.TraceLevel.Verbose);
                            break;
                        case LogLevel.Warning:
                            Jalrobex.EventLogger.LogMessage(message, System.Diagnostics.TraceLevel.Warning);
                            break;
                        case LogLevel.Error:
                            Jalrobex.EventLogger.LogMessage(message, System.Diagnostics.TraceLevel.Error);
                            break;
                        // Information, and any other level such as Verbose or Fatal that passes
                        // the threshold, is written as Info.
                        default:
                            Jalrobex.EventLogger.LogMessage(message, System.Diagnostics.TraceLevel.Info);
                            break;
                    }
                    
                }
            
        }

        public void SetMinimumLoggingLevel(LogLevel level)
        {
            LoggingLevel = level;
        }

        public LogLevel LoggingLevel { get; set; } = LogLevel.Information;
    }
}
