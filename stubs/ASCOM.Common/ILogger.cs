// Stand-in for the ASCOM library's logging interface, which no package registry here serves.
// It holds only what the program calls.
namespace ASCOM.Common.Interfaces
{
    /// <summary>
    /// Severity of a log message; the values rise with severity.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Information,
        Warning,
        Error
    }

    public interface ILogger
    {
        void Log(LogLevel level, string message);
    }
}
