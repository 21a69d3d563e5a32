/*
 * Extension helpers for the CutLine model: moving it, measuring it, its angle and midpoint, which
 * side of it a point lies on, and rebuilding it as a short piece of a polyline. Each geometric
 * operation builds a temporary Teigha Line from the CutLine's end points, asks it for the result,
 * and wraps the result in a new CutLine. The temporary Line is disposed by a using block.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Cadaster;

namespace CYLAVIO.Extensions
{
    public static class CutLine_Extensions
    {
        public static CutLine MoveLine(this CutLine cl, Point3d source, Point3d dest)
        {
            using (Line newLine = new Line(cl.StartPoint, cl.EndPoint))
            {
                // Only the X and Y of the difference dest − source are used, so the line keeps its
                // Z; e.g. source (1,1,5), dest (4,3,0) shifts it by (3,2,0).
                newLine.TransformBy(
                    Matrix3d.Displacement(
                        new Vector3d(
                            dest.X - source.X,
                            dest.Y - source.Y, 0)));

                return new CutLine(newLine.StartPoint, newLine.EndPoint);
            }
        }

        public static double Length(this CutLine cl)        {
            // Includes Z, so this is the 3D length, not the length seen on the drawing plane.
            Point3d P1 = cl.StartPoint;
            return P1.DistanceTo(cl.EndPoint);
        }
        public static double getAngleDeg(this CutLine l)        {
            // The plane passes through the start point with normal +Z, so only the XY direction of
            // the line matters; e.g. (0,0)→(0,5) gives π/2, returned as 90.
            Plane p = new Plane(l.StartPoint, new Vector3d(0, 0, 1));
            Vector3d n = l.StartPoint.GetVectorTo(l.EndPoint);
            double angle = n.AngleOnPlane(p);
            return angle * 180 / Math.PI;
        }
        /// <summary>
        /// Берёт расстояние до линии, затем делает из  завимимое от ориетации( имеет знак) индикацию расположения точка отночистелбно вектора
        /// </summary>
        /// <param name="l"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static double getSignedDist(this CutLine l, Point3d p)        {
            double x1 = l.StartPoint.X;
            double x2 = l.EndPoint.X;
            double y1 = l.StartPoint.Y;
            double y2 = l.EndPoint.Y;
            double x3 = p.X;
            double y3 = p.Y;
            // This is the 2D cross product of the line's direction with start→point, divided by
            // the line's length, giving the perpendicular distance with a sign. For (0,0)→(1,0):
            // point (0,1) gives −1, point (0,−1) gives +1.
            double z = ((x2 - x1) * (y1 - y3) - (x1 - x3) * (y2 - y1)) / Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
            // A zero-length line makes 0/0, which is NaN; it is reported as 0.
            if (double.IsNaN(z))
            {
                z = 0;
            }
            return z;
        }

        public static CutLine swapNodes(this CutLine l)
        {
            Point3d P1 = l.StartPoint;
            // Use the returned value: whether the caller's own instance changes depends on CutLine
            // being a class or a struct.
            l.StartPoint = l.EndPoint;
            l.EndPoint = P1;
            return l;
        }

        public static Point3d midPoint(this CutLine l)
        {
            double x1 = l.StartPoint.X;
            double x2 = l.EndPoint.X;
            double y1 = l.StartPoint.Y;
            double y2 = l.EndPoint.Y;
            double z1 = l.StartPoint.Z;
            double z2 = l.EndPoint.Z;
            // Each coordinate is averaged, Z included; e.g. (0,0,0) and (4,2,2) give (2,1,1).
            return new Point3d((x1+x2)/2.0, (y1+y2)/2.0, (z1+z2)/2.0);
        }

        /// <summary>
        /// Перемещает линию на заранее определённую величину в сторону от центра
        /// </summary>
        /// <param name="cl"></param>
        /// <param name="magnitude">Величина на которую нужно отодвинуть (иногда отрицательное приближнение нужно)</param>
        /// <returns></returns>
        public static CutLine MoveLine(this CutLine cl, double magnitude)
        {
            magnitude *= 100;
            CutLine newCl = new CutLine();
            using (Line l = new Line(cl.StartPoint, cl.EndPoint))
            using (DBObjectCollection collection = l.GetOffsetCurves(magnitude))
            using (Line newL = (Line)collection[0])
            {
                newCl = new CutLine(newL.StartPoint, newL.EndPoint);
            }
            return newCl;
        }

        /// <summary>
        /// Строит отрезок вдоль полилинии около точки пересечения с линией, сдвинутой на заданную величину
        /// </summary>
        /// <param name="cl"></param>
        /// <param name="cutpl"></param>
        /// <param name="magnitude">Величина сдвига точки пересечения вдоль полилинии</param>
        /// <returns></returns>
        public static CutLine AdjustLine(this CutLine cl, Polyline cutpl, double magnitude)
        {
            //магнитуда = сдвиг точки пересечения от которой будем двигать линию

            CutLine newCL = new CutLine();
            using (Line l = new Line(cl.StartPoint, cl.EndPoint))
            {
                Point3dCollection points = new Point3dCollection();
                // OnBothOperands keeps only points lying on the actual segment and polyline, not
                // on their extensions. No crossing returns a plain copy of the line.
                cutpl.IntersectWith(l, Intersect.OnBothOperands, points, IntPtr.Zero, IntPtr.Zero);

                if (points.Count == 0)
                {
                    newCL = new CutLine(l);
                }
                else
                {
                    try
                    {
                        // Only the first reported intersection is used. Polyline parameters count
                        // vertices, so magnitude shifts the point by segments, not distance.
                        double intersectParameter = cutpl.GetParameterAtPoint(points[0]);

                        intersectParameter -= magnitude;
                        double a; double b;
                        // Past the end, the last whole segment [EndParam−1, EndParam] is used; at
                        // or before 0, the first one [0,1].
                        if (intersectParameter >= cutpl.EndParam)
                        {
                            a = cutpl.EndParam - 1.0;
                            b = cutpl.EndParam;
                        }
                        else if (intersectParameter <= 0.0)
                        {
                            a = 0.0;
                            b = 1.0;
                        }
                        else
                        {
                            // Otherwise a 0.2-parameter piece is centred on the shifted point. For
                            // example, 2.5 − 1 = 1.5 gives 1.4..1.6. The clamps below keep a
                            // near-0 value such as 0.05 from going negative.
                            a = intersectParameter - 0.1;
                            b = intersectParameter + 0.1;
                        }
                        Point3d start = cutpl.GetPointAtParameter(a < 0.0 ? 0.0 : a);
                        Point3d end = cutpl.GetPointAtParameter(b > cutpl.EndParam ? cutpl.EndParam : b);
                        using (Line line = new Line(start, end))
                        {
                            newCL = new CutLine(line);
                        }
                    }
                    catch (Teigha.Runtime.Exception e)
                    {
                        // After a Teigha failure the message goes to the active editor, and the
                        // default-constructed CutLine is returned.
                        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(string.Format("Что-то пошло не так с преобразованием в строку {0}", e.Message));
                    }

                }
            }
            return newCL;
        }
    }
}
