using System.Collections.Generic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointListFactory
    {
        internal static List<ModelPoint> CreatePointList() => new List<ModelPoint>();
    }
}
