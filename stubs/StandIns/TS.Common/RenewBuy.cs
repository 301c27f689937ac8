// Stand-in for the outside renewal-purchase service (TS.Common.RenewBuy): billing is not rebuilt; the copy is
// unpaid, so there is no subscription to renew and no renewal popup is raised.
using System;

namespace TS.Common.RenewBuy
{
    public interface IHttpRequest
    {
        string Get(string url);
    }

    public interface ILogBase
    {
        void Info(string message);
    }

    public enum PopupStatus { Show, Click, Close }

    public enum PopupSource { Auto, Manual }

    public class PopupInfo
    {
        public PopupStatus Status { get; set; }
        public PopupSource Source { get; set; }
        public int ShowCount { get; set; }
        public int ShowSeconds { get; set; }
    }

    public class RenewBuy
    {
        public static RenewBuy Instance { get; } = new RenewBuy();

        public event Action<PopupInfo> PopupStatusChanged;

        public bool IsTestEnv { get; set; }
        public int Pid { get; set; }
        public string Email { get; set; }
        public string Language { get; private set; }

        public void Init(IHttpRequest http, ILogBase logger)
        {
            logger.Info(string.Format("RenewBuy pid {0}: unpaid, nothing to renew.", Pid));
        }

        public void ChangeLanguage(string language)
        {
            Language = language;
        }
    }
}
