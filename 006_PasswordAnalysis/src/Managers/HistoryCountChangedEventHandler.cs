using PasswordAnalysis.Models;
using System.Windows;

namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// 历史数据发生改变
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="count"></param>
    public delegate void HistoryCountChangedEventHandler(object sender, int count);
}
