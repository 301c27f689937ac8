namespace WindowsBootGenius.Models
{
    /// <summary>
    /// When the trial-limit dialog may appear; the trial config's popup_timing names one of these.
    /// </summary>
    public enum PopupTimingFlag
    {
        Clickcreat,
        Confirm,
        Burnsucc,
    }
}
