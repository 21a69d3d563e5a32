using Teigha.DatabaseServices;
using System.Collections;

namespace Singletons
{
    internal static class ObjectIdEnumeratorGetter
    {
        internal static IEnumerator GetEnumerator(ObjectIdCollection ids) => ids.GetEnumerator();
    }
}
