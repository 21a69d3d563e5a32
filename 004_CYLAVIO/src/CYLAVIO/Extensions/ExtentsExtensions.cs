/*
 * Helpers for axis-aligned bounding boxes: zooming the active editor view to a box, and reading
 * its center, width and height. There are also helpers to build a box from two points and to turn
 * a box into a closed rectangular polyline. ZoomTo is the only member that touches the active
 * document. It holds a document lock while it rewrites the current view record and pushes it back
 * to the editor.
 */
using System;

using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Runtime;

using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

namespace CYLAVIO.Extensions
{
    public static class ExtentsExtensions
    {
        /// <summary>
        /// factor scales the zoom: 2.0 halves the view height and width, showing the area twice as
        /// large, while 1.0 fits the box.
        /// </summary>
        public static void ZoomTo(this Extents3d ext, double factor = 1.0)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            // The lock is released in the finally block, so it is freed even when any step of the
            // view update throws.
            DocumentLock acGsDocLock = doc.LockDocument();

            try
            {
                using (var acCurView = ed.GetCurrentView())
                {
                    var matWCS2DCS = new Matrix3d();

                    // View-to-world transform: view plane, then target offset, then twist; its
                    // inverse maps the box into view coordinates.
                    matWCS2DCS = Matrix3d.PlaneToWorld(acCurView.ViewDirection);
                    matWCS2DCS = Matrix3d.Displacement(acCurView.Target - Point3d.Origin) * matWCS2DCS;
                    matWCS2DCS = Matrix3d.Rotation(-acCurView.ViewTwist, acCurView.ViewDirection, acCurView.Target) * matWCS2DCS;

                    // Maps the box into view coordinates so that its X/Y spans match the view's
                    // width and height directions.
                    ext.TransformBy(matWCS2DCS.Inverse());

                    double ViewRatio;
                    ViewRatio = acCurView.Width / acCurView.Height;

                    double viewWidth, viewHeight;

                    viewWidth = ext.MaxPoint.X - ext.MinPoint.X;
                    viewHeight = ext.MaxPoint.Y - ext.MinPoint.Y;

                    // Widens the height to keep the view aspect ratio. For a 400x200 view (ratio
                    // 2) and a box 100 wide by 20 high, 100 > 40, so the height becomes 50.
                    if (viewWidth > (viewHeight * ViewRatio)) viewHeight = viewWidth / ViewRatio;

                    Point2d NewCentrePoint;
                    NewCentrePoint = new Point2d((ext.MaxPoint.X + ext.MinPoint.X) / 2.0, (ext.MaxPoint.Y + ext.MinPoint.Y) / 2.0);

                    acCurView.Height = viewHeight / factor;
                    acCurView.Width = viewWidth / factor;
                    // The center is taken in view coordinates after the transform, matching the
                    // coordinate space that CenterPoint uses.
                    acCurView.CenterPoint = NewCentrePoint;

                    ed.SetCurrentView(acCurView);
                }
            }
            finally
            {
                acGsDocLock.Dispose();
            }
        }

        public static Point3d getCenter(this Extents3d ext)
        {
            Point3d p = new Point3d();

            Point3d min = ext.MinPoint;
            double minx = min.X;
            double miny = min.Y;

            Point3d max = ext.MaxPoint;
            double maxx = max.X;
            double maxy = max.Y;

            // Z is forced to 0, whatever the box's Z range.
            p = new Point3d((minx + maxx) / 2.0, (miny + maxy) / 2.0, 0);

            return p;
        }

        public static double getWidth(this Extents3d ext)
        {
            Point3d min = ext.MinPoint;
            double minx = min.X;
            Point3d max = ext.MaxPoint;
            double maxx = max.X;
            // Math.Abs makes the result non-negative whatever the order of the corners.
            return Math.Abs(maxx - minx);
        }

        public static double getHeight(this Extents3d ext)
        {
            Point3d min = ext.MinPoint;
            double miny = min.Y;
            Point3d max = ext.MaxPoint;
            double maxy = max.Y;
            return Math.Abs(maxy - miny);
        }

        /// <summary>
        /// The points can be given in any order, since AddPoint grows the box to cover each one.
        /// </summary>
        public static Extents3d getExtent(Point3d p1, Point3d p2)
        {
            Extents3d ext = new Extents3d();
            ext.AddPoint(p1);
            ext.AddPoint(p2);
            return ext;
        }

        /// <summary>
        /// Vertices run min corner, +X, max corner, +Y, counter-clockwise in XY with zero bulge and
        /// width. Z values are dropped.
        /// </summary>
        public static Polyline getRectangle(this Extents3d ext)
        {
            Polyline pline = new Polyline();

            pline.AddVertexAt(pline.NumberOfVertices, new Point2d(ext.MinPoint.X, ext.MinPoint.Y), 0, 0, 0);
            pline.AddVertexAt(pline.NumberOfVertices, new Point2d(ext.MaxPoint.X, ext.MinPoint.Y), 0, 0, 0);
            pline.AddVertexAt(pline.NumberOfVertices, new Point2d(ext.MaxPoint.X, ext.MaxPoint.Y), 0, 0, 0);
            pline.AddVertexAt(pline.NumberOfVertices, new Point2d(ext.MinPoint.X, ext.MaxPoint.Y), 0, 0, 0);

            pline.Closed = (true);

            return pline;
        }
    }
}
