using TS.UI.Controls;

namespace PasswordAnalysis.Views.Dialogs
{
    /// <summary>
    /// Tells the format a custom import file must have.
    /// </summary>
    public partial class CustomTip : ModernWindow
    {
        public CustomTip()
        {
            InitializeComponent();
        }
    }
}
