using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Polyline3dVertexCollector
    {
        // the vertex positions of the 3D polyline, in order
        internal static Point3dCollection GetVertices(Polyline3d polyline)
        {
            Point3dCollection points = new Point3dCollection();
            foreach (ObjectId id in polyline) points.Add(((PolylineVertex3d)id.GetObject(OpenMode.ForRead)).Position);
            return points;
        }
    }
}
