// Stand-in for the outside native file-integrity check (SecurityLaunchCLR): the native checker is not rebuilt;
// it reports that no file was modified.
namespace SecurityLaunchCLR
{
    public class SecurityLaunchHelper
    {
        private static readonly SecurityLaunchHelper _instance = new SecurityLaunchHelper();
        public static SecurityLaunchHelper Instance() { return _instance; }

        public bool CheckFilesBeModified()
        {
            return false;
        }
    }
}
