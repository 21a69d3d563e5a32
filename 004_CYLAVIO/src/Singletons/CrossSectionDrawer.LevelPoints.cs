/*
 * Finds where the edges of a triangle, given by three 3D corners, reach a given Z level, in two
 * parallel forms: one built on SP_Line objects and one on Teigha Line entities. Both build the
 * three edges, keep the ones that cross or touch the level, pick two kept edges by indices read
 * from ResourceConstants, and interpolate each edge along Z. Two endpoint helpers compare line
 * endpoints exactly. SetAlignmentXdata tags an entity with alignment xdata after making sure the
 * alignment layer exists.
 */
using System;
using System.Collections.Generic;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using TypedValue = Teigha.DatabaseServices.TypedValue;

namespace Singletons
{
    internal partial class CrossSectionDrawer
    {
        /// <summary>
        /// The length parameter is the Z level sought. The method returns two level points. On any
        /// exception, including too few kept edges for the chosen indices, the error is swallowed
        /// and any point not yet computed stays at the origin.
        /// </summary>
        public static (Point3d, Point3d) GetPointsAtLevelFromSpLines(Point3d start, Point3d end, Point3d vertex, double length)
        {
            Point3d point1 = new Point3d();
            Point3d point2 = new Point3d();
            try
            {
                // The edges run start→end→vertex→start, so each corner is the start of one edge
                // and the end of another.
                List<SP_Line> lines = new List<SP_Line>();
                lines.Add(new SP_Line(start, end));
                lines.Add(new SP_Line(end, vertex));
                lines.Add(new SP_Line(vertex, start));


                List<SP_Line> lines2 = new List<SP_Line>();
                foreach (SP_Line line in lines)
                {
                    var pp = line.StartPoint;
                    var pe = line.EndPoint;
                    bool crossing;
                    // Edges with both ends at or above the level, and edges starting above it,
                    // take their flag from ResourceConstants. An edge starting at or below the
                    // level crosses only when its end lies above it.
                    if (pp.Z >= length && pe.Z >= length)
                    {
                        crossing = (byte)ResourceConstants.ReadInt32(136784) != 0;
                    }
                    else if (pp.Z <= length)
                    {
                        crossing = !(pe.Z <= length);
                    }
                    else
                    {
                        crossing = (byte)ResourceConstants.ReadInt32(136780) != 0;
                    }

                    if (crossing)
                    {
                        lines2.Add(line);
                    }
                    else
                    {
                        // An edge not counted as crossing is still kept if its end sits exactly on
                        // the level. When its start sits on the level, a ResourceConstants flag
                        // decides instead. All comparisons are exact, with no tolerance.
                        bool touching = pp.Z != length
                            ? pe.Z == length
                            : (byte)ResourceConstants.ReadInt32(136788) != 0;
                        if (touching)
                        {
                            lines2.Add(line);
                        }
                    }
                }

                // lines2 keeps the edge order above, so the index read here selects an edge by
                // that order. An index beyond the list throws, and the exception is caught below.
                SP_Line nearestLine = lines2[ResourceConstants.ReadInt32(136792)];
                Vector3d dVector = nearestLine.Delta;
                double dx = dVector.X;
                double dy = dVector.Y;
                double dz = dVector.Z;

                // This is the parametric factor t = (level − startZ) / dz along the edge. Example:
                // edge (0,0,0)→(10,0,4) at level 2 gives t = 0.5 and the point (5,0,2).
                double distanceStart = (length - nearestLine.StartPoint.Z) / dz;
                // A horizontal edge (dz = 0) gives infinity, which is replaced by a stored factor.
                // If such an edge lies exactly at the level, 0/0 gives NaN instead, which this
                // check does not catch.
                if (double.IsInfinity(distanceStart)) distanceStart = ResourceConstants.ReadDouble(136796);
                double xIntersection = (nearestLine.StartPoint.X + distanceStart * dx);
                double yIntersection = (nearestLine.StartPoint.Y + distanceStart * dy);
                double zIntersection = (nearestLine.StartPoint.Z + distanceStart * dz);
                point1 = new Point3d(xIntersection, yIntersection, zIntersection);

                SP_Line nearestLine2 = lines2[ResourceConstants.ReadInt32(136804)];
                Vector3d dVector2 = nearestLine2.Delta;
                double dx2 = dVector2.X;
                double dy2 = dVector2.Y;
                double dz2 = dVector2.Z;

                double distanceStart2 = (length - nearestLine2.StartPoint.Z) / dz2;
                if (double.IsInfinity(distanceStart2)) distanceStart2 = ResourceConstants.ReadDouble(136808);
                double xIntersection2 = (nearestLine2.StartPoint.X + distanceStart2 * dx2);
                double yIntersection2 = (nearestLine2.StartPoint.Y + distanceStart2 * dy2);
                double zIntersection2 = (nearestLine2.StartPoint.Z + distanceStart2 * dz2);
                point2 = new Point3d(xIntersection2, yIntersection2, zIntersection2);
            }
            catch (Exception e)
            { }

            // Either point may still be the default origin if the try block stopped early.
            return (point1, point2);
        }

