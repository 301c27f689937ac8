using TS.Common.RenewBuy;

namespace WindowsBootGenius.Helper
{
    /// <summary>The log handed to the renewal service.</summary>
    public class LogBaseLogger : ILogBase
    {
        private static readonly NLog.ILogger _logger = NLog.LogManager.GetLogger("RenewBuy");

        public void Info(string message)
        {
            _logger.Info(message);
        }
    }
}
