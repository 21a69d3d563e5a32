using CYLAVIO.Extensions;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SelectedBlockIdCollector
    {
        internal static ObjectIdCollection GetObjectIds(SelectionSet selectionSet) => selectionSet.getBlockIds();
    }
}
