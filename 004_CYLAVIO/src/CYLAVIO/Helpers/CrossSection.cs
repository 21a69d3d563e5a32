/*
 * Holds one cross section's text identifiers, a water elevation and two point lists, and turns the
 * surface points into either a flat polyline or an offset-elevation section. Both conversions read
 * SurfaceLine in list order, so callers must add points in the order they lie along the section.
 * SurfaceLine has only a getter, so it is filled by adding to the list the constructor creates.
 * The polyline drops Z, while the section keeps Z as elevation and uses plan distance for offsets.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using CYLAVIO.Extensions;
using Singletons;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public class CrossSection
    {
        public string StreamId { get; set; }
        public string ReachId { get; set; }
        public string Station { get; set; }

        public int intStation { get; set; }
        public string NodeName { get; set; }
        public string BankPositions { get; set; }
        public string ReachLengths { get; set; }
        public string Nvalues { get; set; }
        public double WaterElevation { get; set; }
        public string WaterElevationExtents { get; set; }

        public List<Point3d> CutLine { get; set; }
        public List<Point3d> SurfaceLine { get; } = new List<Point3d>();

        public CrossSection()
        {
            StreamId = "";
            ReachId = "";
            Station = "";
            NodeName = "";
            BankPositions = "";
            ReachLengths = "";
            Nvalues = "";
            // WaterElevation starts from a value read from ResourceConstants by numeric key, not
            // from zero.
            WaterElevation = ResourceConstants.ReadDouble(99684);
            WaterElevationExtents = "";
            CutLine = new List<Point3d>();
        }

        public Polyline toSurfacePolyline()
        {
            var xSectionPolyline = new Polyline();
            // Each vertex is appended at the current vertex count, which keeps SurfaceLine order,
            // and zero bulge and widths give straight segments. An empty SurfaceLine gives a
            // polyline with no vertices.
            foreach (var point3D in SurfaceLine) xSectionPolyline.AddVertexAt(xSectionPolyline.NumberOfVertices, point3D.toPoint2D(), 0, 0, 0);

            return xSectionPolyline;
        }

        public CYLAVIO.Models.Topography.XSection getXsection0()
        {
            var offelvs = new List<CYLAVIO.Models.Topography.offElv>();
            var startingWsel = 0.0;
            // Starts at 1 and records the point before each step; the last SurfaceLine point is
            // added after the loop. Fewer than two points give an empty list.
            for (var i = 1; i < SurfaceLine.Count; i = i + 1)
            {
                // Distance is taken between 2D points, so elevation changes do not lengthen the
                // offset.
                var distBtwn = SurfaceLine[i - 1].toPoint2D().GetDistanceTo(SurfaceLine[i].toPoint2D());
                // startingWsel is passed as the offset, with the point's Z as elevation.
                var offelv = new CYLAVIO.Models.Topography.offElv(startingWsel, SurfaceLine[i - 1].Z);
                offelv.X = SurfaceLine[i - 1].X;
                offelv.Y = SurfaceLine[i - 1].Y;
                offelvs.Add(offelv);
                // Offsets are cumulative plan distances, e.g. points 3 apart then 4 apart give
                // offsets 0, 3 and 7.
                startingWsel = startingWsel + distBtwn;
            }
            // The last point gets the full accumulated offset, which is the plan length of the
            // whole line.
            if (SurfaceLine.Count > 1)
            {
                var lastPoint = SurfaceLine[SurfaceLine.Count - 1];
                var lastOffelv = new CYLAVIO.Models.Topography.offElv(startingWsel, lastPoint.Z);
                lastOffelv.X = lastPoint.X;
                lastOffelv.Y = lastPoint.Y;
                offelvs.Add(lastOffelv);
            }
            var result = new CYLAVIO.Models.Topography.XSection(offelvs, ResourceConstants.ReadDouble(99676));
            // Both fields default to empty strings, so the description is never built from null.
            result.setDescription($"{StreamId} {Station}");
            return result;
        }
    }
}
