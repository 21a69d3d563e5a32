using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SplitPolyline
{
    public static class TracePolylineHelper
    {
        /// <summary>
        /// Возвращает часть полилинии между двумя точками.
        /// Проверьте, что данные точки входят в полилинию, иначе исключение.
        /// </summary>
        public static Polyline getPartOfPolyline(this Polyline pl, Point3d p1, Point3d p2)
        {
            // The work is done on a clone because ReverseCurve below would otherwise change the
            // caller's polyline.
            Polyline clonedPl = pl.Clone() as Polyline;

            p1 = clonedPl.getClosesPointOnPlOrVertex(p1);
            p2 = clonedPl.getClosesPointOnPlOrVertex(p2);

            // Находим длину параметра кривой для этих точек.
            double param1 = clonedPl.getPointParameter(p1);
            double param2 = clonedPl.getPointParameter(p2);

            // Переворачиваем полилинию для удобства, чтобы её можно было рассекать справа налево, если необходимо.
            if (param1 > param2)
            {
                clonedPl.ReverseCurve();

                param1 = clonedPl.getPointParameter(p1);
                param2 = clonedPl.getPointParameter(p2);
            }

            Polyline newPl = new Polyline();
            int vi = 0;

            // Параметры на разных рёбрах.
            if ((int)param1 != (int)param2)
            {
                // Only the part of the first segment from p1 to its end vertex is kept, so an
                // arc's bulge is recomputed for that shorter piece.
                double curBulge = clonedPl.GetBulgeAt((int)param1);
                if (curBulge != 0)
                {
                    Point3d arcEnd = clonedPl.GetPoint3dAt((int)Math.Ceiling(param1));
                    Point3d arcMid = clonedPl.GetPointAtParameter((param1 + Math.Ceiling(param1)) / 2);
                    curBulge = GetBulge(p1, arcEnd, arcMid, curBulge);
                }
                newPl.AddVertexAt(vi++, new Point2d(p1.X, p1.Y), curBulge, 0, 0);

                // These are the vertices strictly between the two cut points, and they keep their
                // own bulges.
                for (int i = (int)Math.Ceiling(param1); i < (int)param2; i++)
                {
                    Point3d cur = clonedPl.GetPoint3dAt(i);
                    curBulge = clonedPl.GetBulgeAt(i);

                    newPl.AddVertexAt(vi++, new Point2d(cur.X, cur.Y), curBulge, 0, 0);
                }

                curBulge = clonedPl.GetBulgeAt((int)param2);
                Point3d _p2 = clonedPl.GetPoint3dAt((int)param2);
                if (curBulge != 0)
                {
                    // This takes the midpoint from the start vertex of the last segment to p2.
                    Point3d arcMid = clonedPl.GetPointAtParameter(((int)param2 + param2) / 2);
                    curBulge = GetBulge(p2, _p2, arcMid, curBulge);
                }
                // vi is not incremented here, so the following line places p2 right after this
                // vertex.
                newPl.AddVertexAt(vi    , new Point2d(_p2.X, _p2.Y), curBulge, 0, 0);
                newPl.AddVertexAt(++vi, new Point2d(p2.X, p2.Y), 0, 0, 0);
            }
            // Параметры попадают на одно ребро.
            else
            {
                double curBulge = clonedPl.GetBulgeAt((int)param1);
                if (curBulge != 0)
                {
                    Point3d arcMid = clonedPl.GetPointAtParameter((param1 + param2) / 2);
                    curBulge = GetBulge(p1, p2, arcMid, curBulge);
                }
                newPl.AddVertexAt(vi++, new Point2d(p1.X, p1.Y), curBulge, 0, 0);

                newPl.AddVertexAt(vi, new Point2d(p2.X, p2.Y), 0, 0, 0);
            }

            // Only the clone is disposed. newPl belongs to the caller.
            clonedPl.Dispose();

            return newPl;
        }

        /// <summary>
        /// Возвращает часть полилинии между двумя точками через список точек и их кривизн.
        /// Проверьте, что данные точки входят в полилинию, иначе исключение.
        /// </summary>
        public static Polyline getPartOfPolyline(
            this Polyline pl, 
            Point3d p1, 
            Point3d p2, 
            List<Point2d> points,
            List<double> bulges)
        {
            p1 = pl.getClosesPointOnPlOrVertex(p1);
            p2 = pl.getClosesPointOnPlOrVertex(p2);

            // Находим длину параметра кривой для этих точек.
            double param1 = pl.getPointParameter(p1);
            double param2 = pl.getPointParameter(p2);

            // Переворачиваем полилинию для удобства, чтобы её можно было рассекать справа налево, если необходимо.
            if (param1 > param2)
            {
                // This reverses pl itself rather than a copy, so pl keeps the reversed direction
                // after the call.
                pl.ReverseCurve();

                param1 = pl.getPointParameter(p1);
                param2 = pl.getPointParameter(p2);
            }

            Polyline newPl = new Polyline();
            int vi = 0;

            // Рисуем осевую.
            for (int i = 0; i < points.Count; i += 2)
            {
                newPl.AddVertexAt(vi, points[i], bulges[i], 0, 0);
                vi += 2;
            }

            // Параметры на разных рёбрах.
            if ((int)param1 != (int)param2)
            {
                double curBulge = pl.GetBulgeAt((int)param1);
                if (curBulge != 0)
                {
                    Point3d arcEnd = pl.GetPoint3dAt((int)Math.Ceiling(param1));
                    Point3d arcMid = pl.GetPointAtParameter((param1 + Math.Ceiling(param1)) / 2);
                    curBulge = GetBulge(p1, arcEnd, arcMid, curBulge);
                }
                // p1 is inserted at index 1, right after the first axis point.
                newPl.AddVertexAt(1, new Point2d(p1.X, p1.Y), curBulge, 0, 0);

                for (int i = (int)Math.Ceiling(param1); i < (int)param2; i++)
                {
                    Point3d cur = pl.GetPoint3dAt(i);
                    curBulge = pl.GetBulgeAt(i);

                    newPl.AddVertexAt(vi, new Point2d(cur.X, cur.Y), curBulge, 0, 0);
                    vi += 2;
                }

                curBulge = pl.GetBulgeAt((int)param2);
                Point3d _p2 = pl.GetPoint3dAt((int)param2);
                if (curBulge != 0)
                {
                    Point3d arcMid = pl.GetPointAtParameter(((int)param2 + param2) / 2);
                    curBulge = GetBulge(p2, _p2, arcMid, curBulge);
                }
                newPl.AddVertexAt(vi, new Point2d(_p2.X, _p2.Y), curBulge, 0, 0);
                vi += 2;
                newPl.AddVertexAt(vi, new Point2d(p2.X, p2.Y), 0, 0, 0);
            }
            // Параметры попадают на одно ребро.
            else
            {
                double curBulge = pl.GetBulgeAt((int)param1);
                if (curBulge != 0)
                {
                    Point3d arcMid = pl.GetPointAtParameter((param1 + param2) / 2);
                    curBulge = GetBulge(p1, p2, arcMid, curBulge);
                }
                newPl.AddVertexAt(vi, new Point2d(p1.X, p1.Y), curBulge, 0, 0);

                // Both points are inserted at the same vi, so p2 ends up before p1.
                newPl.AddVertexAt(vi, new Point2d(p2.X, p2.Y), 0, 0, 0);
            }

            return newPl;
        }

        /// <summary>
        /// Возвращает кривизну относительно трёх точек (двух простых крайних + средней).
        /// </summary>
        public static double GetBulge(Point3d p1, Point3d p2, Point3d arcMid, double bulge)
        {
            // Z is set to 0, so the distance to arcMid assumes the arc lies in the XY plane at
            // zero elevation.
            Point3d mid = new Point3d(
                (p1.X + p2.X) / 2,
                (p1.Y + p2.Y) / 2,
                0);
            double midArcToArcDist = arcMid.DistanceTo(mid);
            double vertsDist = p1.DistanceTo(p2);

            // Both distances are non-negative, so the magnitude comes out positive and the sign is
            // taken from the original bulge below. The bulge is twice the sagitta over the chord:
            // a chord of 4 with the arc midpoint 1 away from the chord midpoint gives
            // 1 * 2 / 4 = 0.5. A zero-length chord divides by zero.
            double newBulge = midArcToArcDist * 2 / vertsDist;
            // A bulge of exactly 0 keeps the computed positive value.
            if (bulge > 0)
            {
                if (newBulge < 0) newBulge = -newBulge;
            }
            else if (bulge < 0)
            {
                if (newBulge > 0) newBulge = -newBulge;
            }

            return newBulge;
        }
    }
}
