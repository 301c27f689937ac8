namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// Where the discount offer was opened from.
    /// </summary>
    public enum GALabel
    {
        WelcomePage_Buy,
        LastPage_UnLockBookmark,
    }
}
