namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// Asks the main window to move its frame: to the page Target names, or back to it.
    /// </summary>
    public class NavigationMessage
    {
        public NavigationOperation Operation { get; set; }

        public object Target { get; set; }
    }
}
