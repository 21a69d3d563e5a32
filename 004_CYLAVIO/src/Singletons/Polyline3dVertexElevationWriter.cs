using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Polyline3dVertexElevationWriter
    {
        // Gives each vertex of the 3D polyline, in order, its stored height.
        internal static void SetVertexElevations(Transaction transaction, Polyline3d polyline, List<double> elevations)
        {
            int index = 0;
            foreach (ObjectId vertexId in polyline)
            {
                PolylineVertex3d vertex = (PolylineVertex3d)transaction.GetObject(vertexId, OpenMode.ForWrite);
                vertex.Position = new Point3d(vertex.Position.X, vertex.Position.Y, elevations[index++]);
            }
        }
    }
}
