using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder015
    {
        internal static bool MoveNext(ref List<XSECLINE>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
