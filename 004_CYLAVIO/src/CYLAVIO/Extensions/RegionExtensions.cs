using System;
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

            // polyline result
            var rpline = new Polyline();
            var count = 0;

            // go thru all the entities after break-up
            foreach (Entity ent in list)
            {
                // gather segments into the polyline
                if (ent is Line)
                {
                    var line = (Line)ent;
                    // Each segment adds both of its endpoints, so shared corners appear twice as
                    // consecutive vertices.
                    rpline.AddVertexAt(count++, new Point2d(line.StartPoint.X, line.StartPoint.Y), 0.0, 0.0, 0.0);
                    rpline.AddVertexAt(count++, new Point2d(line.EndPoint.X, line.EndPoint.Y), 0.0, 0.0, 0.0);
                }
                else if (ent is Arc)
                {
                    var arc = (Arc)ent;
                    // Bulge is tan of a quarter of the sweep, and its sign follows the arc normal,
                    // negative when the normal points down.
                    rpline.AddVertexAt(count++, new Point2d(arc.StartPoint.X, arc.StartPoint.Y),
                        Math.Tan(arc.TotalAngle / 4) * (arc.Normal.Z > 0 ? 1 : -1), 0.0, 0.0);
                    rpline.AddVertexAt(count++, new Point2d(arc.EndPoint.X, arc.EndPoint.Y), 0.0, 0.0, 0.0);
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
