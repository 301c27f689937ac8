using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using AppService;
using TS.UI;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// PasswordTutorialView.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordTutorialView : ViewBase
    {
        /// <summary>
        /// Static page. All content lives in the markup, and the class adds no behaviour.
        /// </summary>
        public PasswordTutorialView()
        {
            InitializeComponent();
        }
    }
}
