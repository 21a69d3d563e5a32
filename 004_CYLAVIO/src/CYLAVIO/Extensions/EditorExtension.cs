/*
 * Extension methods on the CAD editor compute rectangles around the current view, move the view to
 * given extents, and prompt the user for polylines, keywords, a traced boundary or a preselected
 * entity. The extent methods read the current ViewTableRecord and build a corner pair around its
 * centre from its width and height, scaled by resource constants. Three of them then place the
 * corners through a frame built from the view direction, twist and target. Zoom works the other
 * way: it maps world extents into view-plane coordinates and writes width, height and centre back
 * with SetCurrentView, and ZoomExtents feeds it the database extents. No state is kept between
 * calls, and each view method reads the current view afresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Singletons;

namespace CYLAVIO.Extensions
{
    public static class EditorExtension
    {
        /// <summary>
        /// The larger of width and height sets a single half-side, so the box is square. For
        /// example, width 300 and height 200 give size 300, and both corners sit size divided by
        /// the resource constant away from the centre in X and in Y.
        /// </summary>
        public static Extents3d GetVisibleSquareWcsExtents(this Editor ed)
        {
            ViewTableRecord vd = ed.GetCurrentView();

            Point2d centreCoord = vd.CenterPoint;
            double height = vd.Height;
            double width = vd.Width;
            double size = Math.Max(width, height);

            double estimatedTolerance = size / ResourceConstants.ReadDouble(190432);
            Point3d topLeft = new Point3d(centreCoord.X - estimatedTolerance, centreCoord.Y - estimatedTolerance, 0);
            Point3d bottomRight = new Point3d(centreCoord.X + estimatedTolerance, centreCoord.Y + estimatedTolerance, 0);

            // The frame is right-handed: x is whatever perpendicular GetPerpendicularVector
            // returns for the view direction, and y is viewDir crossed with x. Its in-plane
            // orientation therefore depends on that library choice until the twist is applied.
            Vector3d viewDir = vd.ViewDirection.GetNormal();
            double twist = vd.ViewTwist;
            Vector3d xAxis = viewDir.GetPerpendicularVector().GetNormal();
            Vector3d yAxis = viewDir.CrossProduct(xAxis).GetNormal();
            // The twist rotation about the view direction is applied only when the twist differs
            // from the resource constant it is compared with.
            if (twist != ResourceConstants.ReadDouble(190456))
            {
                Matrix3d twistRotation = Matrix3d.Rotation(twist, viewDir, Point3d.Origin);
                xAxis = xAxis.TransformBy(twistRotation);
                yAxis = yAxis.TransformBy(twistRotation);
            }

            // AlignCoordinateSystem maps the world origin and axes onto the target and the x, y
            // and view-direction axes. A corner (a, b, 0) therefore comes out at target + a·xAxis
            // + b·yAxis.
            Matrix3d worldToEye = Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, vd.Target, xAxis, yAxis, viewDir);

            Point3d ucsTopLeftPoint = topLeft.TransformBy(worldToEye);
            Point3d ucsBottomRightPoint = bottomRight.TransformBy(worldToEye);

            return new Extents3d(ucsTopLeftPoint, ucsBottomRightPoint);
        }

        /// <summary>
        /// Follows the same steps as the square variant, except that X and Y offsets come
        /// separately from width and height, each divided by its own resource constant, so the box
        /// keeps the view's aspect ratio.
        /// </summary>
        public static Extents3d GetVisibleWcsExtents(this Editor ed)
        {
            ViewTableRecord vd = ed.GetCurrentView();

            Point2d centreCoord = vd.CenterPoint;
            double height = vd.Height;
            double width = vd.Width;

            Point3d topLeft = new Point3d(centreCoord.X - width / ResourceConstants.ReadDouble(190480), centreCoord.Y - height / ResourceConstants.ReadDouble(190488), 0);
            Point3d bottomRight = new Point3d(centreCoord.X + width / ResourceConstants.ReadDouble(190504), centreCoord.Y + height / ResourceConstants.ReadDouble(190512), 0);

            Vector3d viewDir = vd.ViewDirection.GetNormal();
            double twist = vd.ViewTwist;
            Vector3d xAxis = viewDir.GetPerpendicularVector().GetNormal();
            Vector3d yAxis = viewDir.CrossProduct(xAxis).GetNormal();
            if (twist != ResourceConstants.ReadDouble(190468))
            {
                Matrix3d twistRotation = Matrix3d.Rotation(twist, viewDir, Point3d.Origin);
                xAxis = xAxis.TransformBy(twistRotation);
                yAxis = yAxis.TransformBy(twistRotation);
            }

            Point3d targetPt = vd.Target;

            Point3d ucsTopLeftPoint = new Point3d();
            Point3d ucsBottomRightPoint = new Point3d();

            Matrix3d viewMat = Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, targetPt, xAxis, yAxis, viewDir);

            ucsTopLeftPoint = topLeft.TransformBy(viewMat);
            ucsBottomRightPoint = bottomRight.TransformBy(viewMat);

            return new Extents3d(ucsTopLeftPoint, ucsBottomRightPoint);
        }

        /// <summary>
        /// Repeats the computation of GetVisibleWcsExtents step for step, but reads its four
        /// divisors and its twist comparison value from different resource keys.
        /// </summary>
        public static Extents3d GetVisibleDrawingExtent(this Editor ed)
        {
            ViewTableRecord vd = ed.GetCurrentView();

            Point2d centreCoord = vd.CenterPoint;
            double height = vd.Height;
            double width = vd.Width;

            Point3d topLeft = new Point3d(centreCoord.X - width / ResourceConstants.ReadDouble(190536), centreCoord.Y - height / ResourceConstants.ReadDouble(190544), 0);
            Point3d bottomRight = new Point3d(centreCoord.X + width / ResourceConstants.ReadDouble(190560), centreCoord.Y + height / ResourceConstants.ReadDouble(190568), 0);

            Vector3d viewDir = vd.ViewDirection.GetNormal();
            double twist = vd.ViewTwist;
            Vector3d xAxis = viewDir.GetPerpendicularVector().GetNormal();
            Vector3d yAxis = viewDir.CrossProduct(xAxis).GetNormal();
            if (twist != ResourceConstants.ReadDouble(190584))
            {
                Matrix3d twistRotation = Matrix3d.Rotation(twist, viewDir, Point3d.Origin);
                xAxis = xAxis.TransformBy(twistRotation);
                yAxis = yAxis.TransformBy(twistRotation);
            }

            Matrix3d worldToEye = Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, vd.Target, xAxis, yAxis, viewDir);

            Point3d ucsTopLeftPoint = topLeft.TransformBy(worldToEye);
            Point3d ucsBottomRightPoint = bottomRight.TransformBy(worldToEye);

            return new Extents3d(ucsTopLeftPoint, ucsBottomRightPoint);
        }

        /// <summary>
        /// Returns the matrix that transforms world coordinates to the eye coordinates of the view.
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public static Matrix3d WorldToEye(this AbstractViewTableRecord view)
        {
            Matrix3d worldToPlane = Matrix3d.WorldToPlane(view.ViewDirection);
            Point3d target = view.Target;
            Vector3d targetVector = target.GetAsVector();

            // The product applies right to left: first the twist rotation about the view direction
            // through the target, then the shift by minus the target, then the projection onto the
            // plane normal to the view direction. Zoom builds the same product inline.
            return worldToPlane * Matrix3d.Displacement(targetVector.Negate()) *
                Matrix3d.Rotation(view.ViewTwist, view.ViewDirection, view.Target);
        }

        /// <summary>
        /// Corners are the centre minus and plus the (width, height) vector scaled by a resource
        /// factor, with no view direction or twist applied. For centre (10,20), width 40, height 30
        /// and factor f, p1 is (10−40f, 20−30f). Both Z values come from resource constants.
        /// </summary>
        public static Extents3d CalculateViewCorners(this Editor ed)
        {
            ViewTableRecord vd = ed.GetCurrentView();
            Point2d centreCoord;
            centreCoord = vd.CenterPoint;
            Vector2d displacementVector;
            displacementVector = new Vector2d(
                vd.Width,
                vd.Height);
            Point2d p1 = centreCoord - displacementVector * ResourceConstants.ReadDouble(190596);
            Point2d p2 = centreCoord + displacementVector * ResourceConstants.ReadDouble(190604);
            return new Extents3d(new Point3d(p1.X, p1.Y, ResourceConstants.ReadDouble(190612)), new Point3d(p2.X, p2.Y, ResourceConstants.ReadDouble(190620)));
        }


        /// <summary>
        /// Unlike GetVisibleSquareWcsExtents, which uses the larger side, this builds the square
        /// from the view height alone, so a wide view is cut off at the sides.
        /// </summary>
        public static Extents3d CalculateViewCornersSquare(this Editor ed)
        {
            ViewTableRecord vd = ed.GetCurrentView();
            Point2d centreCoord;
            centreCoord = vd.CenterPoint;
            Vector2d displacementVector;
            displacementVector = new Vector2d(
                vd.Height,
                vd.Height);
            Point2d p1 = centreCoord - displacementVector * ResourceConstants.ReadDouble(190628);
            Point2d p2 = centreCoord + displacementVector * ResourceConstants.ReadDouble(190636);
            return new Extents3d(new Point3d(p1.X, p1.Y, ResourceConstants.ReadDouble(190644)), new Point3d(p2.X, p2.Y, ResourceConstants.ReadDouble(190652)));
        }

        /// <summary>
        /// Keeps prompting until a closed polyline is picked. Returns ObjectId.Null as soon as the
        /// prompt ends with any status other than OK. The exact-match flag on AddAllowedClass
        /// admits only the Polyline class itself.
        /// </summary>
        public static ObjectId SelectClosedPolyline(this Editor ed)
        {
            ObjectId polyid = ObjectId.Null;
            while (true)
            {
                PromptEntityOptions opts = new PromptEntityOptions("\nSelect a closed polyline: ");
                opts.SetRejectMessage("Polyline is not closed");
                opts.AddAllowedClass(typeof(Polyline), true);
                PromptEntityResult sel = ed.GetEntity(opts);
                if (sel.Status == PromptStatus.OK)
                {
                    // A read-only transaction is opened just to check Closed. It is committed on
                    // both the accept path and the retry path before the using block disposes it.
                    using (Transaction trans = sel.ObjectId.Database.TransactionManager.StartTransaction())
                    {
                        Polyline poly = trans.GetObject(sel.ObjectId, OpenMode.ForRead) as Polyline;
                        if ((poly != null) && (poly.Closed))
                        {
                            polyid = sel.ObjectId;
                            // The commit has to come before break, because break leaves the using
                            // block and skips the commit below.
                            trans.Commit();
                            break; //Exit the while loop. We got a valid polyline;
                        }
                        else
                        {
                            ed.WriteMessage("\nPolyline is not closed, Try again.");
                        }
                        trans.Commit();
                    }
                }
                else break; //Exit the while loop. The user most either cancelled or no polyline was selected.
            }
            return polyid;
        }

        /// <summary>
        /// Mirrors SelectClosedPolyline with the test inverted to accept only open polylines.
        /// Pressing Enter or Escape ends the prompt with a status other than OK, which returns
        /// ObjectId.Null, so callers must treat Null as "none chosen".
        /// </summary>
        public static ObjectId SelectOpenPolyline(this Editor ed)
        {
            ObjectId polyid = ObjectId.Null;
            while (true)
            {
                PromptEntityOptions opts = new PromptEntityOptions("\nSelect an open polyline or press Enter for none: ");
                opts.SetRejectMessage("No open polylines selected, the drawing is not surrounded by units.");
                opts.AddAllowedClass(typeof(Polyline), true);
                PromptEntityResult sel = ed.GetEntity(opts);
                if (sel.Status == PromptStatus.OK)
                {
                    using (Transaction trans = sel.ObjectId.Database.TransactionManager.StartTransaction())
                    {
                        Polyline poly = trans.GetObject(sel.ObjectId, OpenMode.ForRead) as Polyline;
                        if ((poly != null) && (!poly.Closed))
                        {
                            polyid = sel.ObjectId;
                            trans.Commit();
                            break; //Exit the while loop. We got a valid polyline;
                        }
                        else
                        {
                            ed.WriteMessage("\nNo open polylines selected, Try again.");
                        }
                        trans.Commit();
                    }
                }
                else break; //Exit the while loop. The user most either cancelled or no polyline was selected.
            }
            return polyid;
        }


        public static void Zoom(this Editor ed, Extents3d ext)
        {
            if (ed == null)
                throw new ArgumentNullException("ed");

            ViewTableRecord view = ed.GetCurrentView();

            try
            {
                // The extents are first moved into view-plane coordinates so that width and height
                // are measured along the view's own axes. Afterwards the view's width, height and
                // centre all describe the same transformed box.
                Matrix3d worldTransform = Matrix3d.WorldToPlane(view.ViewDirection) *
                                          Matrix3d.Displacement(Point3d.Origin - view.Target) *
                                          Matrix3d.Rotation(view.ViewTwist, view.ViewDirection, view.Target);
                ext.TransformBy(worldTransform);
                view.Width = ext.MaxPoint.X - ext.MinPoint.X;
                view.Height = ext.MaxPoint.Y - ext.MinPoint.Y;
                // The centre is the sum of the min and max coordinates divided by resource
                // constants. For a transformed box from (0,0) to (100,50) with divisor c, the
                // centre is (100/c, 50/c), and width and height are 100 and 50.
                Point2d zoomTarget = new Point2d((ext.MaxPoint.X + ext.MinPoint.X) / ResourceConstants.ReadDouble(190704), (ext.MaxPoint.Y + ext.MinPoint.Y) / ResourceConstants.ReadDouble(190712));
                view.CenterPoint = zoomTarget;
                ed.SetCurrentView(view);
            }
            finally
            {
                // The view record is disposed after use whether or not SetCurrentView succeeded.
                if (view != null)
                {
                    view.Dispose();
                }
            }
        }

        public static void ZoomExtents(this Editor ed)
        {
            Database db = ed.Document.Database;
            // UpdateExt(true) refreshes the stored extents first, so the values read below match
            // the current geometry rather than stale header values.
            db.UpdateExt(true);
            try
            {
                // TILEMODE is compared with a resource constant to choose between the paper-space
                // (P-prefixed) extents and the model-space extents.
                Extents3d ext = ((short)Application.GetSystemVariable("TILEMODE") != ResourceConstants.ReadInt32(190724) ? new Extents3d(db.Pextmin, db.Pextmax) : new Extents3d(db.Extmin, db.Extmax));

                ed.Zoom(ext);
            }
            catch (Teigha.Runtime.Exception ex)
            {
                ed.WriteMessage("zoom extents failed with {0}.\n", ex.ErrorStatus);
            }
        }

        /// <summary>
        /// Adds every keyword in list order and makes the one at defaultValueIndex the default. An
        /// empty list, or an index outside the list, makes the list indexer throw before the prompt
        /// appears.
        /// </summary>
        public static string getKeywordSelection(this Editor ed, string message, List<string> keywords, int defaultValueIndex = 0)
        {
            PromptKeywordOptions optsYesNoEscape = new PromptKeywordOptions(message);
            foreach (string keyword in keywords)
            {
                optsYesNoEscape.Keywords.Add(keyword);
            }
            optsYesNoEscape.Keywords.Default = keywords[defaultValueIndex];

            PromptResult idYesNoEscape = ed.GetKeywords(optsYesNoEscape);

            // Any status other than OK, Cancel included, yields null, so callers can't tell a
            // cancel from other failures.
            if (idYesNoEscape.Status == PromptStatus.Cancel ||
                idYesNoEscape.Status != PromptStatus.OK) return null;

            return idYesNoEscape.StringResult;
        }

        public static Entity TraceBoundary(this Editor ed, Point3d p)
        {
            Entity ent = null;
            try
            {
                // The instance method Editor.TraceBoundary takes precedence over this extension of
                // the same name, so this call does not recurse. The true argument is passed
                // through to the editor's tracing call.
                DBObjectCollection col = ed.TraceBoundary(p, true);
                // Only when the collection is larger than the resource constant is an element
                // taken at the index read from another constant. The element is cast with as, so a
                // non-Entity result also comes back as null.
                if (col.Count > ResourceConstants.ReadInt32(190756))
                {
                    ent = col[ResourceConstants.ReadInt32(190760)] as Entity;
                }
            }
            catch (Teigha.Runtime.Exception)
            {
                ent = null;
            }
            return ent;
        }

        /// <summary>
        /// SelectImplied reads the selection made before the command started. When several objects
        /// are selected, only the id at the resource-constant index is returned.
        /// </summary>
        public static ObjectId GetSelectedEntity(this Editor ed)
        {
            PromptSelectionResult selection = ed.SelectImplied();

            if (selection.Status == PromptStatus.OK)
            {
                return selection.Value.GetObjectIds()[ResourceConstants.ReadInt32(190768)];
            }
            else
            {
                // No preselection, or any status other than OK, gives ObjectId.Null rather than
                // starting a new prompt.
                return ObjectId.Null;
            }
        }
    }
}
