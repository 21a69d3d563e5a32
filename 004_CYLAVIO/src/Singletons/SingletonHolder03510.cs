using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder03510
    {
        internal static int GetCount(SelectionSet selection) => selection.Count;
    }
}
