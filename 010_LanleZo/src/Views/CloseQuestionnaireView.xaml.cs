/*
 * Window for the Close questionnaire. After InitializeComponent it applies the helper's font
 * family and attaches the shared Loaded handler; a left-button press drags the window.
 */
using System.Windows;
using System.Windows.Input;
using LanleZo.Helpers;

namespace LanleZo.Views
{
    public partial class CloseQuestionnaireView : Window
    {
        public CloseQuestionnaireView()
        {
            InitializeComponent();
            QuestionnaireCustomizeHelper.SetWinFontFamily(this);

            this.Loaded += QuestionnaireBaseHelper.ViewsBase_Loaded;

        }

        private void CloseView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
