/*
 * Builds a center line between two polylines by sampling both at matching fractions of their
 * lengths and blending each pair of points by a 0–100 weight; it also loads a dashed linetype into
 * the active drawing. Every vertex of the center line comes from GetInterpolatedPoint, and the
 * returned polyline is never added to a database.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public static class CenterLineHelper
    {
        /// <summary>
        /// With numofPnts = 3, each input is split into 4 equal lengths and sampled at 1/4, 2/4 and
        /// 3/4, giving five vertices once the blended start and end points are added; Z is dropped.
        /// </summary>
        public static Teigha.DatabaseServices.Polyline GetCenterLinebetweenPolylines(Teigha.DatabaseServices.Polyline pl1, Teigha.DatabaseServices.Polyline pl2, int numofPnts, double weight = 50)
        {
            Teigha.DatabaseServices.Polyline cl = new Teigha.DatabaseServices.Polyline();
            double unit1 = pl1.Length / (numofPnts + 1);
            double unit2 = pl2.Length / (numofPnts + 1);
            List<Point3d> points1 = new List<Point3d>();
            List<Point3d> points2 = new List<Point3d>();
            Point3d ipoint = GetInterpolatedPoint(pl1.GetPoint3dAt(0), pl2.GetPoint3dAt(0), weight);
            cl.AddVertexAt(0, new Point2d(ipoint.X, ipoint.Y), 0, 0, 0);
            int count = 1;

            for (int i = 0; i < numofPnts; i++)
            {
                Point3d p1 = pl1.GetPointAtDist(unit1 * count);
                Point3d p2 = pl2.GetPointAtDist(unit2 * count);
                ipoint = GetInterpolatedPoint(p1, p2, weight);
                cl.AddVertexAt(count, new Point2d(ipoint.X, ipoint.Y), 0, 0, 0);
                count++;
            }

            ipoint = GetInterpolatedPoint(pl1.GetPoint3dAt(pl1.NumberOfVertices - 1), pl2.GetPoint3dAt(pl2.NumberOfVertices - 1), weight);
            cl.AddVertexAt(count, new Point2d(ipoint.X, ipoint.Y), 0, 0, 0);

            return cl;
        }

        public static void LoadLineType()
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database workingDatabase = document.Database;
            Transaction transaction = workingDatabase.TransactionManager.StartTransaction();

            try
            {
                LinetypeTable linetypeTable = (LinetypeTable)transaction.GetObject(workingDatabase.LinetypeTableId, OpenMode.ForRead);
                // The file is located through the host's search paths, and the load only happens
                // when the table lacks the name.
                if (!linetypeTable.Has("CYLAVIO_DASHED"))
                {
                    workingDatabase.LoadLineTypeFile("CYLAVIO_DASHED", HostApplicationServices.Current.FindFile("acad.lin", workingDatabase, FindFileHint.Default));
                }

                transaction.Commit();
            }
            finally
            {
                transaction?.Dispose();
            }
        }

        /// <summary>
        /// Same result as GetInterpolatedPoint with weight 50.
        /// </summary>
        public static Point3d GetMidPoint(Point3d p1, Point3d p2)
        {
            return new Point3d((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2, (p1.Z + p2.Z) / 2);
        }

        public static Point3d GetInterpolatedPoint(Point3d p1, Point3d p2, double weight)
        {
            // Weight 0 returns p1, 100 returns p2, and out-of-range values are clamped; weight 25
            // with X values 0 and 8 gives X = 2.
            weight = Math.Max(0, Math.Min(100, weight));
            double w = weight / 100;
            return new Point3d(p1.X * (1 - w) + p2.X * w, p1.Y * (1 - w) + p2.Y * w, p1.Z * (1 - w) + p2.Z * w);
        }
    }
}
