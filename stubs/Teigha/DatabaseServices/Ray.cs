// Stand-in for the CAD host's API (Teigha.DatabaseServices): the rest of the ray (001 holds its
// native-pointer part): a line from a base point through a second point, running on without end.
using System.Collections.Generic;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public partial class Ray
    {
        public Ray() { }

        public Point3d BasePoint { get; set; }
        public Point3d SecondPoint { get; set; }

        internal override bool ClosedCurve => false;

        /// <summary>One piece from the base through the second point, open past its end.</summary>
        internal override List<Seg> Segs()
        {
            var s = Seg.Line(BasePoint, SecondPoint);
            s.ExtEnd = true;
            return new List<Seg> { s };
        }
    }
}
