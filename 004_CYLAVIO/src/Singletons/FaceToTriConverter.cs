using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate.Tri;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class FaceToTriConverter
    {
        internal static Tri ToTri(Face face) => new Tri(Corner(face, 0), Corner(face, 1), Corner(face, 2));
        private static Coordinate Corner(Face face, short index) => new CoordinateZ(face.GetVertexAt(index).X, face.GetVertexAt(index).Y, face.GetVertexAt(index).Z);
    }
}
