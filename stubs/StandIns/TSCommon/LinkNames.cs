// Stand-in for the outside product service of TSCommon under the other names the password manager calls it by
// (ProductLinkHelper, ProductLink, ProductManager, ProductionHeader, HTTPProfile, Util, NW.NetworkManager,
// Common.GA, TecorderPCaller): each is the same link service as ProductLinks.
using System;
using System.Globalization;

namespace TSCommon
{
    public class ProductLinkHelper : ProductLinks
    {
        private static readonly ProductLinkHelper _instance = new ProductLinkHelper();
        public static ProductLinkHelper Instance() { return _instance; }

        /// <summary>Raised by the updater before it ends the program; no updater runs here.</summary>
        public event EventHandler UpdaterExitAppHandler;

        public void ChangedLanguage(CultureInfo culture)
        {
            TSFactory.Instance().ChangedLanguage(culture);
        }
    }

    public class ProductLink : ProductLinks
    {
        private static readonly ProductLink _instance = new ProductLink();
        public static ProductLink Instance() { return _instance; }
    }

    public class ProductManager : ProductLinks
    {
        private static readonly ProductManager _instance = new ProductManager();
        public static ProductManager Instance() { return _instance; }
    }

    public class ProductionHeader : ProductLinks
    {
        private static readonly ProductionHeader _instance = new ProductionHeader();
        public static ProductionHeader Instance() { return _instance; }
    }

    public class HTTPProfile : ProductLinks
    {
        private static readonly HTTPProfile _instance = new HTTPProfile();
        public static HTTPProfile Instance() { return _instance; }
    }

    public class Util : ProductLinks
    {
        private static readonly Util _instance = new Util();
        public static Util Instance() { return _instance; }
    }

    public class TecorderPCaller : ProductLinks
    {
        private static readonly TecorderPCaller _instance = new TecorderPCaller();
        public static TecorderPCaller Instance() { return _instance; }
    }
}

namespace TSCommon.NW
{
    public class NetworkManager : ProductLinks
    {
        private static readonly NetworkManager _instance = new NetworkManager();
        public static NetworkManager Instance() { return _instance; }
    }
}

namespace TSCommon.Common
{
    public class GA : ProductLinks
    {
        private static readonly GA _instance = new GA();
        public static GA Instance() { return _instance; }
    }
}
