/*
 * Loads brand boot-hotkey data from ComputerStartKey.json when the second burn-guide page loads,
 * then picks the entry whose Languages is "en". Its ComputerDatas are split into desktop, notebook
 * and assembled lists, which the view binds through change-notifying properties. The load command
 * also stamps a start time, and the unload command turns it into a page-2 stay-time report.
 * OnPageLoaded fills _listdata, and SetBrandStartKeyData must run after that fill because it
 * groups only what _listdata holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using WindowsBootGenius.Models;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;

using NLog;

namespace WindowsBootGenius.ViewModels
{
    public class BurnGuidePage2VM : BurnGuidePageBase
    {
        #region 字段属性
        private DateTime _dtStart;
        /// <summary>
        /// Holds the deserialized hotkey records. It starts empty and is replaced on each page
        /// load, or reset to a new empty list when reading fails.
        /// </summary>
        private List<BrandStartKeystrokeModel> _listdata = new List<BrandStartKeystrokeModel>();

        //台式机电脑数据
        private List<ComputerData> _desktopKeystroke;
        public List<ComputerData> DesktopKeystroke
	    {
            get { return _desktopKeystroke; }
            set
            {
                // The comparison is by reference, so assigning the same list instance raises no
                // notification, while a new list with equal contents does.
                if (_desktopKeystroke != value)
                {
                    _desktopKeystroke = value;
                    this.RaisePropertyChanged("DesktopKeystroke");
                }
            }
	    }

        //笔记本电脑数据
        private List<ComputerData> _notepadKeystroke;
        public List<ComputerData> NotepadKeystroke
        {
            get { return _notepadKeystroke; }
            set
            {
                if (_notepadKeystroke != value)
                {
                    _notepadKeystroke = value;
                    this.RaisePropertyChanged("NotepadKeystroke");
                }
            }
        }

        //组装机电脑数据
        private List<ComputerData> _assembleKeystroke;
        public List<ComputerData> AssembleKeystroke
        {
            get { return _assembleKeystroke; }
            set
            {
                if (_assembleKeystroke != value)
                {
                    _assembleKeystroke = value;
                    this.RaisePropertyChanged("AssembleKeystroke");
                }
            }
        }

        #endregion

        #region 页面加载与卸载命令
        /// <summary>
        /// A new command object is built on every read of this property.
        /// </summary>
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
            try
            {
                //页面加载前先加载品牌启动热键数据
                _dtStart = DateTime.Now;
                _listdata = ReadJsonHelper.ReadJson<List<BrandStartKeystrokeModel>>("ComputerStartKey.json");
            }
            catch
            {
                // Resetting here means the grouping below sees no records rather than whatever an
                // earlier load left, and the failure is only logged.
                _listdata = new List<BrandStartKeystrokeModel>();
                _logger.Info("BrandStartKeystrokeModel Data Read Error ");
            }

            // This sits outside the try/catch, so grouping is attempted whether or not the file
            // was read.
            SetBrandStartKeyData("en");
        }

        private void OnPageUnLoaded()
        {
            TimeSpan ts = DateTime.Now - _dtStart;
            // Whole seconds since OnPageLoaded set _dtStart, reported with the page-2 stay-time
            // action.
            int timeSpan = (int)ts.TotalSeconds;
            GA.SendGAReport(GACategory.GA_CATEGORY_USER_BREAK_BURN_GUIDE, GAction.GA_ACTION_BOOT_NOW_BURN_GUIDE_PAGE_2_STAY_TIME, timeSpan.ToString(), true);
        }
        #endregion

        #region 方法
        /// <summary>
        /// SetBrandStartKeyData
        /// 设置品牌热键数据
        /// 加载英文（en）的品牌热键数据，并按电脑类型分组。
        /// </summary>
        /// <param name="lan">语言</param>
        private void SetBrandStartKeyData(string lan = "en")
        {
            try
            {
                //反序列化品牌热键数据失败
                if (_listdata.Count() <= 0)
                {
                    // An empty list is only logged, and execution continues to the lookup below.
                    _logger.Info("SetBrandStartKeyData data all is null");
                }


                // Takes the first record whose Languages equals "en"; if its ComputerDatas is
                // null, the three lists are left unchanged. Otherwise each item is placed by an
                // exact match of ComputerType against the three Chinese type strings, and items
                // with any other type appear in none of the lists.
                List<ComputerData> defaultData = _listdata.Where(a => a.Languages == "en").FirstOrDefault().ComputerDatas;
                if (defaultData == null)
                {
                    _logger.Info("SetBrandStartKeyData data:" + lan + " is null" + " ,or Default en is null");
                    return;
                }

                //台式机
                DesktopKeystroke = defaultData.Where(b => (b.ComputerType == "台式机")).ToList();
                //笔记本电脑
                NotepadKeystroke = defaultData.Where(b => (b.ComputerType == "笔记本")).ToList();
                //组装机
                AssembleKeystroke = defaultData.Where(b => (b.ComputerType == "组装机")).ToList();
            }
            catch (Exception ex)
            {
                // Any exception during lookup or grouping is logged with its message and not
                // rethrown, so the bound lists keep the values they had before.
                _logger.Info("SetBrandStartKeyData data exception" + ex.Message);
            }

        }
        #endregion

        /// <summary>
        /// Shared NLog logger for this class, used by both the loading and the grouping paths.
        /// </summary>
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
    }
}
