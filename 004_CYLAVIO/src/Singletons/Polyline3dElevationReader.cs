using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Polyline3dElevationReader
    {
        // The heights of the 3D polyline's vertices, in order.
        internal static List<double> GetVertexElevations(Transaction transaction, Polyline3d polyline)
        {
            var elevations = new List<double>();
            foreach (ObjectId vertexId in polyline)
                elevations.Add(((PolylineVertex3d)transaction.GetObject(vertexId, OpenMode.ForRead)).Position.Z);
            return elevations;
        }
    }
}
