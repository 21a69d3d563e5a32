using Teigha.DatabaseServices;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Triangle2Factory
    {
        internal static Triangle2 CreateTriangle(Face face, bool adjFactor) => new Triangle2(face, adjFactor);
    }
}
