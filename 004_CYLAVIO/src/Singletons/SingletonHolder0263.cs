using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0263
    {
        internal static ObjectId[] GetObjectIds(SelectionSet selection) => selection.GetObjectIds();
    }
}
