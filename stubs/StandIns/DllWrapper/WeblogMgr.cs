// Stand-in for the outside licence and sign-in service (DllWrapper.Weblog): it always refuses, so the copy stays unregistered.
using DllWrapper.Register;

namespace DllWrapper.Weblog
{
    public class WeblogMgr
    {
        private static readonly WeblogMgr instance = new WeblogMgr();

        public static WeblogMgr Instance()
        {
            return instance;
        }

        public bool IsRegsitered()
        {
            return false;
        }

        /// <summary>No account is ever kept, so there is no e-mail to log on with.</summary>
        public string GetRegEmail()
        {
            return string.Empty;
        }

        /// <summary>Every code and every logon is refused.</summary>
        public RegisterResult Register(string email, string code)
        {
            return RegisterResult.Unregistered;
        }
    }
}
