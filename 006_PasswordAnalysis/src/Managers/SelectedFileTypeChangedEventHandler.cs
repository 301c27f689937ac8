using System.Windows;

namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// 改变选中文件类型事件
    /// </summary>
    public delegate void SelectedFileTypeChangedEventHandler();
}
