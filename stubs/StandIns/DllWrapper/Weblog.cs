// Stand-in for the outside licence wrapper's other names (DllWrapper.Weblog): each hands on to WeblogMgr.
namespace DllWrapper.Weblog
{
    public static class Weblog
    {
        public static WeblogMgr Instance() { return WeblogMgr.Instance(); }
    }

    public static class WeblogHelper
    {
        public static WeblogMgr Instance() { return WeblogMgr.Instance(); }
    }

    public static class __nabaa111dbbab812e2ffa3ab7
    {
        public static WeblogMgr Instance() { return WeblogMgr.Instance(); }
    }
}
