/*
 * Declares a logging contract for formatted messages, single objects, and titled exceptions.
 */
namespace CommonRegister.Helpers
{
    public interface ILog
    {
        void WriteLog(string format, params object[] args);
        void WriteLog(object obj);
        void WriteExceptionLog(string exceptionTitle, System.Exception ex);
    }
}
