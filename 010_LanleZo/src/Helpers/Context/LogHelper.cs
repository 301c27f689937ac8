/*
 * Static logging front end that forwards to the ILog passed to InitLogger; until then, or after a
 * null logger is given, writes are dropped. Error and exception writes are throttled with the
 * static last-text and last-time fields, so the same text is written at most once a minute.
 * IsLogTest lifts that limit for exceptions only. Every writer except WriteLog(object) catches and
 * ignores exceptions thrown by the logger.
 */
using System;
using CommonRegister.Helpers;

namespace LanleZo.Helpers.Context
{
    public class LogHelper
    {
        private static string lastError = string.Empty;
        private static DateTime lastErrorTime = DateTime.Now;
        private static string lastException = string.Empty;
        private static DateTime lastExceptionTime = DateTime.Now;

        public static bool IsLogTest { get; set; }

        private static ILog _logger;
        public static void InitLogger(ILog logger)
        {
            _logger = logger;
        }

        public static void WriteLog(string format, params object[] paras)
        {
            try
            {
                if (_logger != null)
                {
                    _logger.WriteLog(format, paras);
                }
            }
            catch (Exception)
            {


            }
        }
        public static void WriteErrorLog(string format, params object[] paras)
        {
            try
            {
                // Only the format text is compared, not the arguments. "X {0}" written with 1 at
                // 10:00:00 and with 2 at 10:00:30 is logged once, and the next one goes through at
                // 10:01:00 or later, counted from the last message actually written.
                if (lastError == format && (DateTime.Now < lastErrorTime.AddMinutes(1)))
                {
                    return;
                }
                lastError = format;
                lastErrorTime = DateTime.Now;
                // The "Error:" prefix is added only here, after the repeat check, so the check
                // compares unprefixed text.
                WriteLog("Error:" + format, paras);
            }
            catch (Exception)
            {


            }
        }
        public static void WriteExceptionLog(string format, Exception exception)
        {
            try
            {
                string exceptioninfo = exception.Message;
                // Repeats are judged by the exception's message, not by the format text passed in.
                if (lastException == exceptioninfo)
                {
                    if (DateTime.Now < lastExceptionTime.AddMinutes(1))
                    {
                        if (!IsLogTest)
                        {
                            return;
                        }
                    }
                }
                // The time is reset only when a message passes the check, so a suppressed repeat
                // does not extend the one-minute window.
                lastException = exceptioninfo;
                lastExceptionTime = DateTime.Now;

                if (_logger != null)
                {
                    _logger.WriteExceptionLog("Exception:" + format, exception);
                }
            }
            catch (Exception)
            {

            }
        }

        public static void WriteLog(object obj)
        {
            if (_logger != null)
            {
                _logger.WriteLog(obj);
            }
        }

    }
}
