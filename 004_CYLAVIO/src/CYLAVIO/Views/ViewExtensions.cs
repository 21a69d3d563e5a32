using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CYLAVIO.Models.PointGroup;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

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

        /// <summary>The points of the group that stand where a selected point or block stands (within 0.0005 in X and Y).</summary>
        public static List<CogoPoint> GetCogoPoints(this SelectionSet ss, PointGroup pg)
        {
            var found = new List<CogoPoint>();
            if (ss == null || pg?.points == null) return found;
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in ss.GetObjectIds())
                {
                    DBObject obj = tr.GetObject(id, OpenMode.ForRead);
                    Point3d? at = obj is DBPoint d ? d.Position : obj is BlockReference b ? b.Position : (Point3d?)null;
                    if (at == null) continue;
                    found.AddRange(pg.points.Where(c => Math.Abs(c.Easting - at.Value.X) < 0.0005 && Math.Abs(c.Northing - at.Value.Y) < 0.0005 && !found.Contains(c)));
                }
                tr.Commit();
            }
            return found;
        }
    }
}
