using System.Collections.Generic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class Sentinel363
    {
        internal static List<AttrInfo> CreateAttributeList() => new List<AttrInfo>();
    }
}
