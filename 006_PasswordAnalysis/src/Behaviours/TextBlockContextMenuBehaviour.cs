/*
 * Gives the attached element a context menu with one Copy item. The item puts the element's text
 * on the clipboard. For a TextBox it copies the selection, or the whole text when nothing is
 * selected. Detaching unhooks the click handler and clears the element's ContextMenu.
 */
namespace PasswordAnalysis.Behaviours
{
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

public class TextBlockContextMenuBehaviour : Behavior<FrameworkElement>
{
    private MenuItem copyItem;

    protected override void OnAttached()
    {
        // Assigning the new menu replaces any ContextMenu the element had already.
        ContextMenu menu = new ContextMenu();

        copyItem = new MenuItem();
        copyItem.Icon = null;
        copyItem.Header = "Copy";
        copyItem.Click += copyItem_Click;

        menu.Items.Add(copyItem);

        this.AssociatedObject.ContextMenu = menu;

        base.OnAttached();
    }

    private void copyItem_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Elements that are neither a TextBlock nor a TextBox leave this empty, so an empty
            // string is what goes to the clipboard.
            string text = string.Empty;
            if (this.AssociatedObject is TextBlock)
            {
                text = (this.AssociatedObject as TextBlock).Text;
            }
            else if (this.AssociatedObject is TextBox)
            {
                text = (this.AssociatedObject as TextBox).SelectedText;
                if (string.IsNullOrEmpty(text))
                {
                    text = (this.AssociatedObject as TextBox).Text;
                }
            }

            Clipboard.SetDataObject(text);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    protected override void OnDetaching()
    {
        if (copyItem != null)
        {
            copyItem.Click -= copyItem_Click;
        }
        // The menu is set to null on detach whatever it held before attaching.
        this.AssociatedObject.ContextMenu = null;
        base.OnDetaching();
    }
}
}
