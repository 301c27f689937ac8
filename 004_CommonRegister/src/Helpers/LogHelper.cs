using System.Diagnostics;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// Writes through Trace, so the text appears only where trace listeners are configured.
    /// </summary>
    internal static class LogHelper
    {
        public static void WriteLog(string log)
        {
            Trace.WriteLine("CommonRegister: " + log);
        }

        /// <summary>
        /// format follows string.Format rules, so a placeholder without a matching argument throws
        /// FormatException.
        /// </summary>
        public static void WriteErrorLog(string format, params object[] args)
        {
            Trace.WriteLine("CommonRegister error: " + string.Format(format, args));
        }
    }
}
