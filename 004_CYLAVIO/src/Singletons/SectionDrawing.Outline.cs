using System.Collections.Generic;
using CYLAVIO.Models;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class SectionDrawing
    {
        /// <summary>
        /// The shrink-wrap outline through the refined hull edges, taken in order: one vertex at
        /// each edge's start, closed back to the first (the last edge ends there).
        /// </summary>
        static Polyline BuildPolyline(List<baseline> edges)
        {
            Polyline outline = new Polyline();
            foreach (baseline edge in edges)
                outline.AddVertexAt(outline.NumberOfVertices, new Point2d(edge.StartPnt.x, edge.StartPnt.y), 0, 0, 0);
            outline.Closed = true;
            return outline;
        }
    }
}
