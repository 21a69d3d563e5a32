using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace CYLAVIO.Views
{
    /// <summary>Control helpers the views call.</summary>
    public static class ViewExtensions
    {
        /// <summary>True when the box holds no text but white space.</summary>
        public static bool IsEmpty(this RichTextBox box) =>
            string.IsNullOrWhiteSpace(new TextRange(box.Document.ContentStart, box.Document.ContentEnd).Text);

        /// <summary>Every element of type T below the element in the visual tree, depth first.</summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T t) yield return t;
                foreach (T below in child.FindVisualChildren<T>()) yield return below;
            }
        }
    }
}
