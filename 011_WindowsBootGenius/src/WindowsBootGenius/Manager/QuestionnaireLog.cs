/*
 * Implements the CommonRegister logging interface on top of a log4net logger named after this
 * class, writing messages at Info and exceptions at Error.
 */
using System;
using LanleZo.Helpers.Context;
using log4net;
using System.Reflection;

namespace WindowsBootGenius.Manager
{
    public class QuestionnaireLog : CommonRegister.Helpers.ILog
    {
        public static readonly log4net.ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public void WriteExceptionLog(string exceptionTitle, Exception ex)
        {
            log.Error(exceptionTitle, ex);
        }

        public void WriteLog(string format, params object[] args)
        {
            try
            {
                // A bad format, such as "{0} {1}" with one argument, throws FormatException, which
                // is logged as an error instead of reaching the caller.
                log.Info(string.Format(format, args));
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
            }
        }

        public void WriteLog(object obj)
        {
            try
            {
                // A null obj throws here and is logged in the same way.
                log.Info(obj.ToString());
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
            }
        }
    }
}
