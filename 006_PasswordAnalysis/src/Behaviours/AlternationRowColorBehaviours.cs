/*
 * Paints alternating row stripes behind the empty area of a DataGrid that is attached to it. It
 * redraws on the grid's Loaded and SizeChanged events by filling the template rectangle named
 * PART_ContentBackground with a tiled VisualBrush. Each tile is two rows tall: a faintly tinted
 * strip above a transparent one. Detaching removes both handlers.
 */
namespace PasswordAnalysis.Behaviours
{
using TS.UI.Presentations;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Shapes;

/// <summary>
/// DataGrid 的交替行效果
/// </summary>
public class AlternationRowColorBehaviours : Behavior<DataGrid>
{
    private DataGrid _dataGrid;

    protected override void OnAttached()
    {
        _dataGrid = AssociatedObject;
        _dataGrid.Loaded += _dataGrid_Loaded;
        _dataGrid.SizeChanged += _dataGrid_SizeChanged;
        base.OnAttached();
    }

    private void _dataGrid_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        ChangeColor();
    }

    private void _dataGrid_Loaded(object sender, RoutedEventArgs e)
    {
        ChangeColor();
    }

    private void ChangeColor()
    {
        // Before layout has given the grid a height, the row count can't be computed, so nothing
        // is drawn.
        if (_dataGrid.ActualHeight == 0)
        {
            return;
        }

        // Counts the rows that fit below the header, plus one to cover a partial row. For example,
        // a height of 300, a header of 30 and a row height of 27 give 270 / 27 = 10, so count is
        // 11. Convert.ToInt32 rounds to the nearest whole number rather than truncating.
        int count = Convert.ToInt32((_dataGrid.ActualHeight - _dataGrid.ColumnHeaderHeight) / (_dataGrid.RowHeight)) + 1;
        // The stripes are drawn on this rectangle from the grid's template; if the template has
        // none, the grid is left unchanged.
        Rectangle r = VisualTreeHelperEx.GetChildObject<Rectangle>(_dataGrid, "PART_ContentBackground");

        if (r == null)
        {
            return;
        }
        StackPanel panel = new StackPanel();
        panel.Width = _dataGrid.ActualWidth;
        panel.Height = count * (_dataGrid.RowHeight);

        Rectangle rect = new Rectangle();
        rect.Height = _dataGrid.RowHeight;
        rect.Width = _dataGrid.Width;
        rect.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0A029AE6"));

        panel.Children.Add(rect);

        rect = new Rectangle();
        rect.Height = _dataGrid.RowHeight;
        rect.Width = _dataGrid.Width;
        rect.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FFFFFF"));
        panel.Children.Add(rect);

        r.BeginInit();
        // The viewport is set in absolute units, two row heights tall, and TileMode.Tile repeats
        // it. The tinted row and the transparent row therefore alternate down the whole rectangle.
        r.Fill = new VisualBrush
        {
            Visual = panel,
            Stretch = Stretch.None,
            ViewportUnits = BrushMappingMode.Absolute,
            TileMode = TileMode.Tile,
            Viewport = new Rect(0, 0, _dataGrid.ActualWidth, _dataGrid.RowHeight * 2)
        };


        r.EndInit();
    }

    protected override void OnDetaching()
    {
        _dataGrid.Loaded -= _dataGrid_Loaded;
        _dataGrid.SizeChanged -= _dataGrid_SizeChanged;
        base.OnDetaching();
    }
}
}
