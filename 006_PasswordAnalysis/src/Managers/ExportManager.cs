namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// Held by the app service for the export of scanned passwords; nothing in the part exports yet.
    /// </summary>
    public class ExportManager
    {
    }
}
