using System.Windows;
using System.Windows.Media;

namespace LanviTia.Generic.Infastructure
{
    public static class VisualTreeHelpers
    {
        /// <summary>
        /// Walks up the visual tree from current, itself included, and returns the first element
        /// of type T, or null when none is found.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            while (current != null)
            {
                T found = current as T;
                if (found != null)
                    return found;

                current = VisualTreeHelper.GetParent(current);
            }
            return null;
        }
    }
}
