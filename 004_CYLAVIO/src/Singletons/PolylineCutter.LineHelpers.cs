using Teigha.DatabaseServices;
using System.Linq;
using Teigha.Geometry;
using System;
using CYLAVIO.Models;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal partial class PolylineCutter
    {
        /// <summary>
        /// Obtains a copy of the polyline with a particular id.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="h">The id of the polyline.</param>
        /// <returns>A copy of the polyline, in no database.</returns>
        public static Polyline OpenPolyline(LanlaZa.ApplicationServices.Document doc, ObjectId h)
        {
            // This new polyline is always replaced by the opened object's copy, or the call throws,
            // so it is never returned.
            Polyline lwpolylineFromHandle = new Polyline();

            Database db = doc.Database;
            using (Transaction tx = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = tx.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;

                // Open the Model space blockTableRecord
                BlockTableRecord btr = tx.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;

                // A direct cast, so an id that is not a Polyline throws InvalidCastException
                // rather than yielding null.
                lwpolylineFromHandle = (Polyline)tx.GetObject(h, OpenMode.ForRead).Clone();

                // The transaction closes the drawing's polyline, so callers get a copy they can
                // read and change after it is committed and disposed; the drawing is not changed.
                tx.Commit();
            }

            return lwpolylineFromHandle;

        }

        /// <summary>
        /// is the number negitive or zero or positive ?
        /// </summary>
        /// <param name="number">The number.</param>
        public static int GetSign(double number) => number == 0 ? 0 : number < 0 ? -1 : 1;

        /// <summary>
        /// Midpoint line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>Point3d.</returns>
        public static Point3d GetMidpoint(Line line)
        {
            Point3d sp = line.StartPoint;
            var a = sp.X;

            Point3d ep = line.EndPoint;
            var b = ep.X;

            // Reads the same start and end points again, so a, c come from one point and b, d from
            // the other.
            Point3d snp = line.StartPoint;
            var c = snp.Y;

            Point3d enp = line.EndPoint;
            var d = enp.Y;

            var ax = (a + b) / 2;

            var bxy = (c + d) / 2;

            // Z is always 0, so a line with elevation yields a midpoint on the XY plane;
            // (0,0)-(4,2) gives (2,1,0).
            return new Point3d(ax, bxy, 0);
        }



        /// <summary>
        /// Reversed the line.
        /// </summary>
        /// <param name="myLine">My line.</param>
        public static void ReverseLine(ref Line myLine)
        {
            var p1 = myLine.StartPoint;
            var p2 = myLine.EndPoint;
            // Both ends are read before either is written; assigning in place would set both ends
            // to the same point.
            myLine.EndPoint = p1;
            myLine.StartPoint = p2;
        }

        /// <summary>
        /// Moves the line by the planar vector from newPt to toPt.
        /// </summary>
        /// <param name="myLine">My line.</param>
        /// <param name="newPt">The new pt.</param>
        /// <param name="toPt">To pt.</param>
        public static void SetLineVector(ref Line myLine, Point3d newPt, Point3d toPt)
        {
            // Z difference is dropped, so the line moves only in XY; from (1,1) to (4,5) moves it
            // by (3,4,0).
            myLine.TransformBy(Matrix3d.Displacement(new Vector3d(toPt.X - newPt.X, toPt.Y - newPt.Y, 0)));
        }

        /// <summary>
        /// Offsets the line.
        /// </summary>
        /// <param name="myLine">My line.</param>
        /// <param name="gain">The offset distance.</param>
        public static void OffsetLine(ref Line myLine, double gain)
        {
            using (var objColl = myLine.GetOffsetCurves(gain))
            using (var nwLine = objColl[0] as Line)
            {
                // The clone outlives the using blocks; the offset curve and collection are
                // disposed, and the caller's original line is replaced, not disposed.
                myLine = nwLine.Clone() as Line;
            }
        }

        /// <summary>
        /// Centers the point.
        /// </summary>
        /// <param name="myPline">My pline.</param>
        /// <returns>Point3d.</returns>
        public static Point3d GetCentroid(Polyline myPline)
        {
            var X = 0.0;
            var Y = 0.0;

            for (var i = 0; i < myPline.NumberOfVertices; i = i + 1)
            {
                X += myPline.GetPoint2dAt(i).X;
                Y = Y + myPline.GetPoint2dAt(i).Y;
            }

            // Averages vertices, not area; zero vertices give NaN, and a closed square listing one
            // corner twice shifts the result.
            return new Point3d(X / myPline.NumberOfVertices, Y / myPline.NumberOfVertices, 0);
        }

        public static double SignedDistanceToLine(baseline b1, ModelPoint pnt1)
        {
            double x2 = b1.EndPnt.x;
            double x1 = b1.StartPnt.x;
            double y1 = b1.StartPnt.y;
            double y2 = b1.EndPnt.y;

            double x3 = pnt1.x;
            double y3 = pnt1.y;

            // Cross product over baseline length: positive left of start-to-end, negative right.
            // Baseline (0,0)-(1,0), point (0,2) gives 2. Equal endpoints divide by zero.
            return ((x2 - x1) * (y1 - y3) - (x1 - x3) * (y2 - y1)) / Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }
    }
}
