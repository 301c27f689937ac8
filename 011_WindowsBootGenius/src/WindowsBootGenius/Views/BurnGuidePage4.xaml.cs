using System.Windows.Controls;

namespace WindowsBootGenius.Views
{
    public partial class BurnGuidePage4 : UserControl
    {
        /// <summary>
        /// Only loads the page's XAML; the page keeps no logic here.
        /// </summary>
        public BurnGuidePage4()
        {
            InitializeComponent();
        }
    }
}
