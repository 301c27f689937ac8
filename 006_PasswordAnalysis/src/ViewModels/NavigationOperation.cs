using System.Windows;


namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// 导航类型
    /// </summary>
    public enum NavigationOperation
    {
        /// <summary>
        /// 页面跳转
        /// </summary>
        GoToPage,

        /// <summary>
        /// 返回上一级
        /// </summary>
        BrowseBack
    }
}
