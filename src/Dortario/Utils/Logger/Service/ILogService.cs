/*
 * Logging sink contract: it records a message at a level, with optional extra data.
 */
namespace Dortario.Utils.Logger.Service
{
    public interface ILogService
    {
        void AddLog(LogLevel level, object message, object data = null);
    }
}
