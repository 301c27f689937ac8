namespace WindowsBootGeniusShared.Controls
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// 富文本集合类型
    /// </summary>
    public class RichTextCollection : ObservableCollection<RichText>
    {
    }
}
