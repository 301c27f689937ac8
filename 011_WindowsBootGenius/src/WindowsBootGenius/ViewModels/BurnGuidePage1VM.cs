/*
 * Tracks how long the first burn-guide page stays open and reports it. The page-loaded command
 * records a start time, and the page-unloaded command later turns the elapsed whole seconds into a
 * GA report under the burn-guide category with the page-1 stay-time action.
 */
using System;

using TS.MvvmLight;
using TS.MvvmLight.Command;

using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;
using TSCommon;
using LanleZo;

namespace WindowsBootGenius.ViewModels
{
    public class BurnGuidePage1VM : BurnGuidePageBase
    {
        private DateTime _dtStart;

        #region 页面加载与卸载命令
        public TS.MvvmLight.Command.DelegateCommand ExecutePageLoaded
        {
            get
            {
                return new TS.MvvmLight.Command.DelegateCommand(this.OnPageLoaded);
            }
        }

        public TS.MvvmLight.Command.DelegateCommand ExecutePageUnLoaded
        {
            get
            {
                return new TS.MvvmLight.Command.DelegateCommand(this.OnPageUnLoaded);
            }
        }
        private void OnPageLoaded()
        {
            _dtStart = DateTime.Now;
        }

        private void OnPageUnLoaded()
        {
            TimeSpan ts = DateTime.Now - _dtStart;
            // The cast truncates toward zero, so a stay of 12.9 seconds is sent as "12".
            int timeSpan = (int)ts.TotalSeconds;
            GA.SendGAReport(GACategory.GA_CATEGORY_USER_BREAK_BURN_GUIDE, GAction.GA_ACTION_BOOT_NOW_BURN_GUIDE_PAGE_1_STAY_TIME, timeSpan.ToString(), true);
        }
        #endregion
    }
}
