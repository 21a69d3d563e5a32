using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SelectedObjectIdReader
    {
        internal static ObjectId GetObjectId(SelectedObject selected) => selected.ObjectId;
    }
}
