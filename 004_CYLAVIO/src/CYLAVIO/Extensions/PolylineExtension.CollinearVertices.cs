/*
 * Strips vertices that lie on a straight run between two line segments, either in a polyline or in
 * an SP_Polyline that is converted to a polyline and back. Each overload works on a copy and walks
 * the vertices from the end toward the start, comparing the directions of the two segments that
 * meet at each vertex. It then tests the last vertex against the segment that wraps back to vertex
 * 0. The input object is disposed in a finally block, so callers must use only the returned
 * result.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using CYLAVIO.Models.Cadaster;
using static CYLAVIO.Cadaster.CadasterAPI;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        /// <summary>
        /// Returns a cloned polyline with collinear vertices removed, and disposes the argument
        /// even when an exception escapes.
        /// </summary>
        public static Polyline removeCollinearVertices(this Polyline pline1)
        {
            var pline = pline1.Clone() as Polyline;
            try
            {
                // Segment directions are measured as angles in a horizontal plane through the
                // lower corner of the bounds, so only X and Y direction matters.
                var plane = new Plane(pline.Bounds.Value.MinPoint, new Vector3d(0.0, 0.0, 1.0));
                double threshold = 0.0001;
                // For a closed polyline the first pass starts at NumberOfVertices and reads a
                // point index past the end; the Teigha exception this raises is caught and that
                // pass changes nothing.
                int i = pline.NumberOfVertices - (pline.Closed == true ? 0 : 1);
                while (i >=1)
                {
                    try
                    {
                        // When i is 1 this reads index -1, which throws and is caught, so vertex 0
                        // is never tested as a middle vertex in this loop.
                        double SegAngle = pline.GetPoint3dAt(i - 2).GetVectorTo(pline.GetPoint3dAt(i - 1)).AngleOnPlane(plane);
                        double NextSegAngle = pline.GetPoint3dAt(i - 1).GetVectorTo(pline.GetPoint3dAt(i)).AngleOnPlane(plane);
                        // A difference near 0 means both segments run the same way, and near π the
                        // second reverses onto the first. Near 2π means the two directions lie
                        // just either side of the plane's reference axis. Example: for
                        // (0,0),(1,0),(2,0) the angles are 0 and 0, so (1,0) is removed; for
                        // (0,0),(2,0),(1,0) they are 0 and π, so (2,0) is removed.
                        threshold = Math.Abs(SegAngle - NextSegAngle);
                        // Both segments must be straight lines, so a vertex between arc segments
                        // stays even when its chord directions match.
                        if (i >= 1 && pline.GetSegmentType(i - 1) == SegmentType.Line
                            && pline.GetSegmentType(i - 2) == SegmentType.Line
                            && pline.GetSegmentType(i - 1) == SegmentType.Line
                            && (threshold <= 0.0001
                            || Math.Abs(threshold - Math.PI) <= 0.0001
                            || Math.Abs(threshold - 2 * Math.PI) <= 0.0001)
                        )
                        {
                            // Removing i-1 shifts only the indices above it, so the lower indices
                            // the loop still has to visit stay valid.
                            pline.RemoveVertexAt(i - 1);
                        }
                    }
                    catch (Teigha.Runtime.Exception ex)
                    {

                    }
                    i = i - 1;
                }
                // Tests the last vertex against the segment back to vertex 0, whether or not the
                // polyline is closed, and drops it when the three points line up.
                try
                {
                    int i2 = pline.NumberOfVertices;
                    double SegAngle = pline.GetPoint3dAt(i2 - 2).GetVectorTo(pline.GetPoint3dAt(i2 - 1)).AngleOnPlane(plane);
                    double NextSegAngle = pline.GetPoint3dAt(i2 - 1).GetVectorTo(pline.GetPoint3dAt(0)).AngleOnPlane(plane);
                    threshold = Math.Abs(SegAngle - NextSegAngle);
                    if (pline.GetSegmentType(i2 - 1) == SegmentType.Line
                        && pline.GetSegmentType(i2 - 2) == SegmentType.Line
                        && pline.GetSegmentType(i2 - 1) == SegmentType.Line
                        && (threshold <= 0.0001
                        || Math.Abs(threshold - Math.PI) <= 0.0001
                        || Math.Abs(threshold - 2 * Math.PI) <= 0.0001)
                        )
                    {
                        pline.RemoveVertexAt(i2 - 1);
                    }
                }
                catch (Teigha.Runtime.Exception ex)
                {

                }
            }
            finally
            {
                if (pline1 != null) pline1.Dispose();
            }
            return pline;
        }

        /// <summary>
        /// Applies the same procedure to an SP_Polyline: it is converted to a polyline, cleaned,
        /// and rebuilt as a new SP_Polyline, and the argument is disposed.
        /// </summary>
        public static SP_Polyline removeCollinearVertices(this SP_Polyline pline1)
        {
            var pline = new LibraryAPI().PolylineFromSP_Polyline(pline1, true);
            try
            {
                var plane = new Plane(pline.Bounds.Value.MinPoint, new Vector3d(0.0, 0.0, 1.0));
                double threshold = 0.0001;
                int i = pline.NumberOfVertices - (pline.Closed == true ? 0 : 1);
                while (i >= 1)
                {
                    try
                    {
                        double SegAngle = pline.GetPoint3dAt(i - 2).GetVectorTo(pline.GetPoint3dAt(i - 1)).AngleOnPlane(plane);
                        double NextSegAngle = pline.GetPoint3dAt(i - 1).GetVectorTo(pline.GetPoint3dAt(i)).AngleOnPlane(plane);
                        threshold = Math.Abs(SegAngle - NextSegAngle);
                        if (i >= 1 && pline.GetSegmentType(i - 1) == SegmentType.Line
                            && pline.GetSegmentType(i - 2) == SegmentType.Line
                            && pline.GetSegmentType(i - 1) == SegmentType.Line
                            && (threshold <= 0.0001
                                || Math.Abs(threshold - Math.PI) <= 0.0001
                                || Math.Abs(threshold - 2 * Math.PI) <= 0.0001)
                        )
                        {
                            pline.RemoveVertexAt(i - 1);
                        }
                    }
                    catch (Teigha.Runtime.Exception ex)
                    {
                    }
                    i = i - 1;
                }
                try
                {
                    int i2 = pline.NumberOfVertices;
                    double SegAngle = pline.GetPoint3dAt(i2 - 2).GetVectorTo(pline.GetPoint3dAt(i2 - 1)).AngleOnPlane(plane);
                    double NextSegAngle = pline.GetPoint3dAt(i2 - 1).GetVectorTo(pline.GetPoint3dAt(0)).AngleOnPlane(plane);
                    threshold = Math.Abs(SegAngle - NextSegAngle);
                    if (pline.GetSegmentType(i2 - 1) == SegmentType.Line
                        && pline.GetSegmentType(i2 - 2) == SegmentType.Line
                        && pline.GetSegmentType(i2 - 1) == SegmentType.Line
                        && (threshold <= 0.0001
                            || Math.Abs(threshold - Math.PI) <= 0.0001
                            || Math.Abs(threshold - 2 * Math.PI) <= 0.0001)
                    )
                    {
                        pline.RemoveVertexAt(i2 - 1);
                    }
                }
                catch (Teigha.Runtime.Exception ex)
                {
                }
            }
            finally
            {
                if (pline1 != null) pline1.Dispose();
            }
            // The result is built from the cleaned polyline, so the caller receives a new object
            // rather than the disposed argument.
            return new LibraryAPI().SP_PolylineFromPolyline(pline);
        }
    }
}
