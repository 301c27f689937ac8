/*
 * Times how long the third burn-guide page stays open and reports the whole seconds between the
 * load and unload commands as a page-3 stay-time GA report. It also exposes a command that asks
 * ProductLinkMgr to open the FORGET_BIOS_GUIDE product link.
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
    public class BurnGuidePage3VM : BurnGuidePageBase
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

        /// <summary>
        /// Like the other command properties, each read builds a fresh DelegateCommand around the
        /// handler.
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExecuteLinkForgetBiosGuide
        {
            get
            {
                return new TS.MvvmLight.Command.DelegateCommand(OnLinkForgetBiosGuide);
            }
        }
       
        private void OnPageLoaded()
        {
            _dtStart = DateTime.Now;
        }

        private void OnPageUnLoaded()
        {
            // This relies on OnPageLoaded having run first; otherwise _dtStart still holds its
            // default value.
            TimeSpan ts = DateTime.Now - _dtStart;
            int timeSpan = (int)ts.TotalSeconds;
            GA.SendGAReport(GACategory.GA_CATEGORY_USER_BREAK_BURN_GUIDE, GAction.GA_ACTION_BOOT_NOW_BURN_GUIDE_PAGE_3_STAY_TIME, timeSpan.ToString(), true);
        }

        private void OnLinkForgetBiosGuide()
        {
            // Opening the link is delegated to ProductLinkMgr, passing the FORGET_BIOS_GUIDE type
            // and the string tag exactly as written.
            ProductLinkMgr.Instance().JumpLink(ProductLinkType.FORGET_BIOS_GUIDE, "ForgetBiosGiude");
        }
        #endregion

        
    }
}
