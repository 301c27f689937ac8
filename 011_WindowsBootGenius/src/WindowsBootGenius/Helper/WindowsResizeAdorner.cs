using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace WindowsBootGenius.Helper
{
    /// <summary>
    /// Thumbs on the right and bottom edges and the bottom-right corner of the window content; dragging one
    /// resizes the window, down to its minimum size.
    /// </summary>
    public class WindowsResizeAdorner : Adorner
    {
        /// <summary>
        /// Width in device-independent units of each edge strip and the side of the corner square.
        /// </summary>
        private const double Grip = 6;
        private readonly VisualCollection _visuals;
        private readonly Thumb _right, _bottom, _corner;

        public WindowsResizeAdorner(UIElement element) : base(element)
        {
            // The thumbs must be visual children of the adorner, exposed through
            // VisualChildrenCount and GetVisualChild below; otherwise they are neither drawn nor
            // hit-tested.
            _visuals = new VisualCollection(this);
            _right = NewThumb(Cursors.SizeWE, 1, 0);
            _bottom = NewThumb(Cursors.SizeNS, 0, 1);
            _corner = NewThumb(Cursors.SizeNWSE, 1, 1);
        }

        private Thumb NewThumb(Cursor cursor, int dx, int dy)
        {
            var thumb = new Thumb { Cursor = cursor, Opacity = 0, Background = Brushes.Transparent };
            thumb.DragDelta += (s, e) =>
            {
                Window window = Window.GetWindow(AdornedElement);
                if (window == null)
                    return;
                // dx and dy only choose the axes a thumb changes; the corner changes both. Each
                // size is clamped so a drag past the minimum stops there.
                if (dx != 0)
                    window.Width = System.Math.Max(window.MinWidth, window.Width + e.HorizontalChange);
                if (dy != 0)
                    window.Height = System.Math.Max(window.MinHeight, window.Height + e.VerticalChange);
            };
            _visuals.Add(thumb);
            return thumb;
        }

        protected override int VisualChildrenCount
        {
            get { return _visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Size size = AdornedElement.RenderSize;
            // Each strip stops Grip short of the corner so the corner square belongs only to the
            // corner thumb. For a 400×300 element: right (394,0,6,294), bottom (0,294,394,6),
            // corner (394,294,6,6).
            _right.Arrange(new Rect(size.Width - Grip, 0, Grip, size.Height - Grip));
            _bottom.Arrange(new Rect(0, size.Height - Grip, size.Width - Grip, Grip));
            _corner.Arrange(new Rect(size.Width - Grip, size.Height - Grip, Grip, Grip));
            return finalSize;
        }
    }
}
