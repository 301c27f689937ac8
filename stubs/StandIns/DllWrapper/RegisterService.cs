// Stand-in for the outside licence wrapper (DllWrapper, DllWrapper.Register, DllWrapper.Weblog): the licence details,
// the licence-check and iTunes-fit callbacks, and the start-up web page check (no page is due: the server is not rebuilt).

namespace DllWrapper
{
    public delegate void CheckiTunrsFitEventHandler(object sender, bool fit);

    public enum WebPage
    {
        None,
        Rating,
        Congratulation,
    }
}

namespace DllWrapper.Register
{
    public delegate void CheckRegisterValidEventHandler(object sender, RegisterResult result);

    public class LicenceInfo
    {
        /// <summary>Devices the licence covers; 0 means no limit.</summary>
        public int DeviceLimit { get; set; }
    }
}

namespace DllWrapper.Weblog
{
    public class WeblogService
    {
        private static readonly WeblogService instance = new WeblogService();

        public static WeblogService Instance()
        {
            return instance;
        }

        /// <summary>The page the server asks to open at start; without the server none is due.</summary>
        public WebPage CheckWebPageUrlOnStart()
        {
            return WebPage.None;
        }
    }
}
