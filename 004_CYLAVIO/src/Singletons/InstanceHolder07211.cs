using System.Collections;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class InstanceHolder07211
    {
        internal static IEnumerator GetEnumerator2(SelectionSet selectionSet) => selectionSet.GetEnumerator();
    }
}
