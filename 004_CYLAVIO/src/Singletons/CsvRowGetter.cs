using System.Collections.Generic;

namespace Singletons
{
    internal static class CsvRowGetter
    {
        internal static T GetItem<T>(List<T> list, int index) => list[index];
    }
}
