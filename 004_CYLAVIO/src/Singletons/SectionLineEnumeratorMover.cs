using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionLineEnumeratorMover
    {
        internal static bool MoveNext(ref List<XSECLINE>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
