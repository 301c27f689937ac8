namespace WindowsBootGeniusShared.Models
{
    /// <summary>
    /// The pages ViewModelLocator configures for the main window's frame.
    /// </summary>
    public enum PageToken
    {
        RepairBurnMainPage,
        RepairSelectPage,
        RepairDownloadPage,
        RepairDownloadFailPage,
        RepairBurnPage,
        RepairBurnSuccessPage,
        RepairBurnFailPage,
        RepairGuideOnePage,
        RepairGuideTwoPage,
        RepairGuideThreePage,
        RepairSolveProblemPage,
        BurnSuccessGuidePage,
    }
}
