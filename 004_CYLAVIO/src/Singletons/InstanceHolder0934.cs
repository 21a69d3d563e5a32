using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder0934
    {
        internal static void Add(List<offElv> list, offElv item) => list.Add(item);
        internal static void AddOffElv(List<offElv> list, offElv item) => list.Add(item);
    }
}
