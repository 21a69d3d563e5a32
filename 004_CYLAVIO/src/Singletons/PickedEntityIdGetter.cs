using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PickedEntityIdGetter
    {
        internal static ObjectId GetObjectId(PromptEntityResult result) => result.ObjectId;
    }
}
