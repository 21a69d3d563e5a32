/*
 * Moves the active editor's view to frame either a set of drawing entities or a set of CogoPoints.
 * ZoomToPoints takes the points' Easting/Northing bounds, pads them and hands them to a private
 * overload that centres the current view on that box. setCurrentView adds one id to the collection
 * from Helpers.UCS.getIDCol and passes it to ZoomObjects. ZoomObjects locks the document, combines
 * the entities' extents in display coordinates, keeps the view's aspect ratio and scales by
 * factor. Both paths read the view with GetCurrentView, change it and write it back with
 * SetCurrentView.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.PointGroup;
using System.Linq;
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace CYLAVIO.Extensions
{
    public class Zoom
    {
        public Zoom()
        {

        }
        public static void setCurrentView(ObjectId id, double factor = 1)
        {
            ObjectIdCollection idCol;
            idCol = Helpers.UCS.getIDCol();
            idCol.Add(id);
            ZoomObjects(idCol, factor);
        }
        public static void ZoomToPoints(List<CogoPoint> points)
        {
            if (points == null || points.Count == 0)
                return;

            // Easting becomes X and Northing becomes Y.
            double minNorthing = points.Min(p => p.Northing);
            double minEasting = points.Min(p => p.Easting);
            double maxNorthing = points.Max(p => p.Northing);
            double maxEasting = points.Max(p => p.Easting);

            Point3d min = new Point3d(minEasting, minNorthing, 0);
            Point3d max = new Point3d(maxEasting, maxNorthing, 0);

            // Add padding around the points
            min = min.TransformBy(Matrix3d.Displacement(new Vector3d(-1, -1, 0)));
            // Pads each side by one drawing unit. Example: eastings 10..20 and northings 5..8 give
            // corners (9,4) and (21,9). The view is then centred at (15,6.5), 12 wide and 5 high.
            max = max.TransformBy(Matrix3d.Displacement(new Vector3d(1, 1, 0)));

            ZoomToPoints(min, max);
        }
        /// <summary>
        /// Sets the view straight from the box, without locking the document and without adjusting
        /// for the view's aspect ratio.
        /// </summary>
        private static void ZoomToPoints(Point3d lowerleft, Point3d upperright)
        {
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            // Clears the implied (pickfirst) selection before the view changes.
            editor.SetImpliedSelection(new ObjectId[] { });
            ViewTableRecord view = editor.GetCurrentView();
            view.CenterPoint = new Point2d((lowerleft.X + upperright.X) / 2.0, (lowerleft.Y + upperright.Y) / 2.0);
            view.Height = upperright.Y - lowerleft.Y;
            view.Width = upperright.X - lowerleft.X;
            editor.SetCurrentView(view);
        }
        public static void ZoomObjects(ObjectIdCollection idCol, double factor = 1)
        {
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = document.Database;
            LanlaZa.EditorInput.Editor editor = document.Editor;

            // Returns before taking the document lock or starting a transaction, so an empty
            // collection leaves the view unchanged.
            if (idCol.Count == 0)
                return;

            using (DocumentLock acDocLock = document.LockDocument())
            {
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    using (var view = editor.GetCurrentView())
                    {                        // Build the WCS to DCS transformation of the view
                        // Builds display-to-world from view direction, target and twist, and then
                        // inverts it. Extents measured in screen axes stay correct on rotated or
                        // twisted views.
                        Matrix3d matWCS2DCS; matWCS2DCS = Matrix3d.PlaneToWorld(view.ViewDirection);
                        matWCS2DCS = Matrix3d.Displacement(view.Target - Point3d.Origin) * matWCS2DCS;
                        matWCS2DCS = Matrix3d.Rotation(-view.ViewTwist, view.ViewDirection, view.Target) * matWCS2DCS;
                        matWCS2DCS = matWCS2DCS.Inverse();
                        // Get the extents of the objects
                        Entity ent1 = (Entity)tr.GetObject(idCol[0], OpenMode.ForRead);
                        Extents3d extents = ent1.GeometricExtents;
                        extents.TransformBy(matWCS2DCS);
                        // Starts at index 1 because the first entity seeded the extents.
                        for (int p = 1; p < idCol.Count; p += 1)
                        {
                            Entity ent = (Entity)tr.GetObject(idCol[p], OpenMode.ForRead);
                            Extents3d entExtent = ent.GeometricExtents;
                            entExtent.TransformBy(matWCS2DCS);
                            extents.AddExtents(entExtent);
                        }
                        // Calculate the ratio between the width and height of the current view
                        double ratio; ratio = view.Width / view.Height;
                        // Calculate the new width, height and center of the view
                        double width; width = extents.MaxPoint.X - extents.MinPoint.X;
                        double height; height = extents.MaxPoint.Y - extents.MinPoint.Y;
                        // Grows only the height when the box is wider than the view's proportions.
                        // Example: ratio 2 and extents 10 by 2 give 10 > 4, so height becomes 5.
                        if (width > (height * ratio))
                            height = width / ratio;
                        Point2d center; center = new Point2d((extents.MaxPoint.X + extents.MinPoint.X) / 2.0,
                        (extents.MaxPoint.Y + extents.MinPoint.Y) / 2.0);
                        // Dividing by factor zooms in when factor is above 1 and out when it is
                        // below 1.
                        view.Height = height / factor;
                        view.Width = width / factor;
                        view.CenterPoint = center;
                        editor.SetCurrentView(view);
                        // The transaction only reads entities.
                        tr.Commit();
                    }
                }
            }
        }
    }
}