        /// <summary>
        /// Uses the same filtering and interpolation as GetPointsAtLevelFromSpLines, but with
        /// Teigha Line entities that are created here and not added to any database.
        /// </summary>
        public static (Point3d, Point3d) GetPointsAtLevelFromDbLines(Point3d start, Point3d end, Point3d vertex,
            double length)
        {
            Point3d point1 = new Point3d();
            Point3d point2 = new Point3d();

            try
            {
                List<Line> lines = new List<Line>();
                lines.Add(new Line(start, end));
                lines.Add(new Line(end, vertex));
                lines.Add(new Line(vertex, start));

                List<Line> lines2 = new List<Line>();
                foreach (Line line in lines)
                {
                    var pp = line.StartPoint;
                    var pe = line.EndPoint;
                    bool crossing;
                    if (pp.Z >= length && pe.Z >= length)
                    {
                        crossing = (byte)ResourceConstants.ReadInt32(136820) != 0;
                    }
                    else if (pp.Z <= length)
                    {
                        crossing = !(pe.Z <= length);
                    }
                    else
                    {
                        crossing = (byte)ResourceConstants.ReadInt32(136816) != 0;
                    }

                    if (crossing)
                    {
                        lines2.Add(line);
                    }
                    else
                    {
                        bool touching = pp.Z != length
                            ? pe.Z == length
                            : (byte)ResourceConstants.ReadInt32(136824) != 0;
                        if (touching)
                        {
                            lines2.Add(line);
                        }
                    }

                }

                // The using block disposes the picked Line once its level point is computed.
                using (Line nearestLine = lines2[ResourceConstants.ReadInt32(136828)])
                {
                    Vector3d dVector = nearestLine.Delta;
                    double dx = dVector.X;
                    double dy = dVector.Y;
                    double dz = dVector.Z;

                    double distanceStart = (length - nearestLine.StartPoint.Z) / dz;
                    if (double.IsInfinity(distanceStart)) distanceStart = ResourceConstants.ReadDouble(136832);
                    double xIntersection = (nearestLine.StartPoint.X + distanceStart * dx);
                    double yIntersection = (nearestLine.StartPoint.Y + distanceStart * dy);
                    double zIntersection = (nearestLine.StartPoint.Z + distanceStart * dz);
                    point1 = new Point3d(xIntersection, yIntersection, zIntersection);
                }

                // The second edge is chosen by its own stored index and handled exactly like the
                // first.
                using (Line l = lines2[ResourceConstants.ReadInt32(136840)])
                {
                    Vector3d dVector2 = l.Delta;
                    double dx2 = dVector2.X;
                    double dy2 = dVector2.Y;
                    double dz2 = dVector2.Z;

                    double distanceStart2 = (length - l.StartPoint.Z) / dz2;
                    if (double.IsInfinity(distanceStart2)) distanceStart2 = ResourceConstants.ReadDouble(136844);
                    double xIntersection2 = (l.StartPoint.X + distanceStart2 * dx2);
                    double yIntersection2 = (l.StartPoint.Y + distanceStart2 * dy2);
                    double zIntersection2 = (l.StartPoint.Z + distanceStart2 * dz2);
                    point2 = new Point3d(xIntersection2, yIntersection2, zIntersection2);
                }

            }
            catch (Exception e)
            { }


            return (point1, point2);
        }

        /// <summary>
        /// Checks the four endpoint pairings in a fixed order and returns the first shared
        /// endpoint. When the lines share none, the default origin is returned, which cannot be
        /// told apart from a real shared point at the origin.
        /// </summary>
        public static Point3d PickCommonEndpoint(Line l1, Line l2)
        {
            Point3d p = new Point3d();
            if (l1.StartPoint == l2.StartPoint) p = l1.StartPoint;
            else if (l1.EndPoint == l2.StartPoint) p = l1.EndPoint;
            else if (l1.StartPoint == l2.EndPoint) p = l1.StartPoint;
            else if (l1.EndPoint == l2.EndPoint) p = l1.EndPoint;

            return p;
        }

        /// <summary>
        /// Returns the endpoint of l1 opposite p2. If p2 is neither endpoint, the origin is
        /// returned. For a zero-length line whose endpoints both equal p2, the end point is
        /// returned.
        /// </summary>
        public static Point3d PickEndpointNotEqualTo(Line l1, Point3d p2)
        {
            Point3d p = new Point3d();
            if (l1.StartPoint == p2) p = l1.EndPoint;
            else if (l1.EndPoint == p2) p = l1.StartPoint;
            return p;
        }

        /// <summary>
        /// Writes four xdata values under the alignment application name: the type string pType,
        /// the handle h1 as text, and the angle pAngle, which defaults to 0.
        /// </summary>
        public static void SetAlignmentXdata(Handle h1, ObjectId idpLine, string pType, double pAngle = 0)
        {
            LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = doc.Database;
            LanlaZa.EditorInput.Editor acDocEd = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            // The alignment layer is made sure of before the xdata is written.
            CYLAVIO.Utils.addLayer(Layers.CYLAVIO_Alignment_Layer, ResourceConstants.ReadInt32(136972) != 0, (short)ResourceConstants.ReadInt32(136976));

            // Group code 1001 names the registered application, 1000 holds strings and 1040 holds
            // a real number, so readers must expect the values in this order.
            TypedValue[] TpVs = new TypedValue[4];
            TpVs[0] = new TypedValue(1001, XdataApps.xdataAlignApp);
            TpVs[1] = new TypedValue(1000, pType);
            TpVs[2] = new TypedValue(1000, h1.ToString());
            TpVs[3] = new TypedValue(1040, pAngle);

            ResultBuffer rb = new ResultBuffer(TpVs);
            // XdataWriter.Write attaches the buffer to the entity behind idpLine.
            XdataWriter.Write(idpLine, rb);
        }
    }
}
