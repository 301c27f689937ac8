using AppService;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// The first entry of the left menu (view passwords): the connected device's page.
    /// </summary>
    public partial class ViewPMView : ViewBase
    {
        public ViewPMView()
        {
            InitializeComponent();
        }
    }
}
