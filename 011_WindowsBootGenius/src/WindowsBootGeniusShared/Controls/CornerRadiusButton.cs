using System.Windows.Controls;

namespace WindowsBootGeniusShared.Controls
{
    /// <summary>The dialogs' button; the rounded look comes from the application's style.</summary>
    public class CornerRadiusButton : Button
    {
    }
}
