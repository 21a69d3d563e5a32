using System.Collections.Generic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class AttrInfoListFactory
    {
        internal static List<AttrInfo> CreateAttributeList() => new List<AttrInfo>();
    }
}
