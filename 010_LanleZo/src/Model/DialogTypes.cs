namespace LanleZo.Model
{
    /// <summary>
    /// The questionnaire a dialog belongs to; its name is the dialog type sent with each analytics event.
    /// </summary>
    public enum DialogTypes
    {
        Close,
        Uninstall,
        Other3,
        Other4,
        Other5
    }
}
