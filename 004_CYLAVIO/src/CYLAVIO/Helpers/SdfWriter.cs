/*
 * Derives header counts for a set of reaches and gives each reach start and end indices into one
 * shared, deduplicated list of reach endpoints. CalculateHeaderValues rebuilds that list on every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public class SdfWriter
    {
        public Header Header;
        List<Reach> Reaches { get; set; }
        List<Point3d> EndPoints { get; set; }
        public string FilePath = "";

        public SdfWriter(string FilePath)
        {
            this.FilePath = FilePath;
            Header = new Header();
        }

        private void CalculateHeaderValues()
        {
            Header.NumberReaches = (ushort) Reaches.Count;
            Header.NumberPoints = 0;
            EndPoints = new List<Point3d>();
            foreach (var reach in Reaches)
            {
                // First and Last throw if a reach has no points, so each reach needs at least one
                // point.
                Header.NumberPoints += (ushort) reach.XY.Count;
                EndPoints.Add(reach.XY.First());
                EndPoints.Add(reach.XY.Last());
            }
            // Duplicates are removed by exact coordinates, keeping the first occurrence, so a
            // junction shared by two reaches gets one entry. For example, reaches A (p1 to p2) and
            // B (p2 to p3) give [p1, p2, p3].
            EndPoints = EndPoints.GroupBy(p => (p.X, p.Y, p.Z)).Select(g => g.First()).ToList();
            
            foreach (var reach in Reaches)
            {
                // Indices are 1-based and matched with IsEqualTo, so in the example A gets 1 and 2
                // and B gets 2 and 3.
                reach.StartPtIndex = (ushort) (EndPoints.IndexOf(EndPoints.Find(p => p.IsEqualTo(reach.XY.First()))) + 1);
                reach.EndPtIndex = (ushort) (EndPoints.IndexOf(EndPoints.Find(p => p.IsEqualTo(reach.XY.Last()))) + 1);
            }
        }
    }
}
