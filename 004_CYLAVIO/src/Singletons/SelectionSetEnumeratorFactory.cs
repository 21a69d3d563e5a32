using System.Collections;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SelectionSetEnumeratorFactory
    {
        internal static IEnumerator GetEnumerator2(SelectionSet selectionSet) => selectionSet.GetEnumerator();
    }
}
