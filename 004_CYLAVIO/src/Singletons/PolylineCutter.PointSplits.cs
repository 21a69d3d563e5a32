/*
 * Cuts a polyline into consecutive pieces at given points and adds polylines to the drawing's
 * model space. For each point, SplitPolylines builds a 50-unit cut line from the point, turned
 * away from the local direction of polyCutedLine by an angle derived from offset. It then cuts the
 * current remainder with that line, keeps the piece whose end lies at the point, and carries the
 * other piece forward as the new remainder. The points are therefore consumed in collection order,
 * each one cutting what the earlier ones left. The two add methods write entities through one
 * transaction each.
 */
using Teigha.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
 internal partial class PolylineCutter
 {
        /// <summary>
        /// Returns the pieces in cut order, followed by the final remainder when the last cut
        /// succeeded. A point that yields fewer than two pieces is skipped.
        /// </summary>
        public static List<SP_Polyline> SplitPolylines(
      Point3dCollection points, 
      SP_Polyline previosSegment, 
      SP_Polyline polyCutedLine, 
      Point3d pilePoint, 
      double offset)
  {
            List<CutLine> cutLines = new List<CutLine>();
            List<SP_Polyline> pCutted = new List<SP_Polyline>();
            List<SP_Polyline> tempCutted = new List<SP_Polyline>();

            SP_Polyline previos = previosSegment;

            // offset is passed to Math.Sin and Math.Cos, so it is an angle in radians.
            double offsetAbsVal = offset;
            double offsetAbsVal1 = offsetAbsVal;
            foreach (Point3d point3d in points)
      {
                CutLine cutline = new CutLine();
                try
                {
                    // A fresh Polyline is obtained and disposed for every point.
                    Polyline polyline = polyCutedLine.getPolyline(false);
                    try
                    {
                        double distAtPoint = polyline.GetDistAtPoint(point3d);
                        // The integer part of the parameter at the point is the index of the
                        // segment holding it.
                        int segmentIndex = (int)polyline.GetParameterAtPoint(point3d);
                        SegmentType segmentType = polyline.GetSegmentType(segmentIndex);
                        bool flag = segmentType == SegmentType.Line;
                        if (flag)
                        {
                            LineSegment3d segment = polyline.GetLineSegmentAt(segmentIndex);
                            Line line = new Line(segment.StartPoint, segment.EndPoint);
                            try
                            {
                                Vector3d vector3d = line.StartPoint.GetVectorTo(line.EndPoint);
                                Vector3d vector3d2 = vector3d.GetNormal();
                                // Turns the unit direction (tx, ty) by (π/2 − offset). For
                                // example, with offset 0 and direction (1, 0), x = 0 and y = 1,
                                // which is the left-hand normal. With offset π/2 the direction is
                                // unchanged.
                                double x = vector3d2.X * Math.Sin(offsetAbsVal1) - vector3d2.Y * Math.Cos(offsetAbsVal1);
                                double y = vector3d2.X * Math.Cos(offsetAbsVal1) + vector3d2.Y * Math.Sin(offsetAbsVal1);
                                // Z is set to 0.01 before normalising, so the cut line is tilted
                                // slightly. For direction (0, 1), the end point is about (0, 50,
                                // 0.5) from the point.
                                vector3d = new Vector3d(x, y, 0.01);
                                Vector3d v = vector3d.GetNormal();
                                Point3d end = point3d + v.MultiplyBy(50.0);
                                cutline = new CutLine(point3d, end);
                                cutLines.Add(cutline);
                            }
                            finally
                            {
                                if (line != null)
                                {
                                    ((IDisposable)line).Dispose();
                                }
                            }
                        }
                        else
                        {
                            bool flag4 = segmentType == SegmentType.Arc;
                            if (flag4)
                            {
                                // For an arc, the chord between points 0.01 before and after the
                                // point stands in for the tangent there.
                                Point3d pointOnCurve = polyline.GetPointAtDist(distAtPoint - 0.01);
                                Point3d pointOnCurve2 = polyline.GetPointAtDist(distAtPoint + 0.01);
                                Line line2 = new Line(pointOnCurve, pointOnCurve2);
                                try
                                {
                                    Vector3d vector3d = line2.StartPoint.GetVectorTo(line2.EndPoint);
                                    Vector3d vector3d3 = vector3d.GetNormal();
                                    double x2 = vector3d3.X * Math.Sin(offsetAbsVal1) - vector3d3.Y * Math.Cos(offsetAbsVal1);
                                    double y2 = vector3d3.X * Math.Cos(offsetAbsVal1) + vector3d3.Y * Math.Sin(offsetAbsVal1);
                                    vector3d = new Vector3d(x2, y2, 0.01);
                                    Vector3d v2 = vector3d.GetNormal();
                                    Point3d end2 = point3d + v2.MultiplyBy(50.0);
                                    cutline = new CutLine(point3d, end2);
                                    cutLines.Add(cutline);
                                }
                                finally
                                {
                                    if (line2 != null)
                                    {
                                        ((IDisposable)line2).Dispose();
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (polyline != null)
                        {
                            ((IDisposable)polyline).Dispose();
                        }
                    }
                    // Cuts the remainder rather than polyCutedLine, so each new cut only splits
                    // what the earlier points left over.
                    tempCutted = previos.CutPolyline(cutline);
                    bool flag5 = tempCutted.Count <= 1;
                    if (flag5)
                    {
                        continue;
                    }
                    // The piece that ends at the cut point lies before it, so its end is nearer
                    // the point than the other piece's end.
                    double distToFirst = tempCutted[0].EndPoint.DistanceTo(point3d);
                    double distToSecond = tempCutted[1].EndPoint.DistanceTo(point3d);
                    bool flag6 = distToFirst < distToSecond;
                    if (flag6)
                    {
                        pCutted.Add(tempCutted[0]);
                        previos = tempCutted[1];
                    }
                    else
                    {
                        pCutted.Add(tempCutted[1]);
                        previos = tempCutted[0];
                    }
                }
                catch (Teigha.Runtime.Exception ex)
                {
                }
            }
            // tempCutted holds the result of the last point processed. The leftover remainder is
            // appended only if that cut produced two or more pieces.
            bool flag7 = tempCutted.Count > 1;
            if (flag7)
            {
                // Whichever piece of the last cut was kept, previos is the remainder.
                Vector3d v3 = tempCutted[0].EndPoint.GetVectorTo(pCutted.Last<SP_Polyline>().EndPoint);
                bool flag8 = v3.Length < 0.01;
                if (flag8)
                {
                    pCutted.Add(previos);
                }
                else
                {
                    pCutted.Add(previos);
                }
            }
            return pCutted;
        }

        /// <summary>
        /// Appends p to model space of the active document's database, then sets its colour index
        /// before committing. p becomes database-resident and must not be added again.
        /// </summary>
        public static void AddPolylineToModelSpace(Polyline p, int color)
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord blockTableRecord = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                // AddNewlyCreatedDBObject must follow AppendEntity so that the transaction owns
                // the new entity and the commit saves it.
                ObjectId item = blockTableRecord.AppendEntity(p);
                transaction.AddNewlyCreatedDBObject(p, true);
                p.ColorIndex = color;
                transaction.Commit();
            }
        }

        /// <summary>
        /// Uses the working database, not doc. Each polyline takes the colour index color.
        /// </summary>
        public static void AddPolylinesToModelSpace(Document doc, List<Polyline> p, int color)
        {
            Database database = HostApplicationServices.WorkingDatabase;

            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord blockTableRecord = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                // All polylines go into the same transaction, so they are saved together by the
                // single commit that follows.
                foreach (Polyline item in p)
                {
                    ObjectId item2 = blockTableRecord.AppendEntity(item);
                    transaction.AddNewlyCreatedDBObject(item, true);
                    item.ColorIndex = color;
                }
                transaction.Commit();
            }
        }
    }
}
