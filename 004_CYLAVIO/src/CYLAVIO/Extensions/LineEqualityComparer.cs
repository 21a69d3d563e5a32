using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace CYLAVIO.Extensions
{
    public partial class LineEqualityComparer : IEqualityComparer<Line>
    {
        /// <summary>
        /// Creates a new instance for LineEqualityComparer
        /// </summary>
        public LineEqualityComparer() { }

        /// <summary>
        /// Gets the hashcode of a line based on its start and end points
        /// </summary>
        /// <param name="obj">Line object</param>
        /// <returns>Hashcode of the line</returns>
        public bool Equals(Line x, Line y)
            => (x.StartPoint == y.StartPoint && x.EndPoint == y.EndPoint) || (x.StartPoint == y.EndPoint && x.EndPoint == y.StartPoint);

        public int GetHashCode(Line obj)
            => obj.StartPoint.GetHashCode() ^ obj.EndPoint.GetHashCode();
    }
}
