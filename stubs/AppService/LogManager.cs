// Stand-in for the outside product service of TSCommon under the name LogManager: the same link service as
// ProductLinks. It sits here, not in StandIns, because 011 uses NLog's LogManager.
namespace TSCommon
{
    public class LogManager : ProductLinks
    {
        private static readonly LogManager _instance = new LogManager();
        public static LogManager Instance() { return _instance; }
    }
}
