namespace LanleZo.Model
{
    /// <summary>
    /// The appSettings keys of QuestionnaireAuxiliary.config: *State "False" after "never ask
    /// again", *IsSubmitSuccess "True" once the answers were sent.
    /// </summary>
    public enum DialogSubmitAndStateType
    {
        CloseDialogState,
        CloseDialogIsSubmitSuccess,
        OtherDialogStateOne,
        OtherDialogIsSubmitSuccessOne,
        OtherDialogStateTwo,
        OtherDialogIsSubmitSuccessTwo,
        OtherDialogStateThree,
        OtherDialogIsSubmitSuccessThree
    }
}
