using System.Collections.Generic;

namespace Singletons
{
    internal static class ListElementAtGetter
    {
        internal static T GetAt<T>(List<T> list, int index) => list[index];
    }
}
