using System.Windows;

namespace SystemMigrationPlugin.Adorner
{
    /// <summary>
    /// The grey layer laid over the host's content while a plug-in dialog is open; its Child is the layer.
    /// </summary>
    public class GrayWindowAdorner : NormalAdorner
    {
        public GrayWindowAdorner(UIElement adornedElement) : base(adornedElement, null)
        {
        }
    }
}
