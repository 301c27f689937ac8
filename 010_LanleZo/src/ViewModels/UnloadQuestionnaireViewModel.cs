namespace LanleZo.ViewModels
{
    /// <summary>
    /// The older uninstall window (shown when DefaultTopics.json has no uninstall questionnaire):
    /// the same jobs as the customised uninstall questionnaire.
    /// </summary>
    public class UnloadQuestionnaireViewModel : UnloadQuestionnaireCustomizationViewModel
    {
    }
}
