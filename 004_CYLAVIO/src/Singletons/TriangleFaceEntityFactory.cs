using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class TriangleFaceEntityFactory
    {
        internal static Face CreateFace(Point3d first, Point3d second, Point3d third, bool firstEdgeVisible, bool secondEdgeVisible, bool thirdEdgeVisible, bool fourthEdgeVisible) => new Face(first, second, third, firstEdgeVisible, secondEdgeVisible, thirdEdgeVisible, fourthEdgeVisible);
    }
}
