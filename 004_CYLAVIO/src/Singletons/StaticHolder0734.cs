using System.Collections.Generic;

namespace Singletons
{
    internal static class StaticHolder0734
    {
        internal static T ItemAt<T>(List<T> list, int index) => list[index];
    }
}
