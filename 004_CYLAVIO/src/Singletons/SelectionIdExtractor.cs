using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SelectionIdExtractor
    {
        internal static ObjectId[] GetObjectIds(SelectionSet selection) => selection.GetObjectIds();
    }
}
