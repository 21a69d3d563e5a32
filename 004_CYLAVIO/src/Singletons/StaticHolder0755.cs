using Teigha.DatabaseServices;
using System.Collections;

namespace Singletons
{
    internal static class StaticHolder0755
    {
        internal static IEnumerator GetEnumerator(ObjectIdCollection ids) => ids.GetEnumerator();
    }
}
