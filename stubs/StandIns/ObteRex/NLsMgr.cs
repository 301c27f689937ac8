// Stand-in for the outside language manager ObteRex.NLsMgr: a language change sets the UI culture of the process.
using System.Globalization;
using System.Threading;

namespace ObteRex
{
    public class NLsMgr
    {
        private static readonly NLsMgr instance = new NLsMgr();

        public static NLsMgr Instance()
        {
            return instance;
        }

        public void ChangedLanguage(CultureInfo culture)
        {
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
