/*
 * Turns drawing entities into CogoPoint objects. Lines, arcs and 3D polylines are sampled at a
 * fixed spacing, and each sample is built by a CreateCogoPoint overload. Those overloads take
 * elevation and label from the PointExtractionViewModel, whose IsElevationFlat, FlatElevation,
 * ExtractAdditionalAttributes and DefaultLabel settings shape every point. Separate helpers
 * collect the crossing points of two entities and read the largest numeric description in a point
 * group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using Teigha.DatabaseServices;
using CYLAVIO.Helpers.EntityStyler;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.Utilities;
using SPXProject;
using CYLAVIO.ViewModels.PG_VMs;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public static class PointExtractionHelper
    {
        // CogoPoint factories
        private static CogoPoint CreateCogoPoint(double x, double y, Entity sourceEntity, PointExtractionViewModel model)
        {
            // Get Z value
            double z = GetZValue(sourceEntity, model);

            // Z comes from GetZValue, so an arc sample gets the arc centre's Z rather than its own
            // height.
            CogoPoint cogo = new CogoPoint(x, y, z);


            // Assign label from the entity or the model
            cogo.Label = model.ExtractAdditionalAttributes && sourceEntity != null ? sourceEntity.Layer : model.DefaultLabel;
           
            return cogo;
        }

        private static CogoPoint CreateCogoPoint(double x, double y, double z, Entity sourceEntity, PointExtractionViewModel model)
        {
            // When IsElevationFlat is false the interpolated z is replaced, so FlatElevation 5
            // gives every point Z 5, matching GetZValue.
            CogoPoint cogo = new CogoPoint(x, y, model.IsElevationFlat ? z : model.FlatElevation);

            // Assign label from the entity or the model
            cogo.Label = model.ExtractAdditionalAttributes && sourceEntity != null ? sourceEntity.Layer : model.DefaultLabel;
            return cogo;
        }

        // Get Z value for an entity
        private static double GetZValue(Entity entity, PointExtractionViewModel model)
        {
            // False means every entity reports FlatElevation, whatever its geometry.
            if (model.IsElevationFlat == false) return model.FlatElevation;


            if (entity is Line line)
            {
                Point3d start = line.StartPoint;
                Point3d end = line.EndPoint;
                // Start Z 2 and end Z 8 give 5.
                return (start.Z + end.Z) / 2.0; // Average Z for lines
            }
            else if (entity is Arc arc)
            {
                Point3d center = arc.Center;
                return center.Z; // Use center Z for arcs
            }
            else if (entity is Polyline polyline)
            {
               return   Helpers.AutoCADHelper.getHighestElevationFromPolyline(polyline);
            }
            else if (entity is Circle circle)
            {
                Point3d center = circle.Center;
                return center.Z; // Use center Z for circles
            }
            else
            {
                // Entity types not matched above get elevation 0.
                return 0.0; // Default Z value
            }
        }

        // Extract points at a fixed interval along arcs, lines and 3D polylines
        private static List<CogoPoint> ExtractFromPolyline(Entity entity, double interval, PointExtractionViewModel model)
        {
            List<CogoPoint> points = new List<CogoPoint>();

            if (entity is Arc arc)
            {
                double length = arc.Length;
                // Sampling starts one interval in and stops before the end, so neither endpoint is
                // emitted: length 10 with interval 3 gives points at 3, 6 and 9.
                for (double p = interval; p < length; p += interval)
                {
                    double param = arc.GetParameterAtDistance(p);
                    Point3d pointOnArc = arc.GetPointAtParameter(param);
                    points.Add(CreateCogoPoint(pointOnArc.X, pointOnArc.Y, entity, model));
                }
            }
            else if (entity is Line line)
            {
                double length = line.Length;
                // The unit vector is 3D, so p measures distance along the sloped line, not its
                // plan length.
                Vector3d direction = (line.EndPoint - line.StartPoint).GetNormal();

                for (double p = interval; p < length; p += interval)
                {
                    Point3d point = line.StartPoint + direction * p;

                    // Linear interpolation, e.g. start Z 0, end Z 10, length 10 and p 3 give z 3.
                    double z = line.StartPoint.Z + ((line.EndPoint.Z - line.StartPoint.Z) * (p / length));

                    points.Add(CreateCogoPoint(point.X, point.Y, z, entity, model));
                }
            }
            else if (entity is Polyline3d polyline3d)
            {
                List<Point3d> vertexPoints = new List<Point3d>();
                foreach (ObjectId vertexId in polyline3d)
                {
                    // Vertices are opened through the top transaction, so the caller must already
                    // have started one.
                    PolylineVertex3d vertex = polyline3d.Database.TransactionManager.TopTransaction.GetObject(vertexId, OpenMode.ForRead) as PolylineVertex3d;
                    if (vertex != null) vertexPoints.Add(vertex.Position);
                }

                // Each segment is sampled on its own and the distance restarts at every vertex, so
                // spacing does not carry across vertices. Fewer than two vertices give no points.
                for (int i = 0; i < vertexPoints.Count - 1; i++)
                {
                    Point3d start = vertexPoints[i];
                    Point3d end = vertexPoints[i + 1];

                    double segLength = start.DistanceTo(end);
                    Vector3d direction = (end - start).GetNormal();

                    for (double p = interval; p < segLength; p += interval)
                    {
                        Point3d point = start + (direction * p);

                        double z = start.Z + ((end.Z - start.Z) * (p / segLength));

                        points.Add(CreateCogoPoint(point.X, point.Y, z, entity, model));
                    }
                }
            }
            // Other entity types, such as 2D polylines and circles, yield an empty list.
            return points;
        }

        // Intersection Logic
        private static List<Point3d> GetIntersectionPoints(Entity entity1, Entity entity2)
        {
            List<Point3d> points = new List<Point3d>();

            try
            {
                Point3dCollection pts = new Point3dCollection();

                // OnBothOperands keeps only points that lie on both entities as drawn, not on
                // their extensions.
                entity1.IntersectWith(entity2, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);

                foreach (Point3d pt in pts) points.Add(pt);
            }
            catch { /* Geometry math failure handling */ }

            // If IntersectWith throws, the catch returns the list still empty.
            return points;
        }

        // Fetch the highest duplicate count stored on the group's points
        private static int FetchMaxDuplicatePoints(Models.PointGroup.PointGroup group)
        {
            int maxCount = 0;
            int count = 0;

            foreach (CogoPoint pt in group.GetAllPoints())
            {
                // Descriptions that are not integers are skipped, so an empty group or one with no
                // positive count returns 0.
                if (int.TryParse(pt.Description, out count) && count > maxCount)
                    maxCount = count;
            }

            return maxCount;
        }
    }
}
