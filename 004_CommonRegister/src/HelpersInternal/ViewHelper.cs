using System.Windows;
using System.Windows.Media;
using CommonRegister.Helpers;

namespace CommonRegister.HelpersInternal
{
    internal static class ViewHelper
    {
        /// <summary>The text for a key, or the key itself where no text is defined.</summary>
        public static string GetResource(string key)
        {
            // The key also comes back when the stored value is not a string.
            return ResourceDictionaryHelper.LanguageResource[key] as string ?? key;
        }

        public static void ClipCircle(FrameworkElement element)
        {
            if (element == null)
            {
                return;
            }
            // The circle fits the shorter side: 80x60 gives radius 30 centred at (40,30). Call it
            // after layout, because ActualWidth is 0 before.
            double radius = System.Math.Min(element.ActualWidth, element.ActualHeight) / 2;
            element.Clip = new EllipseGeometry(new Point(element.ActualWidth / 2, element.ActualHeight / 2), radius, radius);
        }

        public static void SetFlowDirection(FrameworkElement element, FlowDirection direction)
        {
            element.FlowDirection = direction;
        }
    }
}
