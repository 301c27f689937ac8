namespace WindowsBootGenius.ViewModels
{
    /// <summary>
    /// The first page: make a bootable rescue medium, or follow the repair guide (both through ExecuteNavigate).
    /// </summary>
    public class RepairSelectPageVM : VMBase
    {
    }
}
