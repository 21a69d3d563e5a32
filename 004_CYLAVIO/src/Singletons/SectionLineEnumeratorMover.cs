using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionLineEnumeratorMover
    {
        internal static bool MoveNext(ref List<XSECLINE>.Enumerator enumerator) => enumerator.MoveNext();
        internal static bool cb2603c5fecef6b8f9effeb25ba4bab3c(ref List<XSECLINE>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
