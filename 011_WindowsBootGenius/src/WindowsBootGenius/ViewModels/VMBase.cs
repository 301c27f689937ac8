using System;
using TS.MvvmLight.Command;
using WindowsBootGeniusShared.Helper;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.Views;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    /// <summary>
    /// Viewmodle的基类
    /// 主要是添加更多的基本属性供所有的Viewmodle使用
    /// </summary>
    public abstract class VMBase : TS.MvvmLight.ViewModelBase
    {
        protected NLog.ILogger ld = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Resolves the registration made in ViewModelLocator's static constructor. That
        /// constructor skips the registration in design mode.
        /// </summary>
        public NavigationService<PageToken> Navigate
        {
            get
            {
                return SimpleIoc.Default.GetInstance<NavigationService<PageToken>>();
            }
        }


        /// <summary>Goes to the page whose PageToken name is the parameter: the pages' fixed Back, Next and Try again.</summary>
        public DelegateCommand<string> ExecuteNavigate
        {
            get { return new DelegateCommand<string>(page => Navigate.NavigateTo((PageToken)Enum.Parse(typeof(PageToken), page))); }
        }

        public LanguageHelper Language
        {
            get { return LanguageHelper.Instance; }
        }
    }

}
