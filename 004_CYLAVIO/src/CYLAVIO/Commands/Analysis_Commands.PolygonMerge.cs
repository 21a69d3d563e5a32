/*
 * Merges the selected lightweight polylines, circles, ellipses and splines into one united
 * outline. Each selected object is turned into a polyline, the polylines are checked, and regions
 * are built from them and united into one region. That region is exploded into boundary curves,
 * which are added to model space. Depending on a keyword choice, the source objects are then
 * erased. All database work runs inside one transaction that is committed only at the end. The two
 * helpers build a three-point arc from a ratio and turn an arc into a polyline bulge value.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;
using _ic = LanlaZa.ApplicationServices.Application;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using Teigha.Runtime;
using CYLAVIO.Extensions;

namespace CYLAVIO.Commands
{
    public partial class Analysis_Commands
    {
        #region "Functions"

        #region "Basics"

        /// <summary>
        /// Builds an arc from point to circleCenterPoint, which serves as the arc's end point. The
        /// arc passes through a third point pushed sideways from the chord midpoint, and the sign
        /// of radius picks the side.
        /// </summary>
        private static CircularArc2d CreateBulgeArc (Point2d point, Point2d circleCenterPoint, double radius)
        {
            double dist = point.GetDistanceTo(circleCenterPoint);
            Vector2d direction = circleCenterPoint - point;
            bool isRadiusNegative = (radius) < 0;
            Point2d midpoint = ((point + (circleCenterPoint - point) / 2));
            // The sideways offset is the size of radius times half the chord length, so radius
            // acts as a bulge-like ratio: with a chord of 10 and radius 0.5 the third point sits
            // 2.5 from the midpoint.
            double halfHeight = Math.Abs(radius) * dist / 2;
            // Turning the chord direction by 90 degrees gives the perpendicular. A negative radius
            // flips it to the opposite side of the chord.
            Vector2d offsetVector = ((direction.RotateBy(Functions_General.DEG2RAD(90.0))));
            if (isRadiusNegative)
                offsetVector = offsetVector.Negate();
            // The offset is scaled to unit length first, so only halfHeight sets the distance from
            // the midpoint.
            Point2d arcMidPoint = (midpoint + ((offsetVector / offsetVector.Length) * halfHeight));
            return new CircularArc2d(point, arcMidPoint, circleCenterPoint);
        }

        /// <summary>
        /// Returns the polyline bulge, tan(included angle / 4), negated for clockwise arcs. A
        /// semicircle has an angle of pi and gives a bulge of 1, or -1 when clockwise.
        /// </summary>
        private static double ComputeBulge (CircularArc2d arc)
        {
            double startAngle = arc.StartAngle;
            double endAngle = arc.EndAngle;
            double angle = endAngle - startAngle;

            if (arc.IsClockWise)
            {
                if (angle > Math.PI * 2)
                    angle -= Math.PI * 2;
            }
            else
            {
                // A counterclockwise arc whose end angle is below its start angle wraps past zero.
                // For example, start 3pi/2 and end pi/2 give -pi, which becomes pi, so the bulge
                // is 1.
                if (angle < 0)
                    angle += Math.PI * 2;
            }
            return Math.Tan(angle / 4) * ((arc.IsClockWise) ? -1 : 1);
        }

        #endregion

        #endregion

        #region "Commands"

        #region "MPG"

        [CommandMethod("CYLAVIO", "MPG_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/analysis/mpg/", "")]
        public void MPG_SP()
        {
            Document dwg = _ic.DocumentManager.MdiActiveDocument;
            Database db = dwg.Database;
            Editor ed = dwg.Editor;
            // The command only runs when LicenseKey equals 1. Any other value writes a message to
            // the command line and does nothing else.
            if (EntryPoint.LicenseKey != 1)
            {
                ed.WriteMessage("Das aktuelle Projekt ist nicht ganzzahlig im Projektsystem Koordinatenwerten gespeichert." + System.Environment.NewLine + "Das ist für aktuell nicht freigeschaltene Befehle zwecks einwandfreier Funktion erforderlich, und sollte sofern diese genutzt werden sollen, mit Hilfe der Funktion GKTR_SP gemäß Anleitung korrigiert werden!");
            }
            else
            {
                long PlanCountBefore = CYLAVIO.DB.Functions_DB.Get_Drawing_Plan_Overall_Number(db);
                // A drawing with no plan stops the command before any selection is made.
                if (PlanCountBefore == 0)
                {
                    System.Windows.Forms.MessageBox.Show("Die Zeichnung enthält keinen Plan!");
                }
                else
                {
                    TypedValue[] filterlist1 = new TypedValue[1];
                    // The DXF start-type filter limits the selection to the four entity types
                    // handled below.
                    filterlist1[0] = new TypedValue((int)DxfCode.Start, "LWPOLYLINE,CIRCLE,ELLIPSE,SPLINE");
                    SelectionFilter filter1 = new SelectionFilter(filterlist1);
                    PromptSelectionResult acSSPrompt = ed.GetSelection(filter1);
                    // Check the status of the selection
                    if (acSSPrompt.Status != PromptStatus.OK)
                    {
                        return;
                    }
                    ObjectId[] ObjIDs = acSSPrompt.Value.GetObjectIds();
                    DBObjectCollection RegionCollection1 = new DBObjectCollection();
                    DBObjectCollection RegionCollection = new DBObjectCollection();
                    bool addPointsToPolyline = true;
                    List<string> availableActions = new List<string>();
                    availableActions.Add(EntryPoint.readLangValue("Update_new_Items"));
                    availableActions.Add(EntryPoint.readLangValue("Update_Selected_Items"));
                    // The keyword prompt starts on the choice stored in mpgKeywordIndex, so the
                    // user's last choice becomes the default next time. A null result means the
                    // prompt was cancelled.
                    string keyword = ed.getKeywordSelection(EntryPoint.readLangValue("Construct_MPG_contour_without_delimited_ends"), availableActions, Analysis_Commands.mpgKeywordIndex);
                    if (keyword == null)
                        return;
                    // Picking the "Update_new_Items" keyword sets addPointsToPolyline. That flag
                    // later causes the source objects to be erased.
                    addPointsToPolyline = (keyword == EntryPoint.readLangValue("Update_new_Items"));
                    Analysis_Commands.mpgKeywordIndex = availableActions.IndexOf(keyword);
                    ObjectIdCollection deleteColl = new ObjectIdCollection();
                    // A single transaction covers every read and write. The early returns below
                    // leave before Commit, and then the finally block only disposes the
                    // transaction, so nothing is kept.
                    Transaction Tr = db.TransactionManager.StartTransaction();
                    try
                    {
                        BlockTable BlockTbl = (BlockTable)Tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                        BlockTableRecord BlockTblRec = (BlockTableRecord)Tr.GetObject(BlockTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                        foreach (ObjectId obId in ObjIDs)
                        {
                            // Every selected id is recorded here, whatever its type, so the
                            // originals can be erased by id later.
                            int index = deleteColl.Add(obId);
                            DBObject obj = (DBObject)Tr.GetObject(obId, OpenMode.ForWrite);
                            // Splines, circles and ellipses are converted into new in-memory
                            // polylines. Any other selected object, which by the filter is a
                            // lightweight polyline, is added to the collection itself.
                            if (obj is Spline)
                            {
                                Spline splin = obj as Spline;
                                Polyline polySpliJig = splin.ToPolyline() as Polyline;
                                int i = RegionCollection1.Add(polySpliJig);
                            }
                            else if (obj is Circle)
                            {
                                Circle circ = obj as Circle;
                                Polyline polyCircDxf = CYLAVIO.DB.Functions_DB.Entity_To_PolyLine(circ, (short)ModelDescription.MODEL_POLYDRAW);
                                int i = RegionCollection1.Add(polyCircDxf);
                            }
                            else if (obj is Ellipse)
                            {
                                Ellipse ellip = obj as Ellipse;
                                Polyline polyEllip = ellip.ToPolyline();
                                RegionCollection1.Add((DBObject)polyEllip);
                            }
                            else
                            {
                                int i = RegionCollection1.Add((DBObject)obj);
                            }
                        }
                        // Every polyline must have its normal along +Z or -Z and at least two
                        // vertices. The first one that fails shows a message box and ends the
                        // command before anything is committed.
                        foreach (DBObject obj in RegionCollection1) {
                            if (obj is Polyline) {
                                Polyline polyX = (Polyline)obj;
                                bool polyXisUCS = polyX.Normal.Equals((Vector3d)Vector3d.ZAxis) || polyX.Normal == -Vector3d.ZAxis;
                                if (!polyXisUCS) {
                                    System.Windows.Forms.MessageBox.Show("Eine der ausgewählten Polylines ist nicht im Benutzerkoordinaten-Weltsystem!");
                                    return;
                                }
                                if (polyX.NumberOfVertices < 2) {
                                    System.Windows.Forms.MessageBox.Show("Die Bezugspolylinie muss mindestens 2 Knoten besitzen!");
                                    return;
                                }
                            }
                        }
                        // Regions are built from the collected curves. An empty result means the
                        // curves formed no closed area.
                        RegionCollection = Region.CreateFromCurves(RegionCollection1);
                        if (RegionCollection.Count == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("Aus der Auswahl konnte keine Region erstellt werden!");
                            return;
                        }
                        Region unionRegion = (Region)RegionCollection[0];
                        // Every further region is united into the first one. The first region then
                        // holds the whole merged area.
                        for (int i=1; i<RegionCollection.Count; i++)
                        {
                            unionRegion.BooleanOperation(BooleanOperationType.BoolUnite, (Region)RegionCollection[i]);
                        }
                        // Exploding the united region yields its boundary curves, each added to
                        // model space.
                        DBObjectCollection CurveCollection = new DBObjectCollection(); unionRegion.Explode(CurveCollection);
                        // The regions were never added to the database, so they are disposed once
                        // their boundary curves have been extracted. This includes the united
                        // region.
                        foreach (DBObject obj in RegionCollection)
                        {
                            obj.Dispose();
                        }
                        // Each boundary curve is appended to model space and registered with the
                        // transaction, so it is kept when the transaction commits.
                        foreach (DBObject obj in CurveCollection)
                        {
                            Entity polyMnt = (Entity)obj;
                            ObjectId PolyId = BlockTblRec.AppendEntity(polyMnt);
                            Tr.AddNewlyCreatedDBObject(polyMnt, true);
                            // Each polyline boundary is forced closed so the new outline encloses its area.
                            if (polyMnt is Polyline)
                                ((Polyline)polyMnt).Closed = true;
                        }
                        // This branch runs only when the "new items" keyword was chosen. It
                        // disposes the collected polylines and then erases every originally
                        // selected object through its recorded id.
                        if (addPointsToPolyline)
                        {
                            foreach (DBObject obj in RegionCollection1)
                            {
                                obj.Dispose();
                            }
                            foreach (ObjectId deleteObjID in deleteColl)
                            {
                                Entity delObj = (Entity)Tr.GetObject(deleteObjID, OpenMode.ForWrite);
                                delObj.Erase();
                            }
                        }
                        // Commit makes the new outline curves and any erasures permanent.
                        // Returning at any earlier point discards them.
                        Tr.Commit();
                    }
                    finally {
                        if (Tr != null) Tr.Dispose();
                    }
                }
            }
        }
        #endregion
 
         #endregion

    }
}
