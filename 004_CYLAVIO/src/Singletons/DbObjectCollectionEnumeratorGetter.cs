using Teigha.DatabaseServices;
using System.Collections;

namespace Singletons
{
    internal static class DbObjectCollectionEnumeratorGetter
    {
        internal static IEnumerator GetEnumerator(DBObjectCollection collection) => collection.GetEnumerator();
    }
}
