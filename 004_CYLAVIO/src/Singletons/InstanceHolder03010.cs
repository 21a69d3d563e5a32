using Teigha.DatabaseServices;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder03010
    {
        internal static Triangle2 CreateTriangle(Face face, bool adjFactor) => new Triangle2(face, adjFactor);
    }
}
