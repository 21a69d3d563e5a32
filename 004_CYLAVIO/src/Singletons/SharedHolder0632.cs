using System.Collections.Generic;

namespace Singletons
{
    internal static class SharedHolder0632
    {
        internal static T GetAt<T>(List<T> list, int index) => list[index];
    }
}
