/*
 * Log severities, ranked from Verbose (0) up to Critical (5).
 */
namespace Dortario.Utils.Logger
{
    public enum LogLevel
    {
        Verbose,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }
}
