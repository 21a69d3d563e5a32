using Teigha.DatabaseServices;
using System.Collections;

namespace Singletons
{
    internal static class SharedHolder093
    {
        internal static IEnumerator GetEnumerator(DBObjectCollection collection) => collection.GetEnumerator();
    }
}
