// Stand-in for Produktivkeller.SimpleLogging (outside library): a named logger.
namespace Produktivkeller.SimpleLogging
{
    public interface ILog
    {
        void Debug(object message);
        void Info(object message);
        void Warn(object message);
        void Error(object message);
    }
}
