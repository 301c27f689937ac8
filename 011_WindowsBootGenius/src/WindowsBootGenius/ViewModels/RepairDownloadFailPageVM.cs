namespace WindowsBootGenius.ViewModels
{
    /// <summary>
    /// Try the download again, or go back to the device page (both through ExecuteNavigate).
    /// </summary>
    public class RepairDownloadFailPageVM : VMBase
    {
    }
}
