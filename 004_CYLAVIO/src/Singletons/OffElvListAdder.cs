using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvListAdder
    {
        internal static void Add(List<offElv> list, offElv item) => list.Add(item);
        internal static void AddOffElv(List<offElv> list, offElv item) => list.Add(item);
    }
}
