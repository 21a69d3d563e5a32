using System.Collections.Generic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointListIndexer
    {
        internal static ModelPoint Get(List<ModelPoint> points, int index) => points[index];
        internal static ModelPoint GetAt(List<ModelPoint> points, int index) => points[index];
    }
}
