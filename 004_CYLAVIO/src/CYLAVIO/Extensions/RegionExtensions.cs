using System;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static class RegionExtensions
    {
        public static Point3d? GetCentroid(this Region reg, Curve cur = null)
        {
            // Without a given curve, the first exploded curve supplies the plane for the area
            // calculation.
            if (cur == null)
            {
                var curveList = new DBObjectCollection();
                reg.Explode(curveList);
                if (curveList.Count == 0) return null;

                cur = curveList[0] as Curve;

            }

            if (cur == null) return null;

            var coordinateSystem = cur.Ecs.CoordinateSystem3d;
            var origin = coordinateSystem.Origin;
            var xAxis = coordinateSystem.Xaxis;
            var yAxis = coordinateSystem.Yaxis;

            // The area properties are taken in the curve's ECS plane, so the centroid is 2D on
            // that plane and is mapped back to 3D below.
            var properties = reg.AreaProperties(ref origin, ref xAxis, ref yAxis);

            var worldPlane = new Plane(origin, xAxis, yAxis);

            return worldPlane.EvaluatePoint(properties.Centroid);
        }


        public static Polyline toPolyline(this Region reg, bool value)
        {

            var list = new DBObjectCollection();
            reg.Explode(list);
            // Explode gives the curves in no set order or direction, so each next curve is the one
            // with an end nearest the end reached so far.
            Point3d end = list.Count > 0 && list[0] is Curve first ? first.EndPoint : Point3d.Origin;
            for (int i = 1; i < list.Count; i++)
            {
                Curve next = list.Cast<DBObject>().Skip(i).OfType<Curve>().OrderBy(c => Math.Min(c.StartPoint.DistanceTo(end), c.EndPoint.DistanceTo(end))).FirstOrDefault();
                if (next == null) break;
                list.Remove(next);
                list.Insert(i, next);
                end = next.StartPoint.DistanceTo(end) <= next.EndPoint.DistanceTo(end) ? next.EndPoint : next.StartPoint;
            }

            // polyline result
            var rpline = new Polyline();
            var count = 0;

            // go thru all the entities after break-up
            foreach (Entity ent in list)
            {
                // A curve whose end meets the vertex before is walked from its end to its start.
                bool back = count > 0 && ent is Curve cur && cur.EndPoint.DistanceTo(rpline.GetPoint3dAt(count - 1)) < cur.StartPoint.DistanceTo(rpline.GetPoint3dAt(count - 1));
                // gather segments into the polyline
                if (ent is Line)
                {
                    var line = (Line)ent;
                    // Each segment adds both of its endpoints, so shared corners appear twice as
                    // consecutive vertices.
                    Point3d from = back ? line.EndPoint : line.StartPoint, to = back ? line.StartPoint : line.EndPoint;
                    rpline.AddVertexAt(count++, new Point2d(from.X, from.Y), 0.0, 0.0, 0.0);
                    rpline.AddVertexAt(count++, new Point2d(to.X, to.Y), 0.0, 0.0, 0.0);
                }
                else if (ent is Arc)
                {
                    var arc = (Arc)ent;
                    // Bulge is tan of a quarter of the sweep, and its sign follows the arc normal,
                    // negative when the normal points down; an arc walked backwards turns it over.
                    Point3d from = back ? arc.EndPoint : arc.StartPoint, to = back ? arc.StartPoint : arc.EndPoint;
                    rpline.AddVertexAt(count++, new Point2d(from.X, from.Y),
                        Math.Tan(arc.TotalAngle / 4) * (arc.Normal.Z > 0 ? 1 : -1) * (back ? -1 : 1), 0.0, 0.0);
                    rpline.AddVertexAt(count++, new Point2d(to.X, to.Y), 0.0, 0.0, 0.0);
                }
                else if (ent is Circle)
                {
                    var circle = (Circle)ent;
                    // A whole circle goes in as two half circles.
                    rpline.AddVertexAt(count++, new Point2d(circle.Center.X - circle.Radius, circle.Center.Y), 1.0, 0.0, 0.0);
                    rpline.AddVertexAt(count++, new Point2d(circle.Center.X + circle.Radius, circle.Center.Y), 1.0, 0.0, 0.0);
                }

                // dispose of the entity
                ent.Dispose();
            }

            // Closing the polyline joins the last vertex back to the first.
            rpline.Closed = true;
            return rpline;
        }
        private static double getBulgeAngleAt(Curve curve, bool positive)
        {
            double ang = 0;
            Arc arc = curve as Arc;
            if (arc != null)
            {
                // A start angle above the end angle means the arc crosses zero, so the sweep wraps
                // past 2π.
                if (arc.StartAngle > arc.EndAngle)
                    ang = (2 * Math.PI - arc.StartAngle) + arc.EndAngle;
                else
                    ang = (arc.EndAngle - arc.StartAngle);

                ang = Math.Tan(ang / 4);

                if (positive)
                    ang = -ang;
            }
            return ang;

        }

        public static DBObjectCollection RegionToEntities(this Region region)
        {
            DBObjectCollection dBObjectCollection = null;
            if (region != null)
            {
                dBObjectCollection = new DBObjectCollection();
                region.Explode(dBObjectCollection); // make entities
            }
            // Null region input gives a null result rather than an empty collection.
            return dBObjectCollection;
        }
    }
}
