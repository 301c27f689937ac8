/*
 * Once its DataGridColumnHeadersPresenter has loaded, it watches the size of a
 * DataGridColumnHeader found inside it. On each size change it finds the enclosing ScrollViewer
 * and looks up a Border inside it by name. Detaching removes the handlers it added.
 */
namespace PasswordAnalysis.Behaviours
{
using TS.UI.Presentations;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

/// <summary>
/// 表头范围
/// </summary>
public class DataGridColumnHeadersPresenterBehaviour : Behavior<DataGridColumnHeadersPresenter>
{
    private DataGridColumnHeader header;
    protected override void OnAttached()
    {
        this.AssociatedObject.Loaded += AssociatedObject_Loaded;
        base.OnAttached();
    }

    private void AssociatedObject_SizeChanged(object sender, SizeChangedEventArgs e)
    {
    }

    private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
    {
        // Only the header returned by GetChildObject is watched; if none is found, no size handler
        // is added.
        this.header = VisualTreeHelperEx.GetChildObject<DataGridColumnHeader>(this.AssociatedObject);
        if (header != null)
        {
            header.SizeChanged += Header_SizeChanged;
        }
    }

    private void Header_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // The search goes up the visual tree from the presenter. The Border lookup that follows
        // runs only when a ScrollViewer encloses it.
        var scrollViewer = VisualTreeHelperEx.GetParentObject<ScrollViewer>(this.AssociatedObject);
        if (scrollViewer != null)
        {
            var border = VisualTreeHelperEx.GetChildObject<Border>(scrollViewer, "PAART_ContentBorder");
        }
    }

    /// <summary>
    /// The header handler is removed only when Loaded found a header, which matches how it was
    /// added.
    /// </summary>
    protected override void OnDetaching()
    {
        if (header != null)
        {
            header.SizeChanged -= Header_SizeChanged;
        }
        this.AssociatedObject.Loaded -= AssociatedObject_Loaded;
        base.OnDetaching();
    }
}
}
