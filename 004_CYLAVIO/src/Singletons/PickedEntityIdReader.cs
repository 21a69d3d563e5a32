using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PickedEntityIdReader
    {
        internal static ObjectId GetSelectedId(Editor editor) => editor.GetSelectedEntity();
    }
}
