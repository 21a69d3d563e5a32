using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SelectionSetCounter
    {
        internal static int GetCount(SelectionSet selection) => selection.Count;
    }
}
