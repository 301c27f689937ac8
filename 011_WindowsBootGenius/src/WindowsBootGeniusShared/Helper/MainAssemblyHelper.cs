using System.Reflection;

namespace WindowsBootGeniusShared.Helper
{
    public class MainAssemblyHelper
    {
        private static readonly MainAssemblyHelper _instance;
        public static MainAssemblyHelper Instance { get { return _instance; } }

        static MainAssemblyHelper()
        { _instance = new MainAssemblyHelper(); }

        /// <summary>
        /// GetEntryAssembly can return null in some hosts, and a missing attribute yields null, so
        /// either fails here during type initialization.
        /// </summary>
        private MainAssemblyHelper()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            Title = assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
            Trademark = assembly.GetCustomAttribute<AssemblyTrademarkAttribute>().Trademark;
            Copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright;
            Company = assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
        }

        //产品名称
        public string Title { get; private set; }
        //公司名称
        public string Company { get; private set; }
        //工具标志
        public string Trademark { get; private set; }
        //版权信息
        public string Copyright { get; private set; }


    }
}
