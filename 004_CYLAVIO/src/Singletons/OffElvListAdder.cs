using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvListAdder
    {
        internal static void Add(List<offElv> list, offElv item) => list.Add(item);
        internal static void AddOffElv(List<offElv> list, offElv item) => list.Add(item);
        internal static void c1a8c568b5b03345b26cc839fbae76844(List<offElv> list, offElv item) => list.Add(item);
    }
}
