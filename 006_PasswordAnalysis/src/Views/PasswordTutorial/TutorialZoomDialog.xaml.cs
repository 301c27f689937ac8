/*
 * A dialog that only loads its markup; ExportStepContent fills its Content with a copy of a step
 * panel.
 */
using System.Windows;
using TSCommon;
using TS.UI.Controls;

namespace PasswordAnalysis.Views.PasswordTutorial
{
    /// <summary>
    /// TutorialZoomDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TutorialZoomDialog
    {
        public TutorialZoomDialog()
        {
            InitializeComponent();
        }
    }
}
