// Stand-in for the outside AppService.Core helpers of the host: runs an action on the UI thread.
using System;

namespace AppService.Core
{
    public static class Execute
    {
        public static void OnUIThread(Action action)
        {
            TS.MvvmLight.Threading.DispatcherHelper.SyncRunOnUI(action);
        }
    }
}
