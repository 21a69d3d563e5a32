/*
 * Moves a cut line across a polyline until the area that SplitPolyline cuts off on one side is
 * checked against a target, and then splits the polyline along the final line. The cut line's
 * endpoints become a baseline, and the signed distance of sidePoint from that baseline sets both
 * the direction of movement and the sign passed to SplitPolyline. On each loop pass the line is
 * shifted by the remaining area difference divided by a step factor, pulled back when the
 * intersection count matches a configured value, and then measured again. The loop stops on the
 * tolerance test, on repeated identical areas or on the iteration limit, and the final stage may
 * split the polyline, add one piece to model space and return the other.
 */
using System;
using System.Collections.Generic;

using Teigha.DatabaseServices;
using Line = Teigha.DatabaseServices.Line;
using Teigha.Geometry;
using Teigha.BoundaryRepresentation;
using Polyline = Teigha.DatabaseServices.Polyline;
using Spline = Teigha.DatabaseServices.Spline;

using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal partial class PolylineCutter
    {
        public static Polyline CutPolyline(Polyline polyline, double targetArea, CutLine cutLine, Point3d sidePoint)
        {
            // Upper bound for loopCheck; every exit test compares against it, so the loop cannot
            // run past this count.
            int loopCheckMAX = ResourceConstants.ReadInt32(68480);
            ModelPoint tempPntA;
            ModelPoint tempPntB;
            baseline initialLN;
            double areaTolerance;
            double checkSpaceAway;
            bool ifleft;
            int runtimeSafetyCheck;
            Point3d plotvertex2;
            Point3d endpnt;
            Polyline tempLine;
            Extents3d tempLineExtents;
            double tempLength;
            double factorFix;
            double newLength;
            double oldLength;
            double currentLength;
            int loopCheck;
            bool lpcheck;
            double factorAdd;
            double payThis;
            Polyline nearPlol;
            // The cut line's endpoints are reduced to planar model points with X and Y only, which
            // form the baseline used for the side test.
            Point3d tgpnt2 = CutLineStartPointReader.GetStartPoint(cutLine);
            double startX = Point3dPlanarCoordinateReader.GetX(ref tgpnt2);
            tgpnt2 = CutLineStartPointReader.GetStartPoint(cutLine);
            tempPntA = PlanModelPointFactory.CreatePoint(startX, Point3dYReader.GetY(ref tgpnt2));
            tgpnt2 = CutLineEndPointReader.GetEndPoint(cutLine);
            double endX = Point3dPlanarCoordinateReader.GetX(ref tgpnt2);
            tgpnt2 = CutLineEndPointReader.GetEndPoint(cutLine);
            tempPntB = PlanModelPointFactory.CreatePoint(endX, Point3dYReader.GetY(ref tgpnt2));
            initialLN = BaselineFactory.CreateBaseline(tempPntA, tempPntB);
            areaTolerance = ResourceConstants.ReadDouble(68484);
            // The sign of this distance tells which side of the baseline sidePoint lies on.
            checkSpaceAway = SignedDistanceToLine(initialLN, PlanModelPointFactory.CreatePoint(Point3dPlanarCoordinateReader.GetX(ref sidePoint), Point3dYReader.GetY(ref sidePoint)));
            // If the baseline angle test matches the configured flag, the cut line is reversed and
            // its segment is appended to the baseline. The distance is then measured again so that
            // its sign agrees with the new orientation.
            if ((!(initialLN.angleDeg >= ResourceConstants.ReadDouble(68492)) ? 1 : 0) == ResourceConstants.ReadInt32(68500))
            {
                CutLineNodeSwapper.Reverse(cutLine);
                using (Line cutSegment = Point3dLineFactory.CreateLine(CutLineStartPointReader.GetStartPoint(cutLine), CutLineEndPointReader.GetEndPoint(cutLine)))
                {
                    LineAppender.Append(initialLN, cutSegment);
                }
                checkSpaceAway = SignedDistanceToLine(initialLN, PlanModelPointFactory.CreatePoint(Point3dPlanarCoordinateReader.GetX(ref sidePoint), Point3dYReader.GetY(ref sidePoint)));
            }
            // ifleft decides whether CutLineMover gets +payThis or -payThis below, so it must
            // follow the side sign.
            if (checkSpaceAway > ResourceConstants.ReadDouble(68508))
            {
                ifleft = ResourceConstants.ReadInt32(68516) != 0;
            }
            else
            {
                ifleft = ResourceConstants.ReadInt32(68520) != 0;
            }
            runtimeSafetyCheck = ResourceConstants.ReadInt32(68524);
            plotvertex2 = PolylineReferencePointGetter.GetStartPoint(polyline);
            endpnt = CutLineReferencePointReader.GetReferencePoint(cutLine);
            // The cut line is aligned against the polyline's start point before the first area
            // measurement.
            CutLineAligner.Align(cutLine, endpnt, plotvertex2);
            // The first split only yields the starting area; its polyline is disposed as soon as
            // the area has been read.
            tempLine = SplitPolyline(polyline, cutLine, ifleft, targetArea, GetSign(checkSpaceAway));
            tempLineExtents = EntityExtentsReader.GetGeometricExtents(polyline);
            tempLength = GetExtentsArea(tempLineExtents);
            // Ratio of bounding-box area to true area, e.g. extents 200 over area 160 gives 1.25.
            // It scales the intersection-polygon area into a step factor.
            factorFix = (tempLength / CurveAreaReader.GetArea(polyline));
            currentLength = CurveAreaReader.GetArea(tempLine);
            DisposableReleaser.Dispose(tempLine);
            loopCheck = ResourceConstants.ReadInt32(68544);
            lpcheck = ResourceConstants.ReadInt32(68548) != 0;
            factorAdd = ResourceConstants.ReadDouble(68552);
            while (lpcheck)
            {
                loopCheck += ResourceConstants.ReadInt32(68560);
                Point3dCollection pntcollectionTEMP = Point3dCollectionFactory.Create();
                pntcollectionTEMP = ToPoint3dCollection(CutLineIntersectionFinder.GetIntersections(polyline, cutLine));
                oldLength = currentLength;
                // With enough intersection points, the step factor is the area of the polygon they
                // form times factorFix. Otherwise the previous factorAdd is kept, which on the
                // first pass is the configured initial value.
                if (Point3dCollectionCounter.Count(pntcollectionTEMP) > ResourceConstants.ReadInt32(68564))
                {
                    factorAdd = CalculatePolygonArea(pntcollectionTEMP) * factorFix;
                }
                double diffrenceInLength = (targetArea - currentLength);
                // Distance to move is the area gap over the step factor; for example target 500,
                // current 420 and factorAdd 20 give a move of 4 units.
                payThis = diffrenceInLength / factorAdd;
                if (ifleft)
                {
                    CutLineMover.Move(cutLine, payThis);
                }
                else
                {
                    CutLineMover.Move(cutLine, -payThis);
                }

                pntcollectionTEMP = Point3dCollectionFactory.Create();
                pntcollectionTEMP = ToPoint3dCollection(CutLineIntersectionFinder.GetIntersections(polyline, cutLine));
                // When the intersection count equals the configured value, the line is moved back
                // against the step just taken, scaled by a configured factor.
                if (Point3dCollectionCounter.Count(pntcollectionTEMP) == ResourceConstants.ReadInt32(68568))
                {
                    if (ifleft)
                    {
                        CutLineMover.Move(cutLine, (-payThis) * ResourceConstants.ReadDouble(68588));
                    }
                    else
                    {
                        CutLineMover.Move(cutLine, (payThis) * ResourceConstants.ReadDouble(68596));
                    }
                }

                pntcollectionTEMP = Point3dCollectionFactory.Create();
                pntcollectionTEMP = ToPoint3dCollection(CutLineIntersectionFinder.GetIntersections(polyline, cutLine));
                // Area is measured only when the intersection count differs from the configured
                // value. Otherwise only the loop-count limit is checked before the loop runs again.
                if (Point3dCollectionCounter.Count(pntcollectionTEMP) != ResourceConstants.ReadInt32(68604))
                {
                    tempLine = SplitPolyline(polyline, cutLine, ifleft, targetArea, GetSign(checkSpaceAway));
                    currentLength = CurveAreaReader.GetArea(tempLine);
                    newLength = currentLength;

                    // A pass whose area equals the previous one exactly counts toward
                    // runtimeSafetyCheck, and the loop stops once that count passes its configured
                    // limit.
                    if (newLength == oldLength)
                    {
                        runtimeSafetyCheck += ResourceConstants.ReadInt32(68608);
                    }
                    if (runtimeSafetyCheck > ResourceConstants.ReadInt32(68612))
                    {
                        break;
                    }
                    DisposableReleaser.Dispose(tempLine);
                    // The area gap is compared with areaTolerance, and the loop breaks when that
                    // result matches the configured flag.
                    if ((!(AbsoluteValueCalculator.Abs(currentLength - targetArea) <= areaTolerance) ? 1 : 0) == ResourceConstants.ReadInt32(68616))
                    {
                        break;
                    }
                    if (loopCheck > loopCheckMAX)
                    {
                        break;
                    }
                }
                else if (loopCheck > loopCheckMAX)
                {
                    break;
                }
            }
            // nearPlol stays an empty polyline and is returned as such unless the final split
            // branch replaces it.
            nearPlol = EmptyPolylineFactory.CreatePolyline();
            // The final split runs only when the iteration-limit result matches the configured
            // flag.
            if ((loopCheck > loopCheckMAX ? 1 : 0) == ResourceConstants.ReadInt32(68620))
            {
                Polyline leftLine = EmptyPolylineFactory.CreatePolyline();
                Polyline rightLine = EmptyPolylineFactory.CreatePolyline();
                Line curerntAndzeroLine = Point3dLineFactory.CreateLine(CutLineStartPointReader.GetStartPoint(cutLine), CutLineEndPointReader.GetEndPoint(cutLine));
                // The polyline is split along the current cut line; two pieces are taken by
                // configured indices and given configured colour indices.
                List<Polyline> intersectedPolys = PolylineLineSplitter.SplitByLine(polyline, curerntAndzeroLine);
                leftLine = PolylineListItemGetter.SelectPolyline(intersectedPolys, ResourceConstants.ReadInt32(68624));
                rightLine = PolylineListItemGetter.SelectPolyline(intersectedPolys, ResourceConstants.ReadInt32(68628));
                EntityColorIndexSetter.SetColorIndex(leftLine, ResourceConstants.ReadInt32(68632));
                EntityColorIndexSetter.SetColorIndex(rightLine, ResourceConstants.ReadInt32(68636));

                // The left piece's area minus the target, compared with a configured value,
                // decides which piece is returned; the other piece goes to model space.
                if ((!(CurveAreaReader.GetArea(leftLine) - targetArea <= ResourceConstants.ReadDouble(68640)) ? 1 : 0) == ResourceConstants.ReadInt32(68648))
                {
                    nearPlol = rightLine;
                    AddPolylineToModelSpace(leftLine, ResourceConstants.ReadInt32(68652));
                }
                else
                {
                    nearPlol = leftLine;
                    AddPolylineToModelSpace(rightLine, ResourceConstants.ReadInt32(68656));
                }

            }
            // The caller receives either the chosen piece or the empty polyline created above.
            return nearPlol;
        }

    }
}
