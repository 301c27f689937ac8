/*
 * Window for the customized Unload questionnaire. After InitializeComponent it applies the
 * helper's font family and attaches the shared Loaded handler; a left-button press drags the
 * window around.
 */
using LanleZo.Helpers;
using System.Windows;
using System.Windows.Input;

namespace LanleZo.Views
{
    public partial class UnloadQuestionnaireCustomizationView : Window
    {
        public UnloadQuestionnaireCustomizationView()
        {
            InitializeComponent();
            QuestionnaireCustomizeHelper.SetWinFontFamily(this);
            this.Loaded += QuestionnaireBaseHelper.ViewsBase_Loaded;
        }

        private void UnloadCustomizationView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }


}
