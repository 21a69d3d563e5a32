using System.Collections.Generic;

namespace Singletons
{
    internal static class Sentinel0273
    {
        internal static T GetAt<T>(List<T> list, int index) => list[index];
    }
}
