using System.Windows;
using System.Windows.Media;

namespace SystemMigrationPlugin.Adorner
{
    /// <summary>
    /// Shows one element over the adorned element, sized to it.
    /// </summary>
    public class NormalAdorner : System.Windows.Documents.Adorner
    {
        private UIElement _child;

        public NormalAdorner(UIElement adornedElement, UIElement child) : base(adornedElement)
        {
            Child = child;
        }

        public UIElement Child
        {
            get { return _child; }
            set
            {
                // The old child is detached first so it can be parented elsewhere later.
                if (_child != null)
                    RemoveVisualChild(_child);
                _child = value;
                if (_child != null)
                    AddVisualChild(_child);
            }
        }

        protected override int VisualChildrenCount => _child == null ? 0 : 1;

        /// <summary>
        /// Ignores index; that holds only because VisualChildrenCount is at most 1.
        /// </summary>
        protected override Visual GetVisualChild(int index) => _child;

        protected override Size MeasureOverride(Size constraint)
        {
            _child?.Measure(constraint);
            // Reports the adorned element's size whatever the child asks for, so the overlay
            // covers it exactly.
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The child gets the whole final size, starting at the origin.
            _child?.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
